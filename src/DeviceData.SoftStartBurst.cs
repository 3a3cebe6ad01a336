/*
 * Handles the soft-start and burst-timebase settings of one device window by writing Modbus
 * holding registers through the main window's master and reading each one back. Three decimal text
 * boxes share one path: a KeyDown handler filters keystrokes, and a PreviewKeyDown handler on
 * Return checks the range, scales the number to an integer register value and writes it. The times
 * on registers 107 and 108 are scaled by 10 and the current on 109 by 100; after the write the
 * register is read back and the box shows what the device stored. Rejected entries show a warning
 * and hand a read-back of the register to Restore_rejected_entry. The timebase on register 113 can
 * be edited from a slider or a text box, and both paths write the value and then set both controls
 * from the device's copy. Every communication failure ends the session the same way: both windows'
 * connection flags are cleared, the window timer is stopped and the window closes.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for DeviceData.xaml
    /// </summary>
    public partial class DeviceData : Window
    {
        /// <summary>
        /// Writes the soft-start ramp time when Return is pressed and ignores all other keys. As a
        /// preview (tunnelling) event it runs before Softstart_time_setting_KeyDown, which marks
        /// Return as handled along with every other non-digit key, so that filter cannot block the
        /// write.
        /// </summary>
        private void Softstart_time_setting_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Rejects empty text, text that double.TryParse cannot read, and values outside 0
                // to 25.5 seconds, which is 0 to 255 tenths in the register. TryParse comes first,
                // so the short-circuit means the two double.Parse calls only ever see text that
                // parses.
                if (Softstart_time_setting.Text.Length == 0 || !double.TryParse(Softstart_time_setting.Text, out _) || (double.Parse(Softstart_time_setting.Text) > 25.5) || (double.Parse(Softstart_time_setting.Text) < 0))
                {
                    // The warning box is modal, so Restore_rejected_entry is only called after the
                    // user dismisses it.
                    System.Windows.MessageBox.Show("Incorrect Ramping Time value." + System.Environment.NewLine + System.Environment.NewLine + "Acceptable values: 0 - 25.5s", "Soft Start - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // The lambda reads register 107, which holds tenths of a second, and writes
                    // the device's value back into the box. A stored 125 shows as 12.5.
                    Restore_rejected_entry(() =>
                    {
                        Softstart_time_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 107, 1);
                        // The "0.0" format gives one decimal, which matches the tenths resolution
                        // of the register.
                        Softstart_time_setting.Text = (((double)Softstart_time_setting_read[0]) / 10).ToString("0.0");
                    });

                }
                else
                {
                    // Reformats the accepted text to two decimals in the current culture. This
                    // text is only the input to the conversion below, and the read-back replaces
                    // it with a one-decimal value: "5" becomes "5.00" here and "5.0" afterwards.
                    Softstart_time_setting.Text = string.Format("{0:#,##0.00}", Double.Parse(Softstart_time_setting.Text));

                    // The value is scaled to tenths, and Convert.ToUInt16 rounds to the nearest
                    // integer, taking the even one on a tie. For example, 2.37 gives 23.7, so 24
                    // is written and shown back as 2.4, while 2.25 gives 22.5, so 22 is written
                    // and shown as 2.2. The rounding also absorbs small floating-point error from
                    // the multiplication.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 107, Convert.ToUInt16(Convert.ToDouble(Softstart_time_setting.Text) * 10));
                        // Reading register 107 right after the write makes the box show the value
                        // the device actually holds, not the value that was typed.
                        Softstart_time_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 107, 1);
                        Softstart_time_setting.Text = (((double)Softstart_time_setting_read[0]) / 10).ToString("0.0");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Every catch block in this file runs the same steps in the same order:
                        // log to the console, show a modal warning, clear the main window's
                        // connection flag, call Change_connection_options(true), clear this
                        // window's flag, stop the timer and close.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Ramping Time data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // Both flags are cleared: the main window's copy two lines above and this
                        // window's own Device_connected_flag here.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        // Close is the last step, so the flags are already cleared and the timer
                        // already stopped by the time the window goes away.
                        Close();
                    }
                    catch (SocketException socket_ex)
                    {
                        // SocketException does not derive from IOException, so it needs its own
                        // branch. Its handling is the same teardown.
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Time Ramping data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        // NModbus raises SlaveException when the device answers with a Modbus
                        // exception response, so a device that refuses the write also ends the
                        // session here.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Time Ramping data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // An InvalidOperationException from the write or the read-back is treated
                        // as a lost connection as well, with the same teardown.
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Time Ramping data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                }

            }
        }


        /// <summary>
        /// Filters keystrokes for the ramp-time box. Only top-row and keypad digits and the two
        /// period keys are let through, and a second period is blocked.
        /// </summary>
        private void Softstart_time_setting_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key not in this list is marked handled, including Return, minus and letters.
            // The Return write has already run in the preview handler by this point.
            if (e.Key != Key.Decimal &&
                e.Key != Key.OemPeriod &&
                e.Key != Key.D0 &&
                e.Key != Key.NumPad0 &&
                e.Key != Key.D1 &&
                e.Key != Key.NumPad1 &&
                e.Key != Key.D2 &&
                e.Key != Key.NumPad2 &&
                e.Key != Key.D3 &&
                e.Key != Key.NumPad3 &&
                e.Key != Key.D4 &&
                e.Key != Key.NumPad4 &&
                e.Key != Key.D5 &&
                e.Key != Key.NumPad5 &&
                e.Key != Key.D6 &&
                e.Key != Key.NumPad6 &&
                e.Key != Key.D7 &&
                e.Key != Key.NumPad7 &&
                e.Key != Key.D8 &&
                e.Key != Key.NumPad8 &&
                e.Key != Key.D9 &&
                e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
            else // Key input allowed
            {
                // Digits always pass. A period is checked against the text the box holds before
                // this keystroke.
                if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                { // '.' input
                    // Contains checks the whole current text, so "12.5" cannot take another
                    // period, but an empty box or "12" can.
                    if (Softstart_time_setting.Text.Contains("."))
                    { // Check whether the Textbox already contains '.'
                        e.Handled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Uses the same Return-to-write flow as the ramp time, but for register 109 in hundredths
        /// of an ampere. The upper bound is taken per device from the main window rather than
        /// fixed.
        /// </summary>
        private void Softstart_current_setting_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The limit comes from device_current_limit[device_ID - 1], so the 1-based device
                // ID is turned into a 0-based index: device 1 uses element 0. The comparison uses
                // the exact limit value.
                if (Softstart_current_setting.Text.Length == 0 || !double.TryParse(Softstart_current_setting.Text, out _) || (double.Parse(Softstart_current_setting.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]) || (double.Parse(Softstart_current_setting.Text) < 0))
                {
                    // The message formats the limit with "0", so it shows no decimals even though
                    // the check above compares against the unrounded limit.
                    System.Windows.MessageBox.Show("Incorrect Current Limit value." + System.Environment.NewLine + System.Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A", "Soft Start - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Register 109 holds hundredths of an ampere, so a stored 1250 shows as
                    // 12.50.
                    Restore_rejected_entry(() =>
                    {
                        Softstart_current_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 109, 1);
                        Softstart_current_setting.Text = (((double)Softstart_current_setting_read[0]) / 100).ToString("0.00");
                    });

                }
                else
                {
                    Softstart_current_setting.Text = string.Format("{0:#,##0.00}", Double.Parse(Softstart_current_setting.Text));

                    // The value is scaled by 100 and rounded. 12.34 writes 1234 and reads back as
                    // 12.34. For 3.456 the formatting above has already made "3.46", so 346 is
                    // written.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 109, Convert.ToUInt16(Convert.ToDouble(Softstart_current_setting.Text) * 100));
                        Softstart_current_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 109, 1);
                        // The "0.00" format matches the hundredths resolution of register 109.
                        Softstart_current_setting.Text = (((double)Softstart_current_setting_read[0]) / 100).ToString("0.00");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Uses the same teardown as the ramp-time handler, with a message that
                        // names the current limit.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Current Limit data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (SocketException socket_ex)
                    {
                        // SocketException needs its own branch here too, because it is not an
                        // IOException.
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Current Limit data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        // A Modbus exception response from the device for register 109 also ends
                        // the session.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Current Limit data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // An InvalidOperationException is treated as a lost connection, the same
                        // as the other branches.
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        System.Windows.MessageBox.Show("Cannot write Soft Start Current Limit data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                }

            }
        }


        /// <summary>
        /// Applies the same key filter as the ramp-time box to the current-limit box: digits and a
        /// single period only.
        /// </summary>
        private void Softstart_current_setting_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Decimal &&
                e.Key != Key.OemPeriod &&
                e.Key != Key.D0 &&
                e.Key != Key.NumPad0 &&
                e.Key != Key.D1 &&
                e.Key != Key.NumPad1 &&
                e.Key != Key.D2 &&
                e.Key != Key.NumPad2 &&
                e.Key != Key.D3 &&
                e.Key != Key.NumPad3 &&
                e.Key != Key.D4 &&
                e.Key != Key.NumPad4 &&
                e.Key != Key.D5 &&
                e.Key != Key.NumPad5 &&
                e.Key != Key.D6 &&
                e.Key != Key.NumPad6 &&
                e.Key != Key.D7 &&
                e.Key != Key.NumPad7 &&
                e.Key != Key.D8 &&
                e.Key != Key.NumPad8 &&
                e.Key != Key.D9 &&
                e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
            else // Key input allowed
            {
                if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                { // '.' input
                    // A second period is refused if the current text already has one, so "1.5"
                    // cannot become "1.5.".
                    if (Softstart_current_setting.Text.Contains("."))
                    { // Check whether the Textbox already contains '.'
                        e.Handled = true;
                    }
                }
            }
        }


        /// <summary>
        /// Uses the same flow for register 108, the OFF-time before soft start, in tenths of a
        /// second with the same 0 to 25.5 range as the ramp time.
        /// </summary>
        private void Softstart_OFFtimeto_setting_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // This is the same four-part test as for the ramp time. TryParse runs first, so
                // the range checks only see parseable text.
                if (Softstart_OFFtimeto_setting.Text.Length == 0 || !double.TryParse(Softstart_OFFtimeto_setting.Text, out _) || (double.Parse(Softstart_OFFtimeto_setting.Text) > 25.5) || (double.Parse(Softstart_OFFtimeto_setting.Text) < 0))
                {
                    System.Windows.MessageBox.Show("Incorrect OFF-time to Soft Start value." + System.Environment.NewLine + System.Environment.NewLine + "Acceptable values: 0 - 25.5s", "Soft Start - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Register 108 holds this OFF-time, read back to replace the rejected
                    // input.
                    Restore_rejected_entry(() =>
                    {
                        Softstart_OFFtimeto_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 108, 1);
                        Softstart_OFFtimeto_setting.Text = (((double)Softstart_OFFtimeto_setting_read[0]) / 10).ToString("0.0");
                    });

                }
                else
                {
                    // The two-decimal text is temporary, because the read-back below overwrites it
                    // with one decimal.
                    Softstart_OFFtimeto_setting.Text = string.Format("{0:#,##0.00}", Double.Parse(Softstart_OFFtimeto_setting.Text));

                    // Scaling to tenths with round-half-to-even means a small non-zero entry can
                    // be stored as zero. For example, 0.05 gives 0.5, which rounds to 0, so 0 is
                    // written and shown back as 0.0.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 108, Convert.ToUInt16(Convert.ToDouble(Softstart_OFFtimeto_setting.Text) * 10));
                        Softstart_OFFtimeto_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 108, 1);
                        // The box ends up showing the device's stored value of register 108,
                        // divided by 10.
                        Softstart_OFFtimeto_setting.Text = (((double)Softstart_OFFtimeto_setting_read[0]) / 10).ToString("0.0");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Uses the same teardown as the other handlers, with a message that names
                        // the OFF-time.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        System.Windows.MessageBox.Show("Cannot write OFF time to Soft Start data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (SocketException socket_ex)
                    {
                        // The socket-level failure branch ends the session the same way.
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        System.Windows.MessageBox.Show("Cannot write OFF time to Soft Start data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        // A Modbus exception response for register 108 closes the window like a
                        // broken connection.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        System.Windows.MessageBox.Show("Cannot write OFF time to Soft Start data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // An InvalidOperationException gets the same teardown.
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        System.Windows.MessageBox.Show("Cannot write OFF time to Soft Start data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same digit-and-single-period filter to the OFF-time box.
        /// </summary>
        private void Softstart_OFFtimeto_setting_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Decimal &&
                e.Key != Key.OemPeriod &&
                e.Key != Key.D0 &&
                e.Key != Key.NumPad0 &&
                e.Key != Key.D1 &&
                e.Key != Key.NumPad1 &&
                e.Key != Key.D2 &&
                e.Key != Key.NumPad2 &&
                e.Key != Key.D3 &&
                e.Key != Key.NumPad3 &&
                e.Key != Key.D4 &&
                e.Key != Key.NumPad4 &&
                e.Key != Key.D5 &&
                e.Key != Key.NumPad5 &&
                e.Key != Key.D6 &&
                e.Key != Key.NumPad6 &&
                e.Key != Key.D7 &&
                e.Key != Key.NumPad7 &&
                e.Key != Key.D8 &&
                e.Key != Key.NumPad8 &&
                e.Key != Key.D9 &&
                e.Key != Key.NumPad9)
            {
                e.Handled = true;
            }
            else // Key input allowed
            {
                if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                { // '.' input
                    if (Softstart_OFFtimeto_setting.Text.Contains("."))
                    { // Check whether the Textbox already contains '.'
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Changing the slider writes register 113 immediately and reads it back; the read-back
        /// then assigns the slider value again, which can raise this handler once more when the
        /// device returns a different number.
        /// </summary>
        private void Burst_timebase_slider_setting_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Skips the handler while either named element is still null, which can happen
                // when ValueChanged is raised during XAML loading before both fields are assigned.
                if (Burst_timebase_slider_setting is not null && Burst_timebase_setting is not null)
                {
                    // The text box is filled from the slider before the write. The cast to ushort
                    // drops any fraction, so a slider value of 37.8 writes 37.
                    Burst_timebase_setting.Text = (Convert.ToString(Burst_timebase_slider_setting.Value));
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 113, (ushort)Burst_timebase_slider_setting.Value);
                    // The debug line treats the register as tenths of a second, so a value of 37
                    // is logged as 3.7 seconds.
                    Debug.WriteLine("Timebase setting changed to: " + (Convert.ToDouble(Burst_timebase_setting.Text) / 10).ToString() + " seconds");
                    // The read-back of register 113 is inside the same try, so a failed read ends
                    // the session the same way as a failed write.
                    Timebase_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 113, 1);
                    // The text box shows the raw register value, not seconds.
                    Burst_timebase_setting.Text = Timebase_setting_read[0].ToString();
                    Burst_timebase_slider_setting.Value = Timebase_setting_read[0];
                }
            }
            catch (System.IO.IOException io_ex)
            {
                // Uses the same teardown as the soft-start handlers, with a message about burst
                // data.
                Console.WriteLine("SlaveException: {0}", io_ex);
                System.Windows.MessageBox.Show("Cannot read burst data from the end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException socket_ex)
            {
                // The socket failure branch is identical apart from the exception type.
                Console.WriteLine("SlaveException: {0}", socket_ex);
                System.Windows.MessageBox.Show("Cannot read burst data from the end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException invalid_ex)
            {
                // An InvalidOperationException from the slider's write or read-back closes the
                // window.
                Console.WriteLine("SlaveException: {0}", invalid_ex);
                System.Windows.MessageBox.Show("Cannot read burst data from the end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (NModbus.SlaveException slave_ex)
            {
                // A Modbus exception response for register 113 also ends the session.
                Console.WriteLine("SlaveException: {0}", slave_ex);
                System.Windows.MessageBox.Show("Cannot read burst data from the end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }


        /// <summary>
        /// Writes the timebase typed into the text box when Return is pressed, then sets both the
        /// text box and the slider from the device's value of register 113.
        /// </summary>
        private void Burst_timebase_setting_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return) // write data presses "enter"
            {
                // The read-back at the end runs after both an accepted and a rejected entry, and
                // the catches below cover it as well as the write.
                try
                {
                    // Text that is not a whole number within Int16 fails short.TryParse, so it is
                    // rejected below instead of throwing from Convert.ToInt16.
                    if (Burst_timebase_setting.Text.Length > 0 && short.TryParse(Burst_timebase_setting.Text, out _) && Convert.ToInt16(Burst_timebase_setting.Text) >= 1 && Convert.ToInt16(Burst_timebase_setting.Text) <= 100)
                    {
                        // The typed number is written unscaled with ushort.Parse. For example,
                        // "25" writes 25, which the debug line reports as 2.5 seconds.
                        if (int.Parse(Burst_timebase_setting.Text) >= 1 && int.Parse(Burst_timebase_setting.Text) <= 100)
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 113, ushort.Parse(Burst_timebase_setting.Text));
                            // Assigning the slider raises its ValueChanged synchronously when the
                            // value differs. That handler writes register 113 again and reads it
                            // back before this method continues.
                            Burst_timebase_slider_setting.Value = Convert.ToInt16(Burst_timebase_setting.Text);
                            Debug.WriteLine("Timebase setting changed to: " + (Convert.ToDouble(Burst_timebase_setting.Text) / 10).ToString() + " seconds");

                        }
                    }
                    else if (Burst_timebase_setting.Text.Length == 0 || !short.TryParse(Burst_timebase_setting.Text, out _) || Convert.ToInt16(Burst_timebase_setting.Text) == 0 || Convert.ToInt16(Burst_timebase_setting.Text) > 100)
                    {
                        // "0" and "150" both land here: the first fails the lower bound and the
                        // second the upper bound of 100.
                        System.Windows.MessageBox.Show("Incorrect Timebase input value." + System.Environment.NewLine + System.Environment.NewLine + "Acceptable values: 1 - 100", "Burst Timebase - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // The box is cleared, but the read-back below refills it straight away
                        // with the value the device already holds.
                        Burst_timebase_setting.Clear();
                    }
                    // This read runs on every Return, so the controls always end up matching
                    // register 113 even when nothing was written.
                    Timebase_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 113, 1);
                    Burst_timebase_setting.Text = Timebase_setting_read[0].ToString();
                    // If this changes the slider's value, the slider handler writes the device's
                    // own value back to register 113 and reads it again.
                    Burst_timebase_slider_setting.Value = Timebase_setting_read[0];
                }
                catch (System.IO.IOException io_ex)
                {
                    // Uses the same teardown as the other handlers, with a message about burst
                    // data.
                    Console.WriteLine("SlaveException: {0}", io_ex);
                    System.Windows.MessageBox.Show("Cannot write Burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SocketException socket_ex)
                {
                    // The socket failure branch is identical apart from the exception type.
                    Console.WriteLine("SlaveException: {0}", socket_ex);
                    System.Windows.MessageBox.Show("Cannot write Burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (InvalidOperationException invalid_ex)
                {
                    // An InvalidOperationException during the write or read-back ends the session.
                    Console.WriteLine("SlaveException: {0}", invalid_ex);
                    System.Windows.MessageBox.Show("Cannot write Burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (NModbus.SlaveException slave_ex)
                {
                    // A Modbus exception response for the timebase register closes the window like
                    // a lost connection.
                    Console.WriteLine("SlaveException: {0}", slave_ex);
                    System.Windows.MessageBox.Show("Cannot write Burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
            }
        }

        /// <summary>
        /// Allows top-row and keypad digits only, with no period, so the timebase box holds whole
        /// numbers. The range of 1 to 100 is checked on Return by the preview handler.
        /// </summary>
        private void Burst_timebase_setting_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.D0 &&
                e.Key != Key.NumPad0 &&
                e.Key != Key.D1 &&
                e.Key != Key.NumPad1 &&
                e.Key != Key.D2 &&
                e.Key != Key.NumPad2 &&
                e.Key != Key.D3 &&
                e.Key != Key.NumPad3 &&
                e.Key != Key.D4 &&
                e.Key != Key.NumPad4 &&
                e.Key != Key.D5 &&
                e.Key != Key.NumPad5 &&
                e.Key != Key.D6 &&
                e.Key != Key.NumPad6 &&
                e.Key != Key.D7 &&
                e.Key != Key.NumPad7 &&
                e.Key != Key.D8 &&
                e.Key != Key.NumPad8 &&
                e.Key != Key.D9 &&
                e.Key != Key.NumPad9)
            {
                // Every other key is marked handled here, including Return. This does not affect
                // the write, because the preview handler has already processed Return.
                e.Handled = true;
            }
        }
    }
}
