/*
 * Handles edits to the per-device settings in the bus overview window and writes each one to its
 * end-device as a single Modbus holding register through the main window's NModbus master. Each
 * control's Tag holds the device's bus address, and address minus one selects that device's entry
 * in the parallel control lists, so every list must hold one control per device in address order.
 * The mode and load combo boxes only write. The timebase and control-level paths write, read the
 * same register back, and push the device's value into both the text box and the slider. A failed
 * bus call in any of these handlers runs the same teardown: log, warn, clear the connection flags
 * here and on the main window, call Change_connection_options(true), call StopBUSWindowTimer, then
 * close this window.
 */
using System.Windows;
using System.Windows.Controls;
using NModbus;
using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Windows.Input;
using System.Collections.Generic;
using System.IO;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for BusOverview.xaml
    /// </summary>
    public partial class BusOverview : Window
    {
        /// <summary>
        /// Holds the last read-back of register 130 for whichever device changed most recently.
        /// Both control-level handlers share it and overwrite it on each read, so only element 0 of
        /// a one-register read is ever used.
        /// </summary>
        ushort[] Control_level_read; //used to read burst timebase and control setting for each SCPS that is displayed
        /// <summary>
        /// Holds the last read-back of register 113, shared by the timebase slider and text box
        /// handlers in the same way. It keeps no per-device history.
        /// </summary>
        ushort[] Timebase_setting_read; //used to read burst timebase and control setting for each SCPS that is displayed
        /// <summary>
        /// Set to 0 here, alongside the main window's own flag of the same name, whenever a bus
        /// call in one of these handlers fails.
        /// </summary>
        int Device_connected_flag = 0; //used to check if the end-device is connected
        /// <summary>
        /// The slider ValueChanged handlers do nothing while this is not 1, so value changes raised
        /// before the lists are filled cause no list lookup and no bus write.
        /// </summary>
        int lists_complete_flag = 0; //set when the SCPS control lists are complete
        // Lists for SCPS controls
        readonly List<ComboBox> myDevices_switching_mode_combobox = new List<ComboBox>();
        /// <summary>
        /// Each list is indexed by device address minus one, so the control for address 1 sits at
        /// index 0. Handlers look up their control here rather than using the sender, so the sender
        /// must be the same object stored at that index. A Tag of 0, or one past the list count,
        /// gives an index outside the list.
        /// </summary>
        readonly List<ComboBox> myDevices_load_config_combobox = new List<ComboBox>();
        readonly List<WrapPanel> myDevices_burst_timebase_wrappanel = new List<WrapPanel>();
        readonly List<Slider> myDevices_burst_timebase_slider = new List<Slider>();
        readonly List<TextBox> myDevices_burst_timebase_textbox = new List<TextBox>();
        readonly List<WrapPanel> myDevices_control_level_wrappanel = new List<WrapPanel>();
        readonly List<Slider> myDevices_control_level_slider = new List<Slider>();
        readonly List<TextBox> myDevices_control_level_textbox = new List<TextBox>();

        /// <summary>
        /// Maps the selected mode text to a value in register 112 and shows or hides the device's
        /// timebase and control-level panels to match. Only Burst shows the timebase panel, and
        /// every mode except External control shows the control-level panel. Text that matches none
        /// of the six strings writes nothing and leaves both panels as they were.
        /// </summary>
        private void Switching_mode_options_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Byte deviceAddress = 0;
            ComboBox comboBox = (ComboBox)sender;
            // The Tag must convert to a number, and the Int16 result is narrowed to a byte unit
            // address; for example, Tag "3" gives address 3 and list index 2.
            deviceAddress = (Byte)Convert.ToInt16(comboBox.Tag);
            try //try read and write to show connection alarm if failed
            {
                // Each comparison is against the whole string, so case and spacing must match the
                // combo box items exactly; for example, selecting "Burst" writes 2 to register 112
                // of that device.
                if ((string)myDevices_switching_mode_combobox[deviceAddress - 1].SelectedValue == "External control")
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 112, 0);
                    // Panels change only after the write returns, so a failed write jumps to a
                    // catch block with the visibility untouched before the window closes.
                    myDevices_burst_timebase_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Hidden;
                    myDevices_control_level_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Hidden;
                }
                else if ((string)myDevices_switching_mode_combobox[deviceAddress - 1].SelectedValue == "ON / OFF")
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 112, 1);
                    // Hidden keeps the panel's layout space in WPF, so the device's row keeps its
                    // size when a panel disappears.
                    myDevices_burst_timebase_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Hidden;
                    myDevices_control_level_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Visible;
                }
                else if ((string)myDevices_switching_mode_combobox[deviceAddress - 1].SelectedValue == "Burst")
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 112, 2);
                    myDevices_burst_timebase_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Visible;
                    myDevices_control_level_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Visible;
                }
                else if ((string)myDevices_switching_mode_combobox[deviceAddress - 1].SelectedValue == "Advanced Full Cycle")
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 112, 3);
                    // Advanced Full Cycle, Distributed Full Cycle and Phase Angle write 3, 4 and 5
                    // but share the ON / OFF layout: timebase hidden, control level shown.
                    myDevices_burst_timebase_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Hidden;
                    myDevices_control_level_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Visible;
                }
                else if ((string)myDevices_switching_mode_combobox[deviceAddress - 1].SelectedValue == "Distributed Full Cycle")
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 112, 4);
                    myDevices_burst_timebase_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Hidden;
                    myDevices_control_level_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Visible;
                }
                else if ((string)myDevices_switching_mode_combobox[deviceAddress - 1].SelectedValue == "Phase Angle")
                {
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 112, 5);
                    myDevices_burst_timebase_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Hidden;
                    myDevices_control_level_wrappanel[deviceAddress - 1].Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (IOException ex)
            {
                // The log text always says SlaveException whatever type was caught, but the
                // exception printed after it shows its real type. Every catch block in this class
                // repeats the same teardown, so a change to it has to be made in each block.
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write switching mode data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                // This window's flag is cleared and StopBUSWindowTimer is called only after the
                // main window has been told the connection is gone; Close is always the last step.
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
            catch (SocketException ex)
            {
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write switching mode data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
            catch (SlaveException ex)
            {
                // NModbus raises SlaveException when the device answers with a Modbus exception
                // response, so this block also runs when the device is reachable but refuses the
                // register or the value.
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write switching mode data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write switching mode data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
        }

        /// <summary>
        /// Writes the position of the selected load configuration, not its text, to register 106,
        /// so item order in the combo box decides the value sent: the first item writes 0 and the
        /// third writes 2. With no selection, SelectedIndex is -1, and the byte cast in the default
        /// unchecked context turns that into 255.
        /// </summary>
        private void Load_config_combobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Byte deviceAddress = 0;
            ComboBox comboBox = (ComboBox)sender;
            deviceAddress = (Byte)Convert.ToInt16(comboBox.Tag);
            // Nothing is read back here, so the combo box keeps the chosen item whatever the
            // device stores.
            try //try read and write to show connection alarm if failed
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 106, (byte)myDevices_load_config_combobox[deviceAddress - 1].SelectedIndex);
            }
            catch (IOException ex)
            {
                // Same teardown as the switching-mode handler; only the message text differs.
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write load configuration data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
            catch (SocketException ex)
            {
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write load configuration data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
            catch (SlaveException ex)
            {
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write load configuration data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot write load configuration data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopBUSWindowTimer();
                this.Close();
            }
        }

        /// <summary>
        /// Sends the slider position to register 113, then reads it back and sets both the text box
        /// and the slider to the device's value. Setting the slider's Value to a different number
        /// raises ValueChanged again. When the device returns the value just written, the slider
        /// does not change and no second event follows.
        /// </summary>
        private void Burst_timebase_slider_setting_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (lists_complete_flag == 1)
            {
                Byte deviceAddress = 0;
                Slider slider = (Slider)sender;
                // The slider's own Tag picks the address, and that address also indexes the text
                // box list, so a device's slider and text box must carry the same Tag.
                deviceAddress = (Byte)Convert.ToInt16(slider.Tag);
                try //try read and write to show connection alarm if failed
                {
                    // If either list entry is null, the handler neither writes nor reads.
                    if (myDevices_burst_timebase_slider[deviceAddress - 1] != null)
                    {
                        if (myDevices_burst_timebase_textbox[deviceAddress - 1] != null)
                        {
                            // The text box is filled before the write so the Debug line below can
                            // read the slider value from it. The ushort cast that follows drops
                            // any fraction, so a position of 12.7 writes 12.
                            myDevices_burst_timebase_textbox[deviceAddress - 1].Text = Convert.ToString(myDevices_burst_timebase_slider[deviceAddress - 1].Value);
                            ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 113, (ushort)myDevices_burst_timebase_slider[deviceAddress - 1].Value);
                            // The logged figure is divided by ten, so a slider value of 25 logs as
                            // 2.5 seconds.
                            Debug.WriteLine("Timebase setting changed to: " + ((Convert.ToDouble(myDevices_burst_timebase_textbox[deviceAddress - 1].Text)) / 10).ToString() + " seconds");
                            // Reading the register back makes the device's stored value, not the
                            // slider's, the one shown; if the device keeps a different number,
                            // both controls follow it.
                            Timebase_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters(deviceAddress, 113, 1);
                            myDevices_burst_timebase_textbox[deviceAddress - 1].Text = String.Format("{0}", Timebase_setting_read[0]);
                            myDevices_burst_timebase_slider[deviceAddress - 1].Value = Timebase_setting_read[0];
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Either the write or the read-back above can throw into these blocks.
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot read burst data from the end-devices." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot read burst data from the end-devices." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SlaveException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot read burst data from the end-devices." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (InvalidOperationException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot read burst data from the end-devices." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Acts only on Return. It checks the typed timebase, writes it to register 113 if it lies
        /// from 1 to 100, then always reads the register back so the box and slider show the
        /// device's value.
        /// </summary>
        private void Burst_timebase_setting_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Byte deviceAddress = 0;
            TextBox textBox = (TextBox)sender;
            deviceAddress = (Byte)Convert.ToInt16(textBox.Tag);

            // Preview events run before their KeyDown counterpart, so Return is acted on here
            // before any KeyDown handler on the box sees it.
            if (e.Key == Key.Return)
            {
                try //try read and write to show connection alarm if failed
                {
                    // Only values from 1 to 100 are written. The length test comes first so an
                    // empty box never reaches Convert.ToInt16, and short.TryParse keeps text that is
                    // not a whole number within Int16 from it.
                    if (myDevices_burst_timebase_textbox[deviceAddress - 1].Text.Length > 0 && short.TryParse(myDevices_burst_timebase_textbox[deviceAddress - 1].Text, out _) && Convert.ToInt16(myDevices_burst_timebase_textbox[deviceAddress - 1].Text) >= 1 && Convert.ToInt16(myDevices_burst_timebase_textbox[deviceAddress - 1].Text) <= 100)
                    {
                        // Uses the same 1 to 100 bounds as the outer test, now with int.Parse, so
                        // any text that passed the outer test also passes this one.
                        if (!(int.Parse(myDevices_burst_timebase_textbox[deviceAddress - 1].Text) < 1) && !(int.Parse(myDevices_burst_timebase_textbox[deviceAddress - 1].Text) > 100))
                        {
                            ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 113, ushort.Parse(myDevices_burst_timebase_textbox[deviceAddress - 1].Text));
                            // Changing the slider's Value raises its ValueChanged event when the
                            // number differs from the current position; that handler writes
                            // register 113 again from the slider while lists_complete_flag is 1.
                            myDevices_burst_timebase_slider[deviceAddress - 1].Value = Convert.ToInt16(myDevices_burst_timebase_textbox[deviceAddress - 1].Text);
                            // Logged in tenths, so a typed 35 shows as 3.5 seconds.
                            Debug.WriteLine("Timebase setting changed to: " + ((Convert.ToDouble(myDevices_burst_timebase_textbox[deviceAddress - 1].Text)) / 10).ToString() + " seconds");
                        }
                    }
                    else if (myDevices_burst_timebase_textbox[deviceAddress - 1].Text.Length == 0 || !short.TryParse(myDevices_burst_timebase_textbox[deviceAddress - 1].Text, out _) || Convert.ToInt16(myDevices_burst_timebase_textbox[deviceAddress - 1].Text) == 0 || Convert.ToInt16(myDevices_burst_timebase_textbox[deviceAddress - 1].Text) > 100)
                    {
                        // An empty box, text that is not a number, zero, or a value over 100 shows
                        // the accepted range and clears the box.
                        MessageBox.Show
                        (
                            "Incorrect control input value." + System.Environment.NewLine + System.Environment.NewLine + "Acceptable values: 1 - 100",
                            "Input error",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning
                        );
                        // Clearing is not the final state; the read-back that follows puts the
                        // stored value back in the box.
                        myDevices_burst_timebase_textbox[deviceAddress - 1].Clear();
                    }
                    // The read-back runs whether or not anything was written, so the box always
                    // ends up showing the device's current value. Text such as -5 fails both tests
                    // above, so it shows no message, writes nothing, and is simply replaced here.
                    Timebase_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters(deviceAddress, 113, 1);
                    myDevices_burst_timebase_textbox[deviceAddress - 1].Text = String.Format("{0}", Timebase_setting_read[0]);
                    myDevices_burst_timebase_slider[deviceAddress - 1].Value = Timebase_setting_read[0];
                }
                catch (IOException ex)
                {
                    // The failure may come from the write or from the read-back, which runs even
                    // for rejected input, so pressing Return on bad text can still close the
                    // window if the device does not answer.
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SlaveException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (InvalidOperationException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write burst data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Marks every key other than the ten main-row digits and the ten keypad digits as handled.
        /// Only e.Key is checked, so a digit key held with Shift still passes, while Backspace,
        /// Delete, the arrow keys and Return are all marked handled.
        /// </summary>
        private void Burst_timebase_setting_KeyDown(object sender, KeyEventArgs e)
        {
            if (!((e.Key == Key.D0) || (e.Key == Key.NumPad0) || (e.Key == Key.D1) || (e.Key == Key.NumPad1) || (e.Key == Key.D2) || (e.Key == Key.NumPad2) || (e.Key == Key.D3)
                || (e.Key == Key.NumPad3) || (e.Key == Key.D4) || (e.Key == Key.NumPad4) || (e.Key == Key.D5) || (e.Key == Key.NumPad5) || (e.Key == Key.D6) || (e.Key == Key.NumPad6)
                || (e.Key == Key.D7) || (e.Key == Key.NumPad7) || (e.Key == Key.D8) || (e.Key == Key.NumPad8) || (e.Key == Key.D9) || (e.Key == Key.NumPad9)))
            {
                // Once Handled is true, handlers further along the route skip this key unless they
                // were registered to see handled events.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets register 140 first, then writes the slider's level to register 130. A level of
        /// exactly 100 writes a single bit chosen by the device address, and any other level writes
        /// 0. For address 3 at level 100, register 140 gets 1 &lt;&lt; 2 = 4; for address 1 it gets
        /// 1. The level is then read back from register 130 and copied into both the text box and
        /// the slider.
        /// </summary>
        private void Control_level_slider_setting_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (lists_complete_flag == 1)
            {
                Byte deviceAddress = 0;
                Slider slider = (Slider)sender;
                deviceAddress = (Byte)Convert.ToInt16(slider.Tag);
                try //try read and write to show connection alarm if failed
                {
                    // The text box mirrors the slider before any bus call, so it shows the
                    // requested level even when a write then fails.
                    myDevices_control_level_textbox[deviceAddress - 1].Text = Convert.ToString(myDevices_control_level_slider[deviceAddress - 1].Value);
                    // The double is compared exactly. A position such as 99.6 counts as not 100
                    // and writes 0 to register 140, while the cast further down stores 99 in
                    // register 130.
                    if (myDevices_control_level_slider[deviceAddress - 1].Value == 100)
                    {
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 140, (ushort)(1 << (deviceAddress - 1)));                        
                    }
                    else
                    {
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 140, 0);
                    }
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 130, (ushort)myDevices_control_level_slider[deviceAddress - 1].Value);
                    // Only register 130 is read back; register 140 is left as written and is not
                    // shown anywhere here.
                    Control_level_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters(deviceAddress, 130, 1);
                    myDevices_control_level_textbox[deviceAddress - 1].Text = String.Format("{0}", Control_level_read[0]);
                    // Assigning a different number raises ValueChanged again, and that run writes
                    // both registers once more from the new position; an equal value raises no
                    // event.
                    myDevices_control_level_slider[deviceAddress - 1].Value = Control_level_read[0];
                }
                catch (IOException ex)
                {
                    // Same teardown as the other handlers; any of the three bus calls above can
                    // lead here.
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SlaveException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (InvalidOperationException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Return-only handler for a typed control level. It accepts 0 to 100, writes register 140
        /// and then register 130 by the same rule as the slider handler, and moves the slider. It
        /// then always reads register 130 back into both controls.
        /// </summary>
        private void Control_level_setting_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            Byte deviceAddress = 0;
            TextBox textBox = (TextBox)sender;
            deviceAddress = (Byte)Convert.ToInt16(textBox.Tag);

            // Keys other than Return fall through with no bus traffic.
            if (e.Key == Key.Return)
            {
                
                try //try read and write to show connection alarm if failed
                {
                    // The length test comes first so an empty box never reaches Convert.ToInt16,
                    // and short.TryParse keeps text that is not a whole number within Int16 from
                    // it. The lower bound is 0, not 1, as it is for the timebase.
                    if (myDevices_control_level_textbox[deviceAddress - 1].Text.Length > 0 && short.TryParse(myDevices_control_level_textbox[deviceAddress - 1].Text, out _) && Convert.ToInt16(myDevices_control_level_textbox[deviceAddress - 1].Text) >= 0 && Convert.ToInt16(myDevices_control_level_textbox[deviceAddress - 1].Text) <= 100)
                    {
                        // Register 140 is set from the typed level, the one written to register
                        // 130 below.
                        if (Convert.ToInt16(myDevices_control_level_textbox[deviceAddress - 1].Text) == 100)
                        {
                            ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 140, (ushort)(1 << (deviceAddress - 1)));
                        }
                        else
                        {
                            ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 140, 0);
                        }
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister(deviceAddress, 130, ushort.Parse(myDevices_control_level_textbox[deviceAddress - 1].Text));
                        // Moving the slider can raise its ValueChanged event, which writes both
                        // registers again from the slider position.
                        myDevices_control_level_slider[deviceAddress - 1].Value = Convert.ToInt16(myDevices_control_level_textbox[deviceAddress - 1].Text);
                        // The log uses the box text as typed, so "050" logs as 050 % although
                        // ushort.Parse writes 50.
                        Debug.WriteLine("Control level updated to " + myDevices_control_level_textbox[deviceAddress - 1].Text + " %");
                    }
                    else if (myDevices_control_level_textbox[deviceAddress - 1].Text.Length == 0 || !short.TryParse(myDevices_control_level_textbox[deviceAddress - 1].Text, out _) || Convert.ToInt16(myDevices_control_level_textbox[deviceAddress - 1].Text) > 100 || Convert.ToInt16(myDevices_control_level_textbox[deviceAddress - 1].Text) < 0)
                    {
                        // An empty box, text that is not a number, or a value over 100 or below 0
                        // shows the accepted range and clears the box.
                        MessageBox.Show
                        (
                            "Incorrect control input value." + System.Environment.NewLine + System.Environment.NewLine + "Acceptable values: 0 - 100",
                            "Input error",
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning
                        );
                        // Text such as 150, -3 or letters lands here; the box is cleared and then
                        // refilled by the read-back below.
                        myDevices_control_level_textbox[deviceAddress - 1].Clear();
                    }
                    // Runs on every Return, valid or not, so the box always ends by showing the
                    // device's stored level.
                    Control_level_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters(deviceAddress, 130, 1);
                    myDevices_control_level_textbox[deviceAddress - 1].Text = String.Format("{0}", Control_level_read[0]);
                    myDevices_control_level_slider[deviceAddress - 1].Value = Control_level_read[0];
                }
                catch (IOException ex)
                {
                    // A failed read-back after a rejected entry also ends here and closes the
                    // window.
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (SlaveException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
                catch (InvalidOperationException ex)
                {
                    Console.WriteLine("SlaveException: {0}", ex);
                    MessageBox.Show("Cannot write control data to end-device." + System.Environment.NewLine + System.Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    this.Close();
                }
            }
        }
    }
}
