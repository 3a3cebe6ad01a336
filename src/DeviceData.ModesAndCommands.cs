/*
 * Turns the user's edits and button presses in the device window into Modbus register writes on
 * the connected end-device. Each write goes through the master held by the application's main
 * window, addressed to the window's device_ID. Setting edits go to per-setting holding registers.
 * The register number for some settings depends on device_type, and the over-temperature
 * pre-warning value is read back after writing. Commands all go to control register 32 with a
 * different value each. Every handler shares one failure path: report the error, mark the main
 * window and this window disconnected, re-enable the main window's connection options, stop the
 * window timer and close the window.
 */
using NModbus;
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalbeVio
{
    /// <summary>
    /// This window is responsible for showing and allowing the user to set the 
    /// device configuration parameters. It writes data to and reads data from the
    /// end-device via Modbus TCP protocol. The control register is command oriented,
    /// and each value written to it triggers a specific action on the device.
    /// </summary>
    public partial class DeviceData : Window
    {
        #region Device settings

        /// <summary>
        /// Sends the over-temperature pre-warning value only when Enter is pressed; other keys pass
        /// through, so typing alone never talks to the device. The register depends on device_type:
        /// RGx1P..N and RGx1A..N keep this value in register 70, every other type in register 81.
        /// For those other types, register 70 is where Alarm_Recovery_Toggle_Checked writes the
        /// recovery mode instead.
        /// </summary>
        private void Over_temp_pre_warn_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter commits. Leaving the box or pressing Tab does not write anything, so the
            // typed text can stay in the box unsent until Enter is pressed.
            if (e.Key == Key.Enter)
            {
                // The condition stops at its first failing test: an empty box, text that does not
                // parse as a double in the current culture, or a value below 0 or above 50. For
                // example "55" parses but fails the upper bound, "-1" fails the lower bound, and
                // "12.5" passes. over_temp_value is used only on the branch where TryParse has set
                // it.
                if (Over_temp_pre_warn.Text.Length == 0 || !double.TryParse(Over_temp_pre_warn.Text, out double over_temp_value) || over_temp_value < 0 || over_temp_value > 50)
                {
                    // The dialog is modal, so the restore below runs only after the user closes
                    // the warning.
                    MessageBox.Show("Incorrect Over-temperature Pre-warning Alarm value." + Environment.NewLine +
                                    Environment.NewLine + "Acceptable values: 0 - 50°C"
                                    , "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // On rejected input, the box is restored from the device so it never keeps an
                    // unsent value. A connection error here closes the window like the write below.
                    Restore_rejected_entry(() =>
                    {
                        // Uses the same register choice as the write branch, so the restored text
                        // comes from the register a valid entry would have been written to.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            // ReadHoldingRegisters with a count of 1 returns a one-element ushort
                            // array; element 0 is the value the device holds.
                            Over_temp_pre_warning_alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 70, 1);
                            // The "0" format shows the unsigned value as a whole number with no
                            // decimals, so a stored 35 appears as "35".
                            Over_temp_pre_warn.Text = Over_temp_pre_warning_alarm_read[0].ToString("0");
                        }
                        else
                        {
                            // Every device type other than the two above reads register 81 here.
                            Over_temp_pre_warning_alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 81, 1);
                            Over_temp_pre_warn.Text = Over_temp_pre_warning_alarm_read[0].ToString("0");
                        }
                    });
                }
                else
                {
                    // Each branch writes first and then reads the same register back, so the box
                    // ends up showing what the device holds rather than the typed text. If the
                    // write throws, the read is skipped and control goes straight to the catch
                    // clauses.
                    try
                    {
                        // Convert.ToUInt16 on a double rounds to the nearest integer, and exact
                        // halves go to the even neighbour. For example 12.4 writes 12, 12.5 writes
                        // 12, and 13.5 writes 14. The register therefore only ever receives whole
                        // degrees.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 70, Convert.ToUInt16(over_temp_value));
                            // The read-back is what makes rounding visible to the user: typing
                            // 12.6 and pressing Enter leaves "13" in the box.
                            Over_temp_pre_warning_alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 70, 1);
                            // The text is replaced even when it already matched, which also
                            // normalises input such as "07" to "7".
                            Over_temp_pre_warn.Text = Over_temp_pre_warning_alarm_read[0].ToString("0");
                        }
                        else
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 81, Convert.ToUInt16(over_temp_value));
                            // Same write and read-back pair for every other device type, targeting
                            // register 81.
                            Over_temp_pre_warning_alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 81, 1);
                            Over_temp_pre_warn.Text = Over_temp_pre_warning_alarm_read[0].ToString("0");
                        }
                    }
                    catch (IOException exception)
                    {

                        // Logs the full exception to the console. The label text is the same in
                        // every catch clause, but the exception's own type name and stack trace
                        // follow it in the output.
                        Console.WriteLine("SlaveException: {0}", exception);

                        // This warning is modal. The teardown below runs only after the user
                        // dismisses it.
                        MessageBox.Show("Cannot write Over-temperature Pre-warning Alarm Alarm data to end-device." + Environment.NewLine +
                                        Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                        , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                        // Both flags go to 0 so the main window and this window each treat the
                        // device as disconnected. Calling Change_connection_options(true) just
                        // before hands connection control back to the main window.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        // Closing the window is the end of every failure path in this file. The
                        // user has to reconnect from the main window before any further writes can
                        // happen.
                        Close();
                        // Ends the handler right after Close; nothing else in the method runs.
                        return;
                    }
                    catch (SocketException exception)
                    {
                        // SocketException does not derive from IOException, so it needs its own
                        // clause. Its handling is identical to the one above.
                        Console.WriteLine("SlaveException: {0}", exception);

                        MessageBox.Show("Cannot write Over-temperature Pre-warning Alarm Alarm data to end-device." + Environment.NewLine +
                                        Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                        , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (SlaveException exception)
                    {
                        // NModbus raises SlaveException when the device answers with a Modbus
                        // exception response, for example for an address it does not accept. Here
                        // that case is handled exactly like a lost connection.
                        Console.WriteLine("SlaveException: {0}", exception);

                        MessageBox.Show("Cannot write Over-temperature Pre-warning Alarm Alarm data to end-device." + Environment.NewLine +
                                        Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                        , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (InvalidOperationException exception)
                    {
                        // InvalidOperationException is treated as a lost connection too and goes
                        // through the same teardown.
                        Console.WriteLine("SlaveException: {0}", exception);

                        MessageBox.Show("Cannot write Over-temperature Pre-warning Alarm Alarm data to end-device." + Environment.NewLine +
                                        Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                        , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the combobox text to a numeric mode in register 112 and shows only the option
        /// panels that mode uses. The mapping is External control 0, ON / OFF 1, Burst 2, Advanced
        /// Full Cycle 3, Distributed Full Cycle 4, Phase Angle 5. WPF raises SelectionChanged for
        /// selections made from code as well as by the user, so setting the combobox
        /// programmatically also writes the register.
        /// </summary>
        private void Switching_mode_options_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // In each branch the write comes before the visibility changes. If the write throws,
            // the panels keep their previous state and the window closes through the catch
            // clauses.
            try
            {
                // Matching is on exact, case-sensitive strings. A SelectedValue that equals none
                // of the six texts, including null, writes nothing and leaves both panels as they
                // are.
                if ((string)Switching_mode_combobox.SelectedValue == "External control")
                {
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 112, 0);

                    // External control is the only mode that hides the control level options as
                    // well as the burst timebase.
                    Burst_timebase_options.Visibility = Visibility.Collapsed;
                    Control_level_options.Visibility = Visibility.Collapsed;

                }

                else if ((string)Switching_mode_combobox.SelectedValue == "ON / OFF")
                {

                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 112, 1);

                    Burst_timebase_options.Visibility = Visibility.Collapsed;
                    // ON / OFF needs a control level but no burst timebase.
                    Control_level_options.Visibility = Visibility.Visible;

                }
                else if ((string)Switching_mode_combobox.SelectedValue == "Burst")
                {

                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 112, 2);

                    // Burst is the only mode that shows the burst timebase panel; it shows the
                    // control level panel as well.
                    Burst_timebase_options.Visibility = Visibility.Visible;
                    Control_level_options.Visibility = Visibility.Visible;

                }
                else if ((string)Switching_mode_combobox.SelectedValue == "Advanced Full Cycle")
                {

                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 112, 3);

                    // Advanced Full Cycle, Distributed Full Cycle and Phase Angle use the same
                    // layout as ON / OFF: control level visible, burst timebase hidden.
                    Burst_timebase_options.Visibility = Visibility.Collapsed;
                    Control_level_options.Visibility = Visibility.Visible;

                }
                else if ((string)Switching_mode_combobox.SelectedValue == "Distributed Full Cycle")
                {

                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 112, 4);

                    Burst_timebase_options.Visibility = Visibility.Collapsed;
                    Control_level_options.Visibility = Visibility.Visible;

                }
                else if ((string)Switching_mode_combobox.SelectedValue == "Phase Angle")
                {

                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 112, 5);

                    Burst_timebase_options.Visibility = Visibility.Collapsed;
                    Control_level_options.Visibility = Visibility.Visible;

                }
            }
            catch (IOException exception)
            {

                // These clauses have no return statement. Nothing follows the try statement, so
                // the method still ends right after Close.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write switching mode data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException exception)
            {
                // Same teardown as the IOException clause, for socket-level failures.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write switching mode data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                // The clause order does not affect which one runs, because none of the four caught
                // types derives from another.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write switching mode data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // A device-side rejection of the mode value lands here and closes the window like
                // a lost connection.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write switching mode data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }

        }

        // Writes the selected load configuration to the end-device
        private void Load_config_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The value written is the combobox's zero-based SelectedIndex, not its text. The
            // order of items in the combobox must therefore match the numbering the device uses in
            // register 106: the first item writes 0 and the third writes 2. Nothing is read back,
            // so the box is not checked against what the device stored.
            try
            {
                // Updates the data at the end-device with the new value
                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 106, (byte)Load_config_combobox.SelectedIndex);
            }
            catch (IOException exception)
            {

                // Same failure path as every other handler: log, warn, mark both sides
                // disconnected, stop the timer and close.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write load configuration data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException exception)
            {
                // Socket failures are handled the same as I/O failures.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write load configuration data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                // Invalid-operation failures also end in the same teardown.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write load configuration data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // A Modbus exception response to the load configuration write closes the window as
                // well.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot write load configuration data to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }

        #endregion

        #region Device controls

        /// <summary>
        /// Register 32 is the command register shared by the four command buttons in this region.
        /// Each click sends a single value and reads nothing back. A command the device rejects
        /// surfaces as a SlaveException and closes the window like a lost connection.
        /// </summary>
        private void Reset_Alarm_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes the value 8 to register 32 of the end-device in order to reset alarm
                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 32, 8);
            }
            catch (IOException exception)
            {

                // Logs the failed alarm reset before the warning and teardown.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset alarm at end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException exception)
            {
                // Socket failure during the alarm reset command; the handling matches the
                // IOException clause.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset alarm at end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset alarm at end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // The device refusing the alarm reset command also ends the session.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset alarm at end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }

        /// <summary>
        /// Sends command 99 on register 32. On success nothing else in this window changes; the
        /// connection flags and the timer are touched only in the catch clauses.
        /// </summary>
        private void Reset_Device_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes the value 99 to register 32 of the end-device in order to reset the device
                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 32, 99);
            }
            catch (IOException exception)
            {

                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();

            }
            catch (SocketException exception)
            {
                // A failed device reset command is treated the same as a lost bus connection.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // A Modbus exception response to the reset command lands here and closes the
                // window.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot reset end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }
        /// <summary>
        /// Sends command 4 on register 32. None of the setting handlers in this file send this
        /// command themselves, so storing parameters is a separate user action.
        /// </summary>
        private void Store_Paramters_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes the value 4 to register 32 of the end-device in order to store the parameters
                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 32, 4);
            }
            catch (IOException exception)
            {

                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot store parameters to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException exception)
            {
                // Socket failure while sending the store command; same teardown.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot store parameters to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot store parameters to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // A device refusal of the store command closes the window like any other failure.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot store parameters to end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }

        /// <summary>
        /// Sends command 1 on register 32. The synchronous write returns once the device answers
        /// the request, so the click handler does not wait for the TEACH run itself to finish.
        /// </summary>
        private void TEACH_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Writes the value 1 to register 32 of the end-device in order to start TEACH
                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 32, 1);
            }
            catch (IOException exception)
            {

                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Unable to start TEACH on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException exception)
            {
                // Socket failure while starting TEACH; the window closes through the shared
                // teardown.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Unable to start TEACH on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Unable to start TEACH on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // A device refusal to start TEACH is handled the same as a lost connection.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Unable to start TEACH on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }

        /// <summary>
        /// Handles the checked state of the toggle by writing 1, shown to the user as "Manual"
        /// recovery.
        /// </summary>
        private void Alarm_Recovery_Toggle_Checked(object sender, RoutedEventArgs e)
        {
            try
            {

                // The label and the Reset_Alarm button change before the write is sent, so they
                // already show manual mode while the write is in progress. If the write fails, the
                // window closes through the catch clauses.
                Alarm_Recovery_Mode.Text = "Manual";
                // Enabling Reset_Alarm here ties the manual reset button to the manual recovery
                // state.
                Reset_Alarm.IsEnabled = true;

                // The two single-phase types write register 63, where the constructor reads the
                // mode. Every other type writes register 70.
                if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 63, 1);
                else
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 70, 1);
            }
            catch (IOException exception)
            {

                // Logs the failed recovery-mode write before the shared teardown.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException exception)
            {
                // Socket failure while setting the recovery mode; same handling as the clause
                // above.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException exception)
            {
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException exception)
            {
                // A Modbus exception response, for example to the register chosen for this device
                // type, also closes the window.
                Console.WriteLine("SlaveException: {0}", exception);

                MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine +
                                Environment.NewLine + "Please check that the BUS connection is still intact and reconnect."
                                , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);


                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }

        #endregion
    }
}
