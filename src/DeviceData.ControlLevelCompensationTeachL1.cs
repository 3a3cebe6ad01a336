/*
 * Event handlers for one device window that read and write a device's control level, voltage
 * compensation and TEACH current as Modbus holding registers, addressed by device_ID through the
 * main window's shared master. Each Enter-key handler checks the typed text, writes the register
 * (130 and 140 for control level, 114 for voltage compensation, 61 for TEACH current in
 * hundredths), then reads the register back so the field shows the device's stored value. The
 * slider handler uses the same write-then-read pattern, and setting the slider from typed text
 * raises the slider handler again whenever the value changes. KeyDown filters allow digits only,
 * plus a single period in the TEACH fields. A communication failure clears the connected flag on
 * both this window and the main window, calls the main window's Change_connection_options(true),
 * stops this window's timer and closes the window.
 */
using System;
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
        /// Raised on every change of the slider value, both from user input and from code,
        /// including the assignment at the end of this method and the one in the control-level
        /// Enter handler. It writes register 140 and then register 130, and reads 130 back.
        /// Register 140 gets a device-specific bit only at exactly 100: device_ID 3 gives 1
        /// &lt;&lt; 2 = 4, and any other level writes 0.
        /// </summary>
        private void Control_level_slider_setting_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Any of the four caught exception types, from either write or from the read-back,
            // ends in the same disconnect-and-close sequence. Other exception types are not caught
            // here.
            try 
            {
                // Shows the new value at once. The read-back below then overwrites it with
                // whatever the device stored.
                Control_level_setting.Text = Convert.ToString(Control_level_slider_setting.Value);

                // Only a value of exactly 100 sets the bit. Any other value, including a
                // fractional one such as 99.6, takes the else branch and writes 0.
                if (Control_level_slider_setting.Value == 100)
                {
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 140, (ushort)(1 << (device_ID - 1)));
                }
                else
                {
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 140, 0);
                }

                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte) device_ID, 130, (ushort) (Control_level_slider_setting.Value));

                // Reads register 130 back after both writes. Assigning the result to the slider
                // raises this handler again only if it differs from the current value, because
                // ValueChanged fires only on a change.
                Control_level_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 130, 1);
                Control_level_setting.Text = Control_level_read[0].ToString();
                Control_level_slider_setting.Value = Control_level_read[0];
            }
            catch (System.IO.IOException io_ex)
            {
                // The four catch blocks run the same sequence and differ only in the caught type.
                // The log line is labelled SlaveException in every case.
                Console.WriteLine("SlaveException: {0}", io_ex);

                MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                "Please check that the BUS connection is still intact and reconnect.",
                                "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                // By this point the main window's flag and connection options have been reset.
                // Here the window's own flag is cleared, its timer is stopped, and then it closes.
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();    
            }
            catch (System.Net.Sockets.SocketException socket_ex)
            {
                // Same disconnect sequence, for socket-level failures.
                Console.WriteLine("SlaveException: {0}", socket_ex);

                MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                "Please check that the BUS connection is still intact and reconnect.",
                                "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException invalid_ex)
            {
                // Same disconnect sequence, for an InvalidOperationException raised by the master.
                Console.WriteLine("SlaveException: {0}", invalid_ex);

                MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                "Please check that the BUS connection is still intact and reconnect.",
                                "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (NModbus.SlaveException slave_ex)
            {
                // Same disconnect sequence, for an error response from the device.
                Console.WriteLine("SlaveException: {0}", slave_ex);

                MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                "Please check that the BUS connection is still intact and reconnect.",
                                "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }

        /// <summary>
        /// Acts only on Enter, and runs before the bubbling KeyDown filter. Valid text is written
        /// to registers 140 and 130 and pushed to the slider. Invalid text gets a warning and is
        /// cleared. In both cases register 130 is then read back into the text box and the slider.
        /// </summary>
        private void Control_level_setting_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Communication failures from the writes, from the slider update or from the
                // read-back all lead to the same disconnect sequence.
                try 
                {
                   // Accepts 0 to 100. The digit-only key filter keeps a minus sign out when
                   // typing; text that is not a whole number within Int16, or a pasted negative
                   // one, is rejected below.
                   if (Control_level_setting.Text.Length > 0 && short.TryParse(Control_level_setting.Text, out _) &&
                       Convert.ToInt16(Control_level_setting.Text) >= 0 && Convert.ToInt16(Control_level_setting.Text) <= 100)
                   {
                      // Registers 140 and 130 are written from the typed level before the slider
                      // is updated below.
                      if (Convert.ToInt16(Control_level_setting.Text) == 100)
                      {
                          ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 140, (ushort)(1 << (device_ID - 1)));
                      }
                      else
                      {
                          ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 140, 0);
                      }

                      ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 130, ushort.Parse(Control_level_setting.Text));

                      // Setting the slider raises Control_level_slider_setting_ValueChanged
                      // whenever the value changes, and that handler writes both registers again
                      // and reads them back. For example, typing 100 while the slider is at 40
                      // writes registers 140 and 130 here, then again from the slider handler.
                      Control_level_slider_setting.Value = Convert.ToInt16(Control_level_setting.Text);

                      // Goes to debug output only, not to the console that the catch blocks write
                      // to.
                      System.Diagnostics.Debug.WriteLine("Control level updated to " + Control_level_setting.Text + " %");
                   }
                   else if (Control_level_setting.Text.Length == 0 || !short.TryParse(Control_level_setting.Text, out _) ||
                            Convert.ToInt16(Control_level_setting.Text) > 100 || Convert.ToInt16(Control_level_setting.Text) < 0)
                   {
                      // This else-if condition is the exact negation of the one above, so every
                      // rejected entry ends up here. For example, 150 parses as an Int16 but is
                      // above 100, and 70000 fails short.TryParse; both show this warning.
                      MessageBox.Show("Incorrect Control input value." + System.Environment.NewLine + System.Environment.NewLine + 
                                      "Acceptable values: 0 - 100%", 
                                      "Control Level - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                      // Clearing is undone straight away by the read-back below, which refills the
                      // field with the device's current level.
                      Control_level_setting.Clear();
                   }

                    // Runs after either branch, so the text and the slider end up showing register
                    // 130 as the device holds it, whether the entry was accepted or rejected.
                    Control_level_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 130, 1);
                    Control_level_setting.Text = Control_level_read[0].ToString();
                    Control_level_slider_setting.Value = Control_level_read[0];
                }
                catch (System.IO.IOException io_ex)
                {
                    // Same disconnect sequence as in the slider handler.
                    Console.WriteLine("SlaveException: {0}", io_ex);

                    MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();    
                }
                catch (System.Net.Sockets.SocketException socket_ex)
                {
                    // Same disconnect sequence, for socket failures.
                    Console.WriteLine("SlaveException: {0}", socket_ex);

                    MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (InvalidOperationException invalid_ex)
                {
                    // Same disconnect sequence, for an InvalidOperationException.
                    Console.WriteLine("SlaveException: {0}", invalid_ex);

                    MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (NModbus.SlaveException slave_ex)
                {
                    // Same disconnect sequence, for a device error response.
                    Console.WriteLine("SlaveException: {0}", slave_ex);

                    MessageBox.Show("Cannot write Control data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
            }
        }

        /// <summary>
        /// Marks as handled every key outside the top-row digits D0-D9 and the keypad digits. Enter
        /// is still acted on, because Control_level_setting_PreviewKeyDown is raised before this
        /// bubbling event.
        /// </summary>
        private void Control_level_setting_KeyDown(object sender, KeyEventArgs e)
        {
            // The Key values D0-D9 and NumPad0-NumPad9 each form a contiguous run, so two range
            // tests cover all twenty digit keys.
            bool rejected_key = (e.Key < Key.D0 || e.Key > Key.D9) &&
                     (e.Key < Key.NumPad0 || e.Key > Key.NumPad9);

            if (rejected_key)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// On Enter, accepts 0 (shown as OFF in the warning) or a value from 42 to 600, and writes
        /// it to register 114. It then reads 114 back into the field. For example, 0 and 230 are
        /// written, while 30 parses but falls in the 1-41 gap and is rejected.
        /// </summary>
        private void Voltage_compensation_setting_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Failures from the write or from the read-back both lead to the disconnect
                // sequence below.
                try 
                {
                    // The length test and short.TryParse come first, so short-circuit evaluation
                    // stops before any Convert.ToInt16 call sees text that would not parse.
                    if (Voltage_compensation_setting.Text.Length > 0 && short.TryParse(Voltage_compensation_setting.Text, out _) &&
                        ((Convert.ToInt16(Voltage_compensation_setting.Text) >= 42 &&
                          Convert.ToInt16(Voltage_compensation_setting.Text) <= 600) ||
                         Convert.ToInt16(Voltage_compensation_setting.Text) == 0))
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 114, ushort.Parse(Voltage_compensation_setting.Text));

                        // Debug output only, logged after a successful write.
                        System.Diagnostics.Debug.WriteLine("Voltage compensation updated to " + Voltage_compensation_setting.Text + " V");
                    }
                    else if ((Voltage_compensation_setting.Text.Length == 0 || !short.TryParse(Voltage_compensation_setting.Text, out _) ||
                              (Convert.ToInt16(Voltage_compensation_setting.Text) > 0 && 
                               Convert.ToInt16(Voltage_compensation_setting.Text) < 42)) ||
                               Convert.ToInt16(Voltage_compensation_setting.Text) > 600)
                    {
                        // Shown for empty or unparsable text, for values from 1 to 41, and for
                        // values above 600.
                        MessageBox.Show("Incorrect Voltage Rreference value." + System.Environment.NewLine + System.Environment.NewLine + 
                                        "Acceptable values:" + System.Environment.NewLine + 
                                        "     • 0 (OFF)" + System.Environment.NewLine + 
                                        "     • 42 - 600V", 
                                        "Voltage Compensation - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        // The cleared text is refilled by the read-back that follows.
                        Voltage_compensation_setting.Clear();
                    }

                    // Runs after either branch, so the field shows register 114 as stored by the
                    // device.
                    Voltage_compensation_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 114, 1);
                    Voltage_compensation_setting.Text = Voltage_compensation_read[0].ToString();
                }
                catch (System.IO.IOException io_ex)
                {
                    // Same disconnect sequence as the control-level handlers, but with a voltage
                    // compensation message.
                    Console.WriteLine("SlaveException: {0}", io_ex);

                    MessageBox.Show("Cannot write Voltage Compensation data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (System.Net.Sockets.SocketException socket_ex)
                {
                    // Same sequence, for socket failures.
                    Console.WriteLine("SlaveException: {0}", socket_ex);

                    MessageBox.Show("Cannot write Voltage Compensation data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (InvalidOperationException invalid_ex)
                {
                    // Same sequence, for an InvalidOperationException.
                    Console.WriteLine("SlaveException: {0}", invalid_ex);

                    MessageBox.Show("Cannot write Voltage Compensation data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (NModbus.SlaveException slave_ex)
                {
                    // Same sequence, for a device error response.
                    Console.WriteLine("SlaveException: {0}", slave_ex);

                    MessageBox.Show("Cannot write Voltage Compensation data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                    "Please check that the BUS connection is still intact and reconnect.",
                                    "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
            }
        }

        /// <summary>
        /// Same digit-only filter as the control-level field. No period is let through, so only
        /// whole numbers can be typed here.
        /// </summary>
        private void Voltage_compensation_setting_KeyDown(object sender, KeyEventArgs e)
        {
            bool rejected_key = (e.Key < Key.D0 || e.Key > Key.D9) &&
                     (e.Key < Key.NumPad0 || e.Key > Key.NumPad9);

            if (rejected_key)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Empties the TEACH L1 field each time it gains focus, so typing starts from a blank field
        /// rather than from the displayed value.
        /// </summary>
        private void TEACH_Current_L1_GotFocus(object sender, RoutedEventArgs e)
        {
            TEACH_Current_L1.Clear();

            return;
        }

        /// <summary>
        /// Lets through digits and one decimal point. The period key (OemPeriod or keypad Decimal)
        /// is blocked once the text already holds a '.', so 1.2 can be typed but a second point is
        /// refused.
        /// </summary>
        private void TEACH_Current_L1_KeyDown(object sender, KeyEventArgs e)
        {
            bool rejected_key = (e.Key < Key.D0 || e.Key > Key.D9 ) &&
                     (e.Key != Key.OemPeriod && e.Key != Key.Decimal) &&   
                     (e.Key < Key.NumPad0 || e.Key > Key.NumPad9);

            if (rejected_key)
            {
                e.Handled = true;
            }
            else
            {
                if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                {
                    // Checks the text as it stands before the pressed key is applied, so the first
                    // period still passes.
                    if(TEACH_Current_L1.Text.Contains("."))
                    {
                        e.Handled = true;
                    }
                   
                }
            }
        }

        /// <summary>
        /// On Enter, picks a lower limit from the device type and checks the entry against it and
        /// against the device's current limit. Accepted values are written to register 61 in
        /// hundredths and read back. Zero is accepted even though it is below the lower limit. For
        /// rejected entries, a warning is shown and a lambda that refills the field from register
        /// 61 is passed to Restore_rejected_entry.
        /// </summary>
        private void TEACH_Current_L1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The device type is read at index 2*(device_ID-1); device 3, for example, reads
                // index 4. Masking with 0xFF00 leaves a multiple of 0x100, so exactly one of the
                // two tests matches. For example, 0x0312 masks to 0x0300 and gives 0.5, while
                // 0x0150 masks to 0x0100 and gives 0.3.
                if((((MainWindow)Application.Current.MainWindow).Device_types[2*(device_ID-1)] & 0xFF00) <= 0x200)
                {
                    TEACH_current_lower_limit = 0.3;
                }
                else if((((MainWindow)Application.Current.MainWindow).Device_types[2*(device_ID-1)] & 0xFF00) >= 0x300) 
                {
                    TEACH_current_lower_limit = 0.5;
                } 

                // An empty entry, one that is not a number or one above the device's current
                // limit is rejected, and the field is refilled from register 61.
                if (TEACH_Current_L1.Text.Length == 0 || !double.TryParse(TEACH_Current_L1.Text, out _) || double.Parse(TEACH_Current_L1.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]) 
                {
                    // The lower limit is printed as stored, and the upper limit is rounded to
                    // whole amperes by the "0" format. For example, limits of 0.3 and 16.0 read as
                    // 0.3 - 16A.
                    MessageBox.Show("Incorrect TEACH Current value." + System.Environment.NewLine + System.Environment.NewLine + 
                                    "Acceptable values: " + TEACH_current_lower_limit.ToString() + " - " + 
                                    ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A", 
                                    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The lambda reads register 61, which holds hundredths, and shows it with two
                    // decimals; a stored 250 appears as 2.50.
                    Restore_rejected_entry(() =>
                    {
                        TEACH_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                        TEACH_Current_L1.Text = (TEACH_current_L1_value[0]/100.0).ToString("0.00");
                    });
                }
                else if (double.Parse(TEACH_Current_L1.Text) != 0 && double.Parse(TEACH_Current_L1.Text) < TEACH_current_lower_limit) 
                {
                    // Reached for a nonzero entry below the lower limit. For example, 0.2 on a
                    // device whose masked type is 0x0200 or lower, where the minimum is 0.3.
                    MessageBox.Show("Incorrect TEACH Current value." + System.Environment.NewLine + System.Environment.NewLine + 
                                    "Acceptable values: " + TEACH_current_lower_limit.ToString()  + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A", 
                                    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Same restore lambda as in the branch above.
                    Restore_rejected_entry(() =>
                    {
                        TEACH_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                        TEACH_Current_L1.Text = (TEACH_current_L1_value[0]/100.0).ToString("0.00");
                    });
                }
                else if (double.Parse(TEACH_Current_L1.Text) == 0 || 
                         double.Parse(TEACH_Current_L1.Text) <= ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]) 
                {
                    // Rounds the text to two decimals before it is scaled, so 1.234 becomes 1.23.
                    // The #,##0 pattern also adds group separators to values of 1000 or more.
                    TEACH_Current_L1.Text = string.Format("{0:#,##0.00}", double.Parse(TEACH_Current_L1.Text));

                    // The text is scaled by 100 and Convert.ToUInt16 rounds to the nearest
                    // integer, so 1.23 is stored as 123 even if the double product lands just off
                    // a whole number.
                    try 
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 61, Convert.ToUInt16(Convert.ToDouble(TEACH_Current_L1.Text) * 100));

                        // Reading register 61 back replaces the typed text with the stored value;
                        // 123 is shown again as 1.23.
                        TEACH_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                        TEACH_Current_L1.Text = (TEACH_current_L1_value[0]/100.0).ToString("0.00");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Same disconnect sequence, and return then ends the handler once the
                        // window has closed.
                        Console.WriteLine("SlaveException: {0}", io_ex);

                        MessageBox.Show("Cannot write TEACH Current data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                        "Please check that the BUS connection is still intact and reconnect.",
                                        "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (System.Net.Sockets.SocketException socket_ex)
                    {
                        // Same sequence, for socket failures.
                        Console.WriteLine("SlaveException: {0}", socket_ex);

                        MessageBox.Show("Cannot write TEACH Current data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                        "Please check that the BUS connection is still intact and reconnect.",
                                        "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        // Same sequence, for a device error response.
                        Console.WriteLine("SlaveException: {0}", slave_ex);

                        MessageBox.Show("Cannot write TEACH Current data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                        "Please check that the BUS connection is still intact and reconnect.",
                                        "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // Same sequence, for an InvalidOperationException.
                        Console.WriteLine("SlaveException: {0}", invalid_ex);

                        MessageBox.Show("Cannot write TEACH Current data to end-device." + System.Environment.NewLine + System.Environment.NewLine +
                                        "Please check that the BUS connection is still intact and reconnect.",
                                        "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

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
        /// Same clear-on-focus behaviour as the L1 field, applied to the L2 TEACH field.
        /// </summary>
        private void TEACH_Current_L2_GotFocus(object sender, RoutedEventArgs e)
        {
            TEACH_Current_L2.Clear();
        }

        /// <summary>
        /// Same digit and single-period filter as TEACH_Current_L1_KeyDown, but it checks the L2
        /// field's text for an existing period.
        /// </summary>
        private void TEACH_Current_L2_KeyDown(object sender, KeyEventArgs e)
        {
            bool rejected_key = (e.Key < Key.D0 || e.Key > Key.D9) &&
                     (e.Key != Key.OemPeriod && e.Key != Key.Decimal) &&   
                     (e.Key < Key.NumPad0 || e.Key > Key.NumPad9);

            if (rejected_key)
            {
                e.Handled = true;
            }
            else
            {
                if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                {
                    if(TEACH_Current_L2.Text.Contains("."))
                    {
                        e.Handled = true;
                    }
                   
                }
            }
        }
    }
}
