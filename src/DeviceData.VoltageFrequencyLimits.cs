/*
 * Lets the user edit four alarm limits of a Modbus end-device: under-voltage, over-voltage,
 * under-frequency and over-frequency. A fifth box, the over-temperature pre-warning, only gets the
 * clear-on-focus and key-filter parts here. Each limit box works in three stages: GotFocus empties
 * it, KeyDown drops keys that cannot form a number, and PreviewKeyDown on Enter checks the entry,
 * writes it to one holding register through the master owned by MainWindow, then reads that
 * register back into both the box and a cached array. The under and over handlers of each pair
 * check against each other's cached array, so every accepted write must refresh its own cache. A
 * transport or slave error on a write clears the connection flags, stops the window timer and
 * closes the window.
 */
using NModbus;
using System;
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
        /// On Enter, the accepted value is written to one register, then that register is read
        /// straight back. So the box and Voltage_alarm_under_read end up holding what the device
        /// stored, not what was typed. A rejected entry is replaced by rereading the same register.
        /// </summary>
        private void Voltage_limit_under_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Detect when the ENTER key is pressed
            if (e.Key == Key.Enter)
            {
                // Enter reaches this tunnelling handler before the digit filter on KeyDown sees
                // it, so the check runs even though that filter would drop Enter. The entry is
                // rejected when empty, not a whole number of 0 or more (Convert.ToUInt16 below
                // takes the text as it is), above 660, or not below the over-limit cached in
                // Voltage_alarm_over_read. That cache must already hold one element read from the
                // device.
                if (Voltage_limit_under.Text.Length == 0 || !ushort.TryParse(Voltage_limit_under.Text, out _) || double.Parse(Voltage_limit_under.Text) > 660 || double.Parse(Voltage_limit_under.Text) >= Voltage_alarm_over_read[0])
                {
                    // The note quotes the cached over-limit rounded to whole volts. With 400 in
                    // Voltage_alarm_over_read[0], it ends in "(400V)".
                    MessageBox.Show("Incorrect Under Voltage Alarm value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: 0 - 660V" + Environment.NewLine + Environment.NewLine +
                        "Note: The Under Voltage Limit alarm must be smaller" + Environment.NewLine +
                        "          than the Over Voltage Limit alarm (" + Voltage_alarm_over_read[0].ToString("0") + "V)",
                        "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The lambda passed here rereads the under-voltage register from the device
                    // and refreshes both the cache and the box, so the rejected text does not stay
                    // on screen.
                    Restore_rejected_entry(() =>
                    {
                        // The two listed device types keep this limit at register 65 and every
                        // other type at 72. The restore, write and read-back steps all repeat this
                        // choice, so a change to one address must be made in all three.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            // ReadHoldingRegisters is asked for a count of 1, so the array holds
                            // one value and only index 0 is used.
                            Voltage_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                            Voltage_limit_under.Text = Voltage_alarm_under_read[0].ToString("0");
                        }
                        else
                        {
                            Voltage_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 72, 1);
                            Voltage_limit_under.Text = Voltage_alarm_under_read[0].ToString("0");
                        }
                    });
                }
                else
                {
                    Voltage_limit_under.Text = string.Format("{0:#,##0.}", Voltage_limit_under.Text);
                    // set the display string in the UNDER Voltage limit edit box

                    try
                    {
                        // Write and read-back use the same address. If the device stores something
                        // other than what was sent, the read-back value is what gets displayed and
                        // cached.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 65, Convert.ToUInt16(Voltage_limit_under.Text));
                            // This refreshed cache is what Voltage_limit_over_PreviewKeyDown
                            // compares against in its ordering check and quotes in its message.
                            // Skipping the read-back would leave that check using the old limit.
                            Voltage_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                            Voltage_limit_under.Text = (Voltage_alarm_under_read[0]).ToString("0");
                        }
                        else
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 72, Convert.ToUInt16(Voltage_limit_under.Text));
                            Voltage_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 72, 1);
                            Voltage_limit_under.Text = (Voltage_alarm_under_read[0]).ToString("0");
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        // The log prefix reads "SlaveException" for every caught type, so the
                        // actual type shows only in the printed exception text. Only these four
                        // exception types lead to the disconnect path; any other exception leaves
                        // the method.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // The connection is first marked down on MainWindow and its connection
                        // options are re-enabled. Only then is this window's own flag cleared, its
                        // timer stopped and the window closed.
                        Device_connected_flag = 0;
                        // Stopping the timer before Close means no timer tick runs against the
                        // dropped connection after the window is gone.
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException ex)
                    {
                        // A SocketException from the underlying socket takes exactly the same
                        // teardown path as the IOException above.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException ex)
                    {
                        // SlaveException is what NModbus raises when the device answers with a
                        // Modbus exception response. Here a refusal from the device ends the
                        // session just like a broken link.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException ex)
                    {
                        // InvalidOperationException is grouped with the transport errors, so it
                        // also marks the device disconnected and closes this window.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Every time the box gains focus it is emptied, so a new value is typed from scratch. The
        /// limit the device holds is still in Voltage_alarm_over_read.
        /// </summary>
        private void Voltage_limit_over_GotFocus(object sender, RoutedEventArgs e)
        {
            Voltage_limit_over.Clear();
        }

        /// <summary>
        /// Only the top-row and numpad digit keys pass. Voltage limits are whole numbers, so no
        /// decimal point is allowed.
        /// </summary>
        private void Voltage_limit_over_KeyDown(object sender, KeyEventArgs e)
        {
            if (!((e.Key == Key.D0) || (e.Key == Key.NumPad0) ||
               (e.Key == Key.D1) || (e.Key == Key.NumPad1) ||
               (e.Key == Key.D2) || (e.Key == Key.NumPad2) ||
               (e.Key == Key.D3) || (e.Key == Key.NumPad3) ||
               (e.Key == Key.D4) || (e.Key == Key.NumPad4) ||
               (e.Key == Key.D5) || (e.Key == Key.NumPad5) ||
               (e.Key == Key.D6) || (e.Key == Key.NumPad6) ||
               (e.Key == Key.D7) || (e.Key == Key.NumPad7) ||
               (e.Key == Key.D8) || (e.Key == Key.NumPad8) ||
               (e.Key == Key.D9) || (e.Key == Key.NumPad9)))
            {
                // A handled KeyDown stops the key from reaching the text. Shifted digit keys
                // report the same Key value, which is one reason the Enter handler parses the text
                // again.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same sequence as the under-voltage handler, mirrored: the entry must lie above the
        /// cached under-limit. On success it is written to register 64 or 71, depending on device
        /// type, and read back into Voltage_alarm_over_read.
        /// </summary>
        private void Voltage_limit_over_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Detect when the ENTER key is pressed
            if (e.Key == Key.Enter)
            {
                // The first branch checks for an empty entry, text that is not a whole number of 0
                // or more, and the 660 ceiling. The next branch separately checks the ordering
                // against the cached under-limit. Both refill the box from the device.
                if (Voltage_limit_over.Text.Length == 0 || !ushort.TryParse(Voltage_limit_over.Text, out _) || double.Parse(Voltage_limit_over.Text) > 660)
                {
                    // This message also reads Voltage_alarm_under_read[0], so that cache must hold
                    // a value even when the entry failed only on format or range.
                    MessageBox.Show("Incorrect Over Voltage Alarm value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: 0 - 660V" + Environment.NewLine + Environment.NewLine +
                        "Note: The Over Voltage Limit alarm must be greater" + Environment.NewLine +
                        "          than the Under Voltage Limit alarm (" + Voltage_alarm_under_read[0].ToString("0") + "V)",
                        "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The over-voltage register is reread into the cache and the box, so the box
                    // shows the limit the device actually has instead of the rejected text.
                    Restore_rejected_entry(() =>
                    {
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 64, 1);
                            Voltage_limit_over.Text = Voltage_alarm_over_read[0].ToString("0");
                        }
                        else
                        {
                            Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 71, 1);
                            Voltage_limit_over.Text = Voltage_alarm_over_read[0].ToString("0");
                        }
                    });
                }
                else if (double.Parse(Voltage_limit_over.Text) <= Voltage_alarm_under_read[0])
                {
                    // Equal values count as wrong here. With a cached under-limit of 200, an entry
                    // of 200 is rejected and 201 is accepted.
                    MessageBox.Show("Incorrect Over Voltage Alarm value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: 0 - 660V" + Environment.NewLine + Environment.NewLine +
                        "Note: The Over Voltage Limit alarm must be greater" + Environment.NewLine +
                        "          than the Under Voltage Limit alarm (" + Voltage_alarm_under_read[0].ToString("0") + "V)",
                        "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Same restore as the first rejection branch, reading the same register chosen
                    // by device type.
                    Restore_rejected_entry(() =>
                    {
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 64, 1);
                            Voltage_limit_over.Text = Voltage_alarm_over_read[0].ToString("0");
                        }
                        else
                        {
                            Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 71, 1);
                            Voltage_limit_over.Text = Voltage_alarm_over_read[0].ToString("0");
                        }
                    });
                }
                else
                {
                    Voltage_limit_over.Text = string.Format("{0:#,##0}", Voltage_limit_over.Text);
                    // set the display string in the OVER Voltage limit edit box

                    try
                    {
                        // The two listed device types keep the over-voltage limit at register 64,
                        // other types at 71. This must match the addresses used in both restore
                        // lambdas above.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 64, Convert.ToUInt16(Voltage_limit_over.Text));
                            // Refreshing Voltage_alarm_over_read here keeps the under-voltage
                            // handler's "must be smaller" check working against the new value.
                            Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 64, 1);
                            Voltage_limit_over.Text = (Voltage_alarm_over_read[0]).ToString("0");
                        }
                        else
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 71, Convert.ToUInt16(Voltage_limit_over.Text));
                            Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 71, 1);
                            Voltage_limit_over.Text = (Voltage_alarm_over_read[0]).ToString("0");
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        // Same teardown as the under-voltage handler; only the message names the
                        // over-voltage alarm.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // Clearing the local flag as well as MainWindow's keeps both windows
                        // agreeing that no device is connected.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Voltage Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the box on focus; the device value is kept in Frequency_alarm_under_read until a
        /// new write succeeds.
        /// </summary>
        private void Frequency_limit_under_GotFocus(object sender, RoutedEventArgs e)
        {
            Frequency_limit_under.Clear();
        }

        /// <summary>
        /// Digits pass, plus the numpad Decimal key and the main-keyboard period, because
        /// frequencies carry two decimals.
        /// </summary>
        private void Frequency_limit_under_KeyDown(object sender, KeyEventArgs e)
        {
            if (!((e.Key == Key.Decimal) || (e.Key == Key.OemPeriod) ||
                (e.Key == Key.D0) || (e.Key == Key.NumPad0) ||
               (e.Key == Key.D1) || (e.Key == Key.NumPad1) ||
               (e.Key == Key.D2) || (e.Key == Key.NumPad2) ||
               (e.Key == Key.D3) || (e.Key == Key.NumPad3) ||
               (e.Key == Key.D4) || (e.Key == Key.NumPad4) ||
               (e.Key == Key.D5) || (e.Key == Key.NumPad5) ||
               (e.Key == Key.D6) || (e.Key == Key.NumPad6) ||
               (e.Key == Key.D7) || (e.Key == Key.NumPad7) ||
               (e.Key == Key.D8) || (e.Key == Key.NumPad8) ||
               (e.Key == Key.D9) || (e.Key == Key.NumPad9)))
            {
                // Any key outside that set is swallowed before it becomes text.
                e.Handled = true;
            }
            else
            {
                // Only one point is allowed. With "49.5" already in the box, a further period is
                // dropped, so "49.5." cannot be typed.
                if (((e.Key == Key.Decimal) || (e.Key == Key.OemPeriod)) && Frequency_limit_under.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Frequencies live on the device in hundredths of a hertz. The entry is scaled by 100
        /// before the write, and read-back values are divided by 100.0 for display. On success,
        /// register 69 or 80 ends up holding the new under-limit.
        /// </summary>
        private void Frequency_limit_under_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Detect when the ENTER key is pressed
            if (e.Key == Key.Enter)
            {
                // The accepted range is 44 to 66 inclusive, and the entry must also be strictly
                // below the cached over-limit. With 5200 cached, the over-limit is 52.00, so 52 is
                // rejected and 51.99 is accepted.
                if (Frequency_limit_under.Text.Length == 0 || !double.TryParse(Frequency_limit_under.Text, out _) || double.Parse(Frequency_limit_under.Text) > 66 || double.Parse(Frequency_limit_under.Text) >= Frequency_alarm_over_read[0] / 100.0 || double.Parse(Frequency_limit_under.Text) < 44)
                {
                    // The cached over-limit is shown with two decimals; a raw 5200 appears as
                    // "(52.00Hz)".
                    MessageBox.Show("Incorrect Under Frequency Alarm value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: 44 - 66Hz" + Environment.NewLine + Environment.NewLine +
                        "Note: The Under Frequency Limit alarm must be smaller" + Environment.NewLine +
                        "          than the Over Frequency Limit alarm (" + (Frequency_alarm_over_read[0]/100.0).ToString("0.00") + "Hz)",
                        "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Rereads the under-frequency register and shows it with two decimals, so the
                    // rejected text is replaced by the device's current limit.
                    Restore_rejected_entry(() =>
                    {
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            Frequency_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 69, 1);
                            // Dividing by 100.0 rather than 100 keeps the fraction: 4950 becomes
                            // 49.50, where integer division would give 49.
                            Frequency_limit_under.Text = (Frequency_alarm_under_read[0] / 100.0).ToString("0.00");
                        }
                        else
                        {
                            Frequency_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 80, 1);
                            Frequency_limit_under.Text = (Frequency_alarm_under_read[0] / 100.0).ToString("0.00");
                        }
                    });
                }
                else
                {
                    Frequency_limit_under.Text = string.Format("{0:#,##0.00}", double.Parse(Frequency_limit_under.Text));
                    // set the display string in the UNDER Frequency limit edit box

                    try
                    {
                        // The two listed device types use register 69 for this limit, others 80.
                        // The value is scaled by 100 and converted with Convert.ToUInt16, which
                        // rounds to the nearest whole number rather than cutting. So 49.50 is
                        // written as 4950, and a product that lands a hair below a whole number
                        // still gives the intended integer.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 69, Convert.ToUInt16(Convert.ToDouble(Frequency_limit_under.Text) * 100));
                            // The read-back refreshes Frequency_alarm_under_read, which the
                            // over-frequency handler uses as its lower bound.
                            Frequency_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 69, 1);
                            Frequency_limit_under.Text = (Frequency_alarm_under_read[0] / 100.0).ToString("0.00");
                        }
                        else
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 80, Convert.ToUInt16(Convert.ToDouble(Frequency_limit_under.Text) * 100));
                            Frequency_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 80, 1);
                            Frequency_limit_under.Text = (Frequency_alarm_under_read[0] / 100.0).ToString("0.00");
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        // Same teardown path as the voltage handlers; only the message names the
                        // under-frequency alarm.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // After the MainWindow state is reset, this window clears its own flag,
                        // stops its timer and closes.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Under Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Empties the box on focus; the previous limit remains in Frequency_alarm_over_read.
        /// </summary>
        private void Frequency_limit_over_GotFocus(object sender, RoutedEventArgs e)
        {
            Frequency_limit_over.Clear();
        }

        /// <summary>
        /// Same filter as the under-frequency box: digits and a single decimal point.
        /// </summary>
        private void Frequency_limit_over_KeyDown(object sender, KeyEventArgs e)
        {
            if (!((e.Key == Key.Decimal) || (e.Key == Key.OemPeriod) ||
                (e.Key == Key.D0) || (e.Key == Key.NumPad0) ||
               (e.Key == Key.D1) || (e.Key == Key.NumPad1) ||
               (e.Key == Key.D2) || (e.Key == Key.NumPad2) ||
               (e.Key == Key.D3) || (e.Key == Key.NumPad3) ||
               (e.Key == Key.D4) || (e.Key == Key.NumPad4) ||
               (e.Key == Key.D5) || (e.Key == Key.NumPad5) ||
               (e.Key == Key.D6) || (e.Key == Key.NumPad6) ||
               (e.Key == Key.D7) || (e.Key == Key.NumPad7) ||
               (e.Key == Key.D8) || (e.Key == Key.NumPad8) ||
               (e.Key == Key.D9) || (e.Key == Key.NumPad9)))
            {
                // Keys outside the allowed set are marked handled and produce no text.
                e.Handled = true;
            }
            else
            {
                // A second point is blocked by checking the box's current text for ".".
                if (((e.Key == Key.Decimal) || (e.Key == Key.OemPeriod)) && Frequency_limit_over.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mirror of the under-frequency handler. On success it writes the scaled value to register
        /// 68 or 79, depending on device type, and reads it back into Frequency_alarm_over_read.
        /// </summary>
        private void Frequency_limit_over_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Detect when the ENTER key is pressed
            if (e.Key == Key.Enter)
            {
                // The upper bound is 66, and there is no separate floor: the lower bound comes
                // only from the cached under-limit, and equality is rejected. With 4800 cached, 48
                // is refused and 48.01 is accepted.
                if (Frequency_limit_over.Text.Length == 0 || !double.TryParse(Frequency_limit_over.Text, out _) || double.Parse(Frequency_limit_over.Text) > 66 || double.Parse(Frequency_limit_over.Text) <= Frequency_alarm_under_read[0] / 100.0)
                {
                    // The note divides the cached under-limit by 100.0, so a raw 4800 is quoted as
                    // "(48.00Hz)".
                    MessageBox.Show("Incorrect Over Frequency Alarm value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: 0 - 66Hz" + Environment.NewLine + Environment.NewLine +
                        "Note: The Over Frequency Limit alarm must be greater" + Environment.NewLine +
                        "          than the Under Frequency Limit alarm (" + (Frequency_alarm_under_read[0]/100.0).ToString("0.00") + "Hz)",
                        "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // Rereads the over-frequency register so the box and cache show the device's
                    // current limit after a rejected entry.
                    Restore_rejected_entry(() =>
                    {
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            // The two listed device types use register 68 here, others 79. These
                            // match the addresses in the write below.
                            Frequency_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 68, 1);
                            Frequency_limit_over.Text = (Frequency_alarm_over_read[0] / 100.0).ToString("0.00");
                        }
                        else
                        {
                            Frequency_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 79, 1);
                            Frequency_limit_over.Text = (Frequency_alarm_over_read[0] / 100.0).ToString("0.00");
                        }
                    });
                }
                else
                {
                    // Formats the accepted entry to two decimals before it is converted and scaled
                    // for the write.
                    Frequency_limit_over.Text = string.Format("{0:#,##0.00}", double.Parse(Frequency_limit_over.Text));
                    // set the display string in the Over Frequency limit edit box

                    try
                    {
                        // The value written is the entry times 100, rounded to a whole number; for
                        // example, 51.25 is written as 5125.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 68, Convert.ToUInt16(Convert.ToDouble(Frequency_limit_over.Text) * 100));
                            // Refreshing this cache is what the under-frequency check compares
                            // against on its next Enter.
                            Frequency_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 68, 1);
                            Frequency_limit_over.Text = (Frequency_alarm_over_read[0] / 100.0).ToString("0.00");
                        }
                        else
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 79, Convert.ToUInt16(Convert.ToDouble(Frequency_limit_over.Text) * 100));
                            Frequency_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 79, 1);
                            Frequency_limit_over.Text = (Frequency_alarm_over_read[0] / 100.0).ToString("0.00");
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        // Same teardown as the other limit handlers; only the message names the
                        // over-frequency alarm.
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // Both the MainWindow flag and this window's flag are cleared before the
                        // timer stops and the window closes.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException ex)
                    {
                        Console.WriteLine("SlaveException: {0}", ex);
                        MessageBox.Show("Cannot write Over Frequency Alarm data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the pre-warning box each time it gains focus.
        /// </summary>
        private void Over_temp_pre_warn_GotFocus(object sender, RoutedEventArgs e)
        {
            Over_temp_pre_warn.Clear();
        }

        /// <summary>
        /// Lets only digit keys through, so no decimal point or sign can be typed into this box.
        /// </summary>
        private void Over_temp_pre_warn_KeyDown(object sender, KeyEventArgs e)
        {
            if (!((e.Key == Key.D0) || (e.Key == Key.NumPad0) ||
               (e.Key == Key.D1) || (e.Key == Key.NumPad1) ||
               (e.Key == Key.D2) || (e.Key == Key.NumPad2) ||
               (e.Key == Key.D3) || (e.Key == Key.NumPad3) ||
               (e.Key == Key.D4) || (e.Key == Key.NumPad4) ||
               (e.Key == Key.D5) || (e.Key == Key.NumPad5) ||
               (e.Key == Key.D6) || (e.Key == Key.NumPad6) ||
               (e.Key == Key.D7) || (e.Key == Key.NumPad7) ||
               (e.Key == Key.D8) || (e.Key == Key.NumPad8) ||
               (e.Key == Key.D9) || (e.Key == Key.NumPad9)))
            {
                // Every non-digit key is marked handled and does not reach the text.
                e.Handled = true;
            }
        }
    }
}
