/*
 * Lets the user edit four current-alarm thresholds in amps: under and over for L1, and under and
 * over for 1P. Each accepted value is sent to the connected device as a Modbus holding register in
 * hundredths of an amp. Each box follows the same sequence: GotFocus empties it, KeyDown filters
 * keys down to digits and one period, and PreviewKeyDown on Enter validates the entry, writes it,
 * reads it back and shows the stored value. The under and over handlers share cached register
 * reads in the *_read arrays, so each can check against the other's last known value. They also
 * share the main window's Modbus master and its per-device rated current. A communication failure
 * during a write marks the device disconnected in both windows, stops this window's timer and
 * closes it.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace DalbeVio
{
    public partial class DeviceData : Window
    {
        /// <summary>
        /// Handles Enter in the L1 under-current box. It validates the typed amps, writes them to
        /// holding register 74 on the device and shows the value read back. PreviewKeyDown runs
        /// before the KeyDown filters, so Enter reaches this handler even though the digit filter
        /// does not list it.
        /// </summary>
        private void Current_limit_L1_under_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter acts here. Other keys fall through unhandled, so this handler never stops
            // typing itself.
            if (e.Key == Key.Enter)
            {
                // Catch when the string is empty
                if (Current_limit_L1_under.Text.Length == 0 || !double.TryParse(Current_limit_L1_under.Text, out _) || (double.Parse(Current_limit_L1_under.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]) || (double.Parse(Current_limit_L1_under.Text) >= (Current_alarm_L1_over_read[0] / 100d)) || (double.Parse(Current_limit_L1_under.Text) < 0))
                {
                    // This branch is reached when the text is empty, not a number, above the
                    // device's rated current, not below the cached over threshold, or negative.
                    // The conditions short-circuit left to right, so the double.Parse calls run
                    // only after TryParse has succeeded. device_ID is one-based, so device 3 uses
                    // device_current_limit[2]. Example: with register 73 cached as 2000, the over
                    // threshold is 20.00 A, so 20 is rejected and 19.99 passes.
                    MessageBox.Show("Incorrect Under Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + (((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]).ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Under Current Limit alarm must be smaller" + Environment.NewLine + "          than the Over Current Limit alarm (" + ((Current_alarm_L1_over_read[0]) / 100d).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The rejected text is not kept. The lambda re-reads register 74, refreshes
                    // the cache and puts the device's current value back in the box. It is handed
                    // to Restore_rejected_entry rather than run inline.
                    Restore_rejected_entry(() =>
                    {
                        // Refreshing Current_alarm_L1_under_read here keeps the over-current
                        // handler's lower-bound check in step with the device.
                        Current_alarm_L1_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 74, 1);
                        Current_limit_L1_under.Text = ((Current_alarm_L1_under_read[0]) / 100d).ToString("0.00");
                    });
                }
                else
                {
                    Current_limit_L1_under.Text = String.Format("{0:#,##0.00}", double.Parse(Current_limit_L1_under.Text));

                    // The amps are sent multiplied by 100 as one unsigned 16-bit register.
                    // Convert.ToUInt16 rounds to the nearest integer rather than truncating. This
                    // matters for binary fractions: 0.29 * 100 is 28.999999999999996, and it is
                    // stored as 29, not 28.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 74, Convert.ToUInt16(Convert.ToDouble(Current_limit_L1_under.Text) * 100));

                        // Read back the new value
                        Current_alarm_L1_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 74, 1);
                        // The box shows the read-back register, not the typed text, so it reflects
                        // what the device holds: a read-back of 1230 shows as 12.30.
                        Current_limit_L1_under.Text = ((Current_alarm_L1_under_read[0]) / 100d).ToString("0.00");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Each of the four catch clauses ends the session in the same way. The log
                        // prefix reads "SlaveException" for every type, and the full exception
                        // object follows it.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        // MessageBox.Show is modal, so the flags are cleared and the window closed
                        // only after the user dismisses the warning.
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        // This window keeps its own Device_connected_flag, separate from the main
                        // window's, so both are reset to 0.
                        Device_connected_flag = 0;

                        // The timer is stopped before Close, so nothing it drives runs on this
                        // window after the connection has been marked down.
                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (System.Net.Sockets.SocketException socket_ex)
                    {
                        // SocketException does not derive from IOException, so it needs its own
                        // clause; the handling is identical.
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        // NModbus.SlaveException reports an error response from the device itself,
                        // yet it is treated the same as a broken link.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // An InvalidOperationException from the master or its transport also ends
                        // the session in the same way.
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The box is emptied on focus so the user types a fresh value rather than editing the
        /// formatted one. Only the Enter handler's write or restore path refills it.
        /// </summary>
        private void Current_limit_L1_over_GotFocus(object sender, RoutedEventArgs e)
        {
            Current_limit_L1_over.Clear();
        }

        /// <summary>
        /// Keystroke filter for the over-current box. It sets Handled for every key except the ten
        /// digits, from the top row or the numpad, and the two period keys.
        /// </summary>
        private void Current_limit_L1_over_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are matched by Key value, so both the top-row digit and its numpad twin are
            // listed for each of 0 to 9.
            if ((e.Key != Key.Decimal && e.Key != Key.OemPeriod) && e.Key != Key.NumPad0 && e.Key != Key.D0 && e.Key != Key.NumPad1 && e.Key != Key.D1 && e.Key != Key.NumPad2 && e.Key != Key.D2 && e.Key != Key.NumPad3 && e.Key != Key.D3 && e.Key != Key.NumPad4 && e.Key != Key.D4 && e.Key != Key.NumPad5 && e.Key != Key.D5 && e.Key != Key.NumPad6 && e.Key != Key.D6 && e.Key != Key.NumPad7 && e.Key != Key.D7 && e.Key != Key.NumPad8 && e.Key != Key.D8 && e.Key != Key.NumPad9 && e.Key != Key.D9)
                e.Handled = true;

            // A second period is refused once the text already holds one, so 12.5 can be typed but
            // 12.5.1 cannot. This keeps the text parseable by double.TryParse.
            if (((e.Key == Key.Decimal || e.Key == Key.OemPeriod)) && Current_limit_L1_over.Text.Contains("."))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Enter handler for the L1 over-current box. It writes holding register 73 and mirrors
        /// the under-current handler, except that the two range checks are split into separate
        /// branches.
        /// </summary>
        private void Current_limit_L1_over_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter acts here. To be accepted, the value must not exceed the rated current
            // and must be strictly greater than the cached under threshold from register 74.
            if (e.Key == Key.Enter)
            {
                // First rejection: the text is empty, unparsable or above the rated current.
                // TryParse runs before each Parse, so Parse never sees text it cannot read.
                if (Current_limit_L1_over.Text.Length == 0 || !double.TryParse(Current_limit_L1_over.Text, out _) || (double.Parse(Current_limit_L1_over.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]))
                {
                    // The note quotes the cached under value as the lower bound, so a cached
                    // register value of 500 shows as 5.00 A.
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + (((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID-1]).ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((Current_alarm_L1_under_read[0]) / 100d).ToString("0.00") + " A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The box is refilled from register 73, the device's current over threshold,
                    // and the cached array is refreshed with it.
                    Restore_rejected_entry(() =>
                    {
                        Current_alarm_L1_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 73, 1);
                        Current_limit_L1_over.Text = ((Current_alarm_L1_over_read[0]) / 100d).ToString("0.00");
                    });
                }
                else if(double.Parse(Current_limit_L1_over.Text) <= (Current_alarm_L1_under_read[0] / 100d))
                {
                    // Second rejection: the value does not exceed the cached under threshold.
                    // Example: with register 74 cached as 500, both 5 and 4.99 are refused, while
                    // 5.01 is written as 501.
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + (((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]).ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((Current_alarm_L1_under_read[0]) / 100d).ToString("0.00") + " A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    Restore_rejected_entry(() =>
                    {
                        Current_alarm_L1_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 73, 1);
                        Current_limit_L1_over.Text = ((Current_alarm_L1_over_read[0]) / 100d).ToString("0.00");
                    });
                }
                else
                {
                    // This is the same two-decimal normalisation as in the under handler, so the
                    // scaled register value matches the displayed text.
                    Current_limit_L1_over.Text = String.Format("{0:#,##0.00}", double.Parse(Current_limit_L1_over.Text));

                    // Register 73 is written and then read back. Current_alarm_L1_over_read, which
                    // the under handler validates against, then holds the value the device stored.
                    try
                    {   
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 73, Convert.ToUInt16(Convert.ToDouble(Current_limit_L1_over.Text) * 100));

                        // Read back the new value
                        Current_alarm_L1_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 73, 1);
                        Current_limit_L1_over.Text = ((Current_alarm_L1_over_read[0]) / 100d).ToString("0.00");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // On any of the four failures the session ends as in the under handler.
                        // The user is warned, both connection flags are cleared, the main window's
                        // options are updated, the timer is stopped and this window closes.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (System.Net.Sockets.SocketException socket_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The 1P under box is cleared on focus, like the L1 boxes, so a fresh value is typed from
        /// empty.
        /// </summary>
        private void Current_limit_1P_under_GotFocus(object sender, RoutedEventArgs e)
        {
            Current_limit_1P_under.Clear();
        }

        /// <summary>
        /// This is the same digit and period filter as the L1 boxes, applied to the 1P under box.
        /// </summary>
        private void Current_limit_1P_under_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key != Key.Decimal && e.Key != Key.OemPeriod) && e.Key != Key.NumPad0 && e.Key != Key.D0 && e.Key != Key.NumPad1 && e.Key != Key.D1 && e.Key != Key.NumPad2 && e.Key != Key.D2 && e.Key != Key.NumPad3 && e.Key != Key.D3 && e.Key != Key.NumPad4 && e.Key != Key.D4 && e.Key != Key.NumPad5 && e.Key != Key.D5 && e.Key != Key.NumPad6 && e.Key != Key.D6 && e.Key != Key.NumPad7 && e.Key != Key.D7 && e.Key != Key.NumPad8 && e.Key != Key.D8 && e.Key != Key.NumPad9 && e.Key != Key.D9)
                e.Handled = true;

            // A second period is refused, so the text holds at most one decimal point.
            if (((e.Key == Key.Decimal || e.Key == Key.OemPeriod)) && Current_limit_1P_under.Text.Contains("."))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter handler for the 1P under-current box, which uses holding register 67. Its range
        /// and ordering rules are the same as for L1, checked against the cached 1P over value from
        /// 66.
        /// </summary>
        private void Current_limit_1P_under_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter acts here. Rejected values are empty or unparsable text, values above the
            // rated current, negatives, and values not below the cached 1P over threshold from
            // register 66. Example: a cached 1500 lets 0 to 14.99 A pass but refuses 15.
            if (e.Key == Key.Enter)
            {
                // Catch when the string is empty
                if (Current_limit_1P_under.Text.Length == 0 || !double.TryParse(Current_limit_1P_under.Text, out _) || (double.Parse(Current_limit_1P_under.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]) || (double.Parse(Current_limit_1P_under.Text) >= (Current_alarm_1P_over_read[0] / 100d)) || (double.Parse(Current_limit_1P_under.Text) < 0))
                {
                    // The note quotes the cached 1P over value as the upper bound, divided by 100
                    // for display.
                    MessageBox.Show("Incorrect Under Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + (((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]).ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Under Current Limit alarm must be smaller" + Environment.NewLine + "          than the Over Current Limit alarm (" + ((Current_alarm_1P_over_read[0]) / 100d).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The box is restored from register 67, and Current_alarm_1P_under_read is
                    // refreshed from the same read.
                    Restore_rejected_entry(() =>
                    {
                        Current_alarm_1P_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 67, 1);
                        Current_limit_1P_under.Text = ((Current_alarm_1P_under_read[0]) / 100d).ToString("0.00");
                    });
                }
                else
                {
                    // Example: an entry of 7 becomes "7.00" and is then written as 700.
                    Current_limit_1P_under.Text = String.Format("{0:#,##0.00}", double.Parse(Current_limit_1P_under.Text));

                    // On success Current_alarm_1P_under_read holds the stored value, which the 1P
                    // over handler uses as its lower bound.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 67, Convert.ToUInt16(Convert.ToDouble(Current_limit_1P_under.Text) * 100));

                        // Read back the new value
                        Current_alarm_1P_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 67, 1);
                        Current_limit_1P_under.Text = ((Current_alarm_1P_under_read[0]) / 100d).ToString("0.00");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Failure handling matches the L1 handlers: the link is treated as lost
                        // and this window closes.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (System.Net.Sockets.SocketException socket_ex)
                    {
                        // SocketException does not derive from IOException, so it is caught on its
                        // own with the same handling.
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        // A device error response ends the session just as a transport failure
                        // does.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The 1P over box is emptied on focus, so the user starts from a blank entry.
        /// </summary>
        private void Current_limit_1P_over_GotFocus(object sender, RoutedEventArgs e)
        {
            Current_limit_1P_over.Clear();
        }

        /// <summary>
        /// This is the same key filter for the 1P over box: digits and one period only.
        /// </summary>
        private void Current_limit_1P_over_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key != Key.Decimal && e.Key != Key.OemPeriod) && e.Key != Key.NumPad0 && e.Key != Key.D0 && e.Key != Key.NumPad1 && e.Key != Key.D1 && e.Key != Key.NumPad2 && e.Key != Key.D2 && e.Key != Key.NumPad3 && e.Key != Key.D3 && e.Key != Key.NumPad4 && e.Key != Key.D4 && e.Key != Key.NumPad5 && e.Key != Key.D5 && e.Key != Key.NumPad6 && e.Key != Key.D6 && e.Key != Key.NumPad7 && e.Key != Key.D7 && e.Key != Key.NumPad8 && e.Key != Key.D8 && e.Key != Key.NumPad9 && e.Key != Key.D9)
                e.Handled = true;

            // A second period is refused if the text already contains one.
            if (((e.Key == Key.Decimal || e.Key == Key.OemPeriod)) && Current_limit_1P_over.Text.Contains("."))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enter handler for the 1P over-current box, which uses holding register 66. A value
        /// above the rated current and a value not above the cached 1P under value are rejected in
        /// separate branches, with the same message.
        /// </summary>
        private void Current_limit_1P_over_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter acts here. The new value must not exceed the rated current and must be
            // strictly above the cached 1P under threshold from register 67.
            if (e.Key == Key.Enter)
            {
                // First rejection: the text is empty, unparsable or above the rated current. The
                // TryParse check guards the Parse that follows it.
                if (Current_limit_1P_over.Text.Length == 0 || !double.TryParse(Current_limit_1P_over.Text, out _) || (double.Parse(Current_limit_1P_over.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]))
                {
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + (((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID-1]).ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((Current_alarm_1P_under_read[0]) / 100d).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // The box is refilled from register 66, and the 1P over cache is refreshed
                    // with it.
                    Restore_rejected_entry(() =>
                    {
                        Current_alarm_1P_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 66, 1);
                        Current_limit_1P_over.Text = ((Current_alarm_1P_over_read[0]) / 100d).ToString("0.00");
                    });
                }
                else if (double.Parse(Current_limit_1P_over.Text) <= (Current_alarm_1P_under_read[0] / 100d))
                {
                    // Second rejection: the value is at or below the cached 1P under value.
                    // Example: with a cached 300, 3 is refused and 3.01 is written as 301.
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + (((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1]).ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((Current_alarm_1P_under_read[0]) / 100d).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    Restore_rejected_entry(() =>
                    {
                        Current_alarm_1P_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 66, 1);
                        Current_limit_1P_over.Text = ((Current_alarm_1P_over_read[0]) / 100d).ToString("0.00");
                    });
                }
                else
                {
                    // The value is normalised to two decimals before being scaled by 100 for
                    // register 66.
                    Current_limit_1P_over.Text = String.Format("{0:#,##0.00}", double.Parse(Current_limit_1P_over.Text));

                    // Register 66 is written and read back. The refreshed
                    // Current_alarm_1P_over_read becomes the upper bound for the 1P under handler.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 66, Convert.ToUInt16(Convert.ToDouble(Current_limit_1P_over.Text) * 100));

                        // Read back the new value
                        Current_alarm_1P_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 66, 1);
                        Current_limit_1P_over.Text = ((Current_alarm_1P_over_read[0]) / 100d).ToString("0.00");
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // Any of the four failure types warns the user, marks the device
                        // disconnected in both windows, stops the timer and closes the window.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (System.Net.Sockets.SocketException socket_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (NModbus.SlaveException slave_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)App.Current.MainWindow).Device_connected_flag = 0;
                        // With this part, we can toggle the options from MainWindow based on the connection state for the end-devices
                        ((MainWindow)App.Current.MainWindow).Change_connection_options(true);

                        Device_connected_flag = 0;

                        StopDeviceWindowTimer();
                        Close();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The L2 under box is cleared on focus, in the same way as the L1 and 1P boxes.
        /// </summary>
        private void Current_limit_L2_under_GotFocus(object sender, RoutedEventArgs e)
        {
            Current_limit_L2_under.Clear();
        }

        /// <summary>
        /// Key filter for the L2 under box, identical to the others: only digits and period keys
        /// pass.
        /// </summary>
        private void Current_limit_L2_under_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key outside the twenty digit keys and the two period keys is marked handled.
            if ((e.Key != Key.Decimal && e.Key != Key.OemPeriod) && e.Key != Key.NumPad0 && e.Key != Key.D0 && e.Key != Key.NumPad1 && e.Key != Key.D1 && e.Key != Key.NumPad2 && e.Key != Key.D2 && e.Key != Key.NumPad3 && e.Key != Key.D3 && e.Key != Key.NumPad4 && e.Key != Key.D4 && e.Key != Key.NumPad5 && e.Key != Key.D5 && e.Key != Key.NumPad6 && e.Key != Key.D6 && e.Key != Key.NumPad7 && e.Key != Key.D7 && e.Key != Key.NumPad8 && e.Key != Key.D8 && e.Key != Key.NumPad9 && e.Key != Key.D9)
                e.Handled = true;

            // A period is refused once the text already contains one, which keeps a single decimal
            // point.
            if (((e.Key == Key.Decimal || e.Key == Key.OemPeriod)) && Current_limit_L2_under.Text.Contains("."))
            {
                e.Handled = true;
            }
        }
    }
}
