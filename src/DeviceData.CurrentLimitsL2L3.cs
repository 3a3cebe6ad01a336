/*
 * Lets a user type L2 and L3 under- and over-current alarm limits, plus an under-voltage limit,
 * and sends each accepted current limit to one device over Modbus. Pressing Enter runs the check:
 * the value must fit the device's rated current and stay on the correct side of the opposite
 * limit. An accepted value is written to a holding register in hundredths of an amp and then read
 * back for display. The Current_alarm_*_read arrays are shared state: each under handler checks
 * against the last over value read, and each over handler checks against the last under value. A
 * write or restore read refreshes its own array. A bus error during the write or read-back marks
 * the connection lost in both windows, stops the window timer and closes this window.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;

namespace DalbeVio
{
    public partial class DeviceData : Window
    {
		/// <summary>
		/// Handles Enter in the L2 under-current box, which maps to holding register 76; every
		/// other key passes through untouched. As a PreviewKeyDown handler it sees Enter before the
		/// text box does. The upper bound comes from the main window's per-device rated current,
		/// indexed by device_ID - 1, so device 1 uses element 0.
		/// </summary>
		private void Current_limit_L2_under_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Rejects empty text, text that is not a number, values above the device's rated
                // current, and values at or above the L2 over-current limit last read from the
                // device. The register holds hundredths of an amp, so a raw 1250 compares as
                // 12.50 A.
                if ((Current_limit_L2_under.Text.Length == 0) || !double.TryParse(Current_limit_L2_under.Text, out _) || (double.Parse(Current_limit_L2_under.Text) > ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1]) || (double.Parse(Current_limit_L2_under.Text) >= ((double)Current_alarm_L2_over_read[0] / 100)) || (double.Parse(Current_limit_L2_under.Text) < 0))
                {
                    // text is exceeding limits
                    MessageBox.Show("Incorrect Under Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Under Current Limit alarm must be smaller" + Environment.NewLine + "          than the Over Current Limit alarm (" + ((double)Current_alarm_L2_over_read[0] / 100).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    //return value from end-device
                    Restore_rejected_entry(() =>
                    {
                        // This read also refreshes the cached L2 under value that the L2 over
                        // handler compares its input against. The message box above is modal, so
                        // this runs only after the user dismisses the warning.
                        Current_alarm_L2_under_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 76, 1);

                        // Puts the device's stored value back in the box so a rejected entry never
                        // stays shown. A bus failure here closes the window like the write below.
                        Current_limit_L2_under.Text = ((double)Current_alarm_L2_under_read[0] / 100).ToString("0.00");
                    });

                    // Returning here skips the write, so a rejected entry never reaches the
                    // device.
                    return;
                }
                else
                {
                    // text is correct
                    Current_limit_L2_under.Text = string.Format("{0:#,##0.00}", double.Parse(Current_limit_L2_under.Text));
                    
                    try
                    {
                        // save alarm under current to end-device
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 76, Convert.ToUInt16(Convert.ToDouble(Current_limit_L2_under.Text) * 100));

						// Verify under current limit
						Current_alarm_L2_under_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 76, 1);
						// The box is filled from the register rather than the typed text, so it
						// always ends showing what the device actually holds. The refreshed array
						// becomes the new lower bound for the L2 over handler.
						Current_limit_L2_under.Text = ((double)Current_alarm_L2_under_read[0] / 100).ToString("0.00");
					}
					catch (System.IO.IOException io_ex)
					{
						// The four catch blocks do the same teardown: log to the console, warn,
						// clear the connection flag on the main window and on this window, call
						// Change_connection_options(true), stop the window timer and close.
						// Exception types not listed here are not caught by this handler.
						Console.WriteLine("SlaveException: {0}", io_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						// Both flags are cleared, so the main window and this window each record
						// that the device is no longer connected.
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						// Returning right after Close keeps any further code from running against
						// the closed window.
						return;
					}
					catch (SocketException socket_ex)
					{
						// Socket errors get the same teardown as the IOException case.
						Console.WriteLine("SlaveException: {0}", socket_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (NModbus.SlaveException slave_ex)
					{
						// A Modbus slave exception reply from the device is treated as a lost
						// connection too, with the same teardown.
						Console.WriteLine("SlaveException: {0}", slave_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (System.InvalidOperationException invalid_ex)
					{
						// InvalidOperationException gets the identical teardown.
						Console.WriteLine("SlaveException: {0}", invalid_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
				}
            }
        }

		/// <summary>
		/// Empties the box on every focus so the user starts from a blank value. Pressing Enter on
		/// the empty box fails the length check, and the restore read refills it from the device.
		/// </summary>
		private void Current_limit_L2_over_GotFocus(object sender, RoutedEventArgs e)
        {
            // clear current limit L2 value textbox
            Current_limit_L2_over.Clear();
        }
		/// <summary>
		/// Marks every key as handled except top-row digits, keypad digits and the two dot keys,
		/// which blocks the rest from reaching the text box. A dot is also blocked once the text
		/// already holds one, so 12.5 can be typed but a second dot cannot.
		/// </summary>
		private void Current_limit_L2_over_KeyDown(object sender, KeyEventArgs e)
        {
            if (
                // numbers
                (e.Key != Key.D0) && (e.Key != Key.NumPad0) 
                && (e.Key != Key.D1) && (e.Key != Key.NumPad1) 
                && (e.Key != Key.D2) && (e.Key != Key.NumPad2) 
                && (e.Key != Key.D3) && (e.Key != Key.NumPad3) 
                && (e.Key != Key.D4) && (e.Key != Key.NumPad4) 
                && (e.Key != Key.D5) && (e.Key != Key.NumPad5) 
                && (e.Key != Key.D6) && (e.Key != Key.NumPad6) 
                && (e.Key != Key.D7) && (e.Key != Key.NumPad7) 
                && (e.Key != Key.D8) && (e.Key != Key.NumPad8) 
                && (e.Key != Key.D9) && (e.Key != Key.NumPad9) 
                // dot
                && ((e.Key != Key.OemPeriod) && (e.Key != Key.Decimal))
            )
            {
                // Setting Handled stops this key from being processed further.
                e.Handled = true;
            }
            else
            {
                // Only one dot in textbox
                if (((e.Key == Key.OemPeriod) || (e.Key == Key.Decimal)) && (Current_limit_L2_over.Text.Contains(".")))
                {
                    // Blocks a second decimal point.
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Handles Enter in the L2 over-current box, which maps to holding register 75. Two
        /// branches reject input: the first for bad or above-rated text, the second for values not
        /// above the cached L2 under limit. Both show the same warning and restore the box from the
        /// device.
        /// </summary>
        private void Current_limit_L2_over_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Rejects empty text, non-numeric text and values above the rated current. With a
                // rated limit of 32, an entry of 32 passes this check and 32.01 fails it.
                if ((Current_limit_L2_over.Text.Length == 0) || !double.TryParse(Current_limit_L2_over.Text, out _) || (double.Parse(Current_limit_L2_over.Text) > ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1]))
                {
                    // text is exceeding limits
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((double)Current_alarm_L2_under_read[0] / 100).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // return value from end-device
                    Restore_rejected_entry(() =>
                    {
                        // Re-reads register 75 so the box and the cached over value, which the L2
                        // under handler uses as its ceiling, match the device again.
                        Current_alarm_L2_over_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 75, 1);

                        Current_limit_L2_over.Text = ((double)Current_alarm_L2_over_read[0] / 100).ToString("0.00");
                    });

                    return;
                }
                else if (double.Parse(Current_limit_L2_over.Text) <= ((double)Current_alarm_L2_under_read[0] / 100))
                {
                    // text is exceeding limits
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((double)Current_alarm_L2_under_read[0] / 100).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // return value from end-device
                    Restore_rejected_entry(() =>
                    {
                        // This branch covers a value at or below the last L2 under value read.
                        // With the under register holding 500 (5.00 A), typing 5 lands here and
                        // 5.01 goes on to the write.
                        Current_alarm_L2_over_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 75, 1);
                    
                        Current_limit_L2_over.Text = ((double)Current_alarm_L2_over_read[0] / 100).ToString("0.00");
                    });

                    return;
                }
                else
                {
                    // text is correct
                    Current_limit_L2_over.Text = string.Format("{0:#,##0.00}", double.Parse(Current_limit_L2_over.Text));
                    
                    // Writes register 75 in hundredths, so 20.5 becomes 2050. The read-back that
                    // follows refreshes the cache that the L2 under handler treats as its upper
                    // limit.
                    try
                    {
                        // save alarm over current to end-device
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 75, Convert.ToUInt16(Convert.ToDouble(Current_limit_L2_over.Text) * 100));

						// Verify over current limit
						Current_alarm_L2_over_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 75, 1);
						// The box shows the stored register value, not the typed text.
						Current_limit_L2_over.Text = ((double)Current_alarm_L2_over_read[0] / 100).ToString("0.00");

					}
					catch (System.IO.IOException io_ex)
					{
						// Same teardown as the other catch blocks in these handlers: both
						// connection flags are cleared, the timer stops and the window closes.
						Console.WriteLine("SlaveException: {0}", io_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (SocketException socket_ex)
					{
						// Socket failure is treated the same as an I/O failure.
						Console.WriteLine("SlaveException: {0}", socket_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (NModbus.SlaveException slave_ex)
					{
						// A device exception reply is handled as a lost connection.
						Console.WriteLine("SlaveException: {0}", slave_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (System.InvalidOperationException invalid_ex)
					{
						// InvalidOperationException ends the session the same way.
						Console.WriteLine("SlaveException: {0}", invalid_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
				}
            }
        }
		/// <summary>
		/// Clears the L3 under box on focus; pressing Enter while it is empty restores the device
		/// value.
		/// </summary>
		private void Current_limit_L3_under_GotFocus(object sender, RoutedEventArgs e)
        {
            // clear current limit L3 value textbox
            Current_limit_L3_under.Clear();
        }
		/// <summary>
		/// Uses the same keystroke filter as the other current boxes: digits, plus one dot at most.
		/// </summary>
		private void Current_limit_L3_under_KeyDown(object sender, KeyEventArgs e)
        {
            if (
                // numbers
                (e.Key != Key.D0) && (e.Key != Key.NumPad0)
                && (e.Key != Key.D1) && (e.Key != Key.NumPad1)
                && (e.Key != Key.D2) && (e.Key != Key.NumPad2)
                && (e.Key != Key.D3) && (e.Key != Key.NumPad3)
                && (e.Key != Key.D4) && (e.Key != Key.NumPad4)
                && (e.Key != Key.D5) && (e.Key != Key.NumPad5)
                && (e.Key != Key.D6) && (e.Key != Key.NumPad6)
                && (e.Key != Key.D7) && (e.Key != Key.NumPad7)
                && (e.Key != Key.D8) && (e.Key != Key.NumPad8)
                && (e.Key != Key.D9) && (e.Key != Key.NumPad9)
                // dot
                && ((e.Key != Key.OemPeriod) && (e.Key != Key.Decimal))
            )
            {
                e.Handled = true;
            }
            else
            {
                // Only one dot in textbox
                if (((e.Key == Key.OemPeriod) || (e.Key == Key.Decimal)) && (Current_limit_L3_under.Text.Contains(".")))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Handles Enter in the L3 under-current box, which maps to holding register 78. It follows
        /// the L2 under rules but compares against Current_alarm_L3_over_read. If register 77 last
        /// read 2000 (20.00 A), an entry of 20 is rejected and 19.99 is written as 1999.
        /// </summary>
        private void Current_limit_L3_under_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // A value equal to the over limit is rejected, so the under limit stays strictly
                // below it.
                if ((Current_limit_L3_under.Text.Length == 0) || !double.TryParse(Current_limit_L3_under.Text, out _) || (double.Parse(Current_limit_L3_under.Text) > ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1]) || (double.Parse(Current_limit_L3_under.Text) >= ((double)Current_alarm_L3_over_read[0] / 100)) || (double.Parse(Current_limit_L3_under.Text) < 0))
                {
                    // text is exceeding limits
                    MessageBox.Show("Incorrect Under Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Under Current Limit alarm must be smaller" + Environment.NewLine + "          than the Over Current Limit alarm (" + ((double)Current_alarm_L3_over_read[0] / 100).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // return value from end-device
                    Restore_rejected_entry(() =>
                    {
                        // Refreshes the cached L3 under value that the L3 over handler uses as its
                        // lower bound.
                        Current_alarm_L3_under_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 78, 1);

                        Current_limit_L3_under.Text = ((double)Current_alarm_L3_under_read[0] / 100).ToString("0.00");
                    });

                    // The write below is skipped for rejected input.
                    return;
                }
                else
                {
                    // text is correct
                    Current_limit_L3_under.Text = string.Format("{0:#,##0.00}", double.Parse(Current_limit_L3_under.Text));
                    
                    // The value is stored as hundredths of an amp in register 78, then read back
                    // so the box and the cache show what the device kept.
                    try
                    {
                        // save alarm under current to end-device
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 78, Convert.ToUInt16(Convert.ToDouble(Current_limit_L3_under.Text) * 100));

                        // Verify under current limit
                        Current_alarm_L3_under_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 78, 1);
                        Current_limit_L3_under.Text = ((double)Current_alarm_L3_under_read[0] / 100).ToString("0.00");
					}
					catch (System.IO.IOException io_ex)
					{
						// Any of the four caught bus errors clears both connection flags, stops
						// the timer and closes the window.
						Console.WriteLine("SlaveException: {0}", io_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (SocketException socket_ex)
					{
						Console.WriteLine("SlaveException: {0}", socket_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (NModbus.SlaveException slave_ex)
					{
						Console.WriteLine("SlaveException: {0}", slave_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (System.InvalidOperationException invalid_ex)
					{
						Console.WriteLine("SlaveException: {0}", invalid_ex);
						MessageBox.Show("Cannot write Under Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
				}
            }
        }

		/// <summary>
		/// Clears the L3 over box on focus; pressing Enter while it is empty restores the device
		/// value.
		/// </summary>
		private void Current_limit_L3_over_GotFocus(object sender, RoutedEventArgs e)
        {
            // clear current limit L3 value textbox
            Current_limit_L3_over.Clear();
        }
		/// <summary>
		/// Allows only digit keys and a single dot, the same filter as the other current boxes.
		/// </summary>
		private void Current_limit_L3_over_KeyDown(object sender, KeyEventArgs e)
        {
            if (
                // numbers
                (e.Key != Key.D0) && (e.Key != Key.NumPad0)
                && (e.Key != Key.D1) && (e.Key != Key.NumPad1)
                && (e.Key != Key.D2) && (e.Key != Key.NumPad2)
                && (e.Key != Key.D3) && (e.Key != Key.NumPad3)
                && (e.Key != Key.D4) && (e.Key != Key.NumPad4)
                && (e.Key != Key.D5) && (e.Key != Key.NumPad5)
                && (e.Key != Key.D6) && (e.Key != Key.NumPad6)
                && (e.Key != Key.D7) && (e.Key != Key.NumPad7)
                && (e.Key != Key.D8) && (e.Key != Key.NumPad8)
                && (e.Key != Key.D9) && (e.Key != Key.NumPad9)
                // dot
                && ((e.Key != Key.OemPeriod) && (e.Key != Key.Decimal))
            )
            {
                e.Handled = true;
            }
            else
            {
                // Only one dot in textbox
                if (((e.Key == Key.OemPeriod) || (e.Key == Key.Decimal)) && (Current_limit_L3_over.Text.Contains(".")))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Handles Enter in the L3 over-current box, which maps to holding register 77. It mirrors
        /// the L2 over handler: one rejection for bad or above-rated input and one for values at or
        /// below the cached L3 under limit.
        /// </summary>
        private void Current_limit_L3_over_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if ((Current_limit_L3_over.Text.Length == 0) || !double.TryParse(Current_limit_L3_over.Text, out _) || (double.Parse(Current_limit_L3_over.Text) > ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1]))
                {
                    // text is exceeding limits
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((double)Current_alarm_L3_under_read[0] / 100).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    // return value from end-device
                    Restore_rejected_entry(() =>
                    {
                        // Re-reads register 77, so the box and the cached L3 over value again
                        // match the device.
                        Current_alarm_L3_over_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 77, 1);

                        Current_limit_L3_over.Text = ((double)Current_alarm_L3_over_read[0] / 100).ToString("0.00");
                    });

                    return;
                }
                else if (double.Parse(Current_limit_L3_over.Text) <= ((double)Current_alarm_L3_under_read[0] / 100))
                {
                    // text is exceeding limits
                    MessageBox.Show("Incorrect Over Current Alarm value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 - " + ((MainWindow)System.Windows.Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A" + Environment.NewLine + Environment.NewLine + "Note: The Over Current Limit alarm must be greater" + Environment.NewLine + "          than the Under Current Limit alarm (" + ((double)Current_alarm_L3_under_read[0] / 100).ToString("0.00") + "A)", "Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    
                    // return value from end-device
                    Restore_rejected_entry(() =>
                    {
                        // Reached when the input is not above the last L3 under value read. With
                        // the under register at 300 (3.00 A), an entry of 3 lands here.
                        Current_alarm_L3_over_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 77, 1);

                        Current_limit_L3_over.Text = ((double)Current_alarm_L3_over_read[0] / 100).ToString("0.00");
                    });

                    return;
                }
                else
                {
                    // text is correct
                    Current_limit_L3_over.Text = string.Format("{0:#,##0.00}", double.Parse(Current_limit_L3_over.Text));
                    
                    // Writes register 77 in hundredths and reads it back. The read-back refreshes
                    // the ceiling that the L3 under handler checks against.
                    try
                    {
                        // save alarm over current to end-device
                        ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 77, Convert.ToUInt16(Convert.ToDouble(Current_limit_L3_over.Text) * 100));

                        // Verify over current limit
                        Current_alarm_L3_over_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 77, 1);
                        Current_limit_L3_over.Text = ((double)Current_alarm_L3_over_read[0] / 100).ToString("0.00");
					}
					catch (System.IO.IOException io_ex)
					{
						// Same bus-failure teardown as the other handlers: log, warn, clear both
						// flags, stop the timer, close.
						Console.WriteLine("SlaveException: {0}", io_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (SocketException socket_ex)
					{
						Console.WriteLine("SlaveException: {0}", socket_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (NModbus.SlaveException slave_ex)
					{
						Console.WriteLine("SlaveException: {0}", slave_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
					catch (System.InvalidOperationException invalid_ex)
					{
						Console.WriteLine("SlaveException: {0}", invalid_ex);
						MessageBox.Show("Cannot write Over Current Alarm data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

						((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
						((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
						Device_connected_flag = 0;
						StopDeviceWindowTimer();
						this.Close();
						return;
					}
				}
            }
        }

		/// <summary>
		/// Clears the voltage box on every focus.
		/// </summary>
		private void Voltage_limit_under_GotFocus(object sender, RoutedEventArgs e)
        {
            // clear voltage limit value textbox
            Voltage_limit_under.Clear();
        }
		/// <summary>
		/// Allows only digit keys, and unlike the current boxes no dot key, so only whole numbers
		/// can be typed here.
		/// </summary>
		private void Voltage_limit_under_KeyDown(object sender, KeyEventArgs e)
        {
            if (
                // numbers
                (e.Key != Key.D0) && (e.Key != Key.NumPad0)
                && (e.Key != Key.D1) && (e.Key != Key.NumPad1)
                && (e.Key != Key.D2) && (e.Key != Key.NumPad2)
                && (e.Key != Key.D3) && (e.Key != Key.NumPad3)
                && (e.Key != Key.D4) && (e.Key != Key.NumPad4)
                && (e.Key != Key.D5) && (e.Key != Key.NumPad5)
                && (e.Key != Key.D6) && (e.Key != Key.NumPad6)
                && (e.Key != Key.D7) && (e.Key != Key.NumPad7)
                && (e.Key != Key.D8) && (e.Key != Key.NumPad8)
                && (e.Key != Key.D9) && (e.Key != Key.NumPad9)
            )
            {
                // Every other key is marked handled and does not reach the text box.
                e.Handled = true;
            }
        }
    }
}
