/*
 * Handles the TEACH current and voltage text boxes of the device window. The boxes are cleared on
 * focus, and their keystrokes are limited to digits (plus one decimal point for currents). On
 * Enter, the typed value is range-checked and written to one Modbus holding register of the device
 * at device_ID, using the main window's shared master. Currents are stored as hundredths of an
 * ampere and voltages as whole volts, and after each write the same register is read back so the
 * box shows what the device holds. A rejected entry shows a warning and hands a register read-back
 * to Restore_rejected_entry. An IOException, SocketException, SlaveException or
 * InvalidOperationException during a write or read-back marks this window and the main window as
 * disconnected, stops this window's timer and closes the window.
 */
using System.IO;
using System.Windows;
using System;
using System.Windows.Input;
using NModbus;
using System.Net.Sockets;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for DeviceData.xaml
    /// </summary>
    public partial class DeviceData : Window
    {
        // ##################### Events #####################

        private void TEACH_Current_L2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter does anything in this preview handler; every other key passes through
            // untouched to the box's own KeyDown handling.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // The device-type word for this device sits at index 2*(device_ID-1), so device 3
                // reads entry 4. The mask keeps only the high byte: for example 0x0312 becomes
                // 0x0300 and selects the 0.5 A floor. Because the masked value is always a
                // multiple of 0x100, it is either at most 0x200 or at least 0x300, so one of the
                // two branches always sets the floor.
                if ((((MainWindow)Application.Current.MainWindow).Device_types[2 * (device_ID - 1)] & 0xff00) <= 0x200)
                {
                    // Version 1.4.2 & older (RS485)
                    TEACH_current_lower_limit = 0.3;
                }
                else if ((((MainWindow)Application.Current.MainWindow).Device_types[2 * (device_ID - 1)] & 0xff00) >= 0x300)
                {
                    TEACH_current_lower_limit = 0.5;    // Version 3.0.0 & newer RS485
                }

                // An empty field, or text that is not a number, is treated like an over-limit
                // value, and this test comes first. That means double.Parse is only called on text
                // that parses. Because GotFocus clears the field, pressing Enter right after
                // focusing lands here.
                if (TEACH_Current_L2.Text.Length == 0 || !double.TryParse(TEACH_Current_L2.Text, out _) || double.Parse(TEACH_Current_L2.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1])
                {
                    // The message quotes the floor chosen above in default double format and the
                    // device's current limit rounded to whole amperes, so a 0.3 floor and a limit
                    // of 16.0 read "0.3 - 16A".
                    MessageBox.Show("Incorrect TEACH Current value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: " + TEACH_current_lower_limit + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // After a rejected entry, the field is restored from register 63 so it shows
                    // the value the device really holds. A bus error here closes the window like
                    // the write below.
                    Restore_rejected_entry(() =>
                    {
                        // Register 63 holds the L2 TEACH current in hundredths of an ampere. One
                        // register is requested and only the first element of the returned array
                        // is used.
                        TEACH_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                        // Dividing by 100.0 instead of 100 keeps the fraction. A raw 125 becomes
                        // 1.25 and shows as "1.25", where integer division would give 1 and show
                        // "1.00".
                        TEACH_Current_L2.Text = (TEACH_current_L2_value[0] / 100.0).ToString("0.00");
                    });
                }
                // TEACH parameter cannot be negative and < lowest accepted value for hardware
                else if (double.Parse(TEACH_Current_L2.Text) < TEACH_current_lower_limit && double.Parse(TEACH_Current_L2.Text) != 0)
                {
                    // This branch catches values below the lower limit other than 0, so a pasted
                    // negative value is rejected too. Zero passes through to the write branch,
                    // because the "!= 0" test fails for it.
                    MessageBox.Show("Incorrect TEACH Current value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: " + TEACH_current_lower_limit + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Same restore from register 63 as in the over-limit branch, so an entry such
                    // as 0.2 against a 0.3 A floor is replaced by the device's stored value.
                    Restore_rejected_entry(() =>
                    {
                        TEACH_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                        TEACH_Current_L2.Text = (TEACH_current_L2_value[0] / 100.0).ToString("0.00");
                    });
                }
                // Valid input
                else if (double.Parse(TEACH_Current_L2.Text) == 0 || double.Parse(TEACH_Current_L2.Text) <= ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1])
                {
                    // Save setting to end-device and re-read the register
                    TEACH_Current_L2.Text = String.Format("{0:#,##0.00}", double.Parse(TEACH_Current_L2.Text));
                    // The format above has already rounded the text to two decimals, so the figure
                    // written is that rounded value times 100. For example, typed 1.257 shows as
                    // "1.26" and is written as 126. Convert.ToUInt16 rounds the product to the
                    // nearest integer, which absorbs any small binary error in the multiplication.
                    // An entry of 0 is written as 0.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 63, Convert.ToUInt16(Convert.ToDouble(TEACH_Current_L2.Text) * 100));
                        // Reading register 63 back right after the write makes the box show the
                        // value the device actually holds, not the text that was typed.
                        TEACH_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                        TEACH_Current_L2.Text = (TEACH_current_L2_value[0] / 100.0).ToString("0.00");
                    }
                    catch (IOException io_ex)
                    {
                        // The four catch blocks run the same steps, differing only in the
                        // exception that is logged: log, warn, mark disconnected, stop the timer,
                        // close the window.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // Both the main window's Device_connected_flag and this window's own flag
                        // are cleared. Change_connection_options(true) has already been called on
                        // the main window before the timer is stopped and this window is closed.
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException socket_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException slave_ex)
                    {
                        // NModbus raises SlaveException when the device answers with a Modbus
                        // exception response instead of data. Here it is handled exactly like a
                        // broken link, so the window closes even though the bus itself answered.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // InvalidOperationException gets the same handling, so any of the four
                        // caught types ends this window's session in the same way.
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Clearing on focus leaves an empty box for a fresh entry.
        /// </summary>
        private void TEACH_Current_L3_GotFocus(object sender, RoutedEventArgs e)
        {
            // An empty box, as left here, fails the Length test when Enter is pressed and triggers
            // the restore read of register 65.
            TEACH_Current_L3.Clear();
        }
        private void TEACH_Current_L3_KeyDown(object sender, KeyEventArgs e)
        {
            // The allow-list is the ten digit keys on the main row, the ten on the numeric pad,
            // and the two period keys. Every other key, Backspace and minus included, is marked
            // handled.
            if (e.Key is not Key.NumPad0 and not Key.NumPad1 and not Key.NumPad2
                and not Key.NumPad3 and not Key.NumPad4 and not Key.NumPad5 and not Key.NumPad6
                and not Key.NumPad7 and not Key.NumPad8 and not Key.NumPad9 and not Key.D0 and not Key.D1
                and not Key.D2 and not Key.D3 and not Key.D4 and not Key.D5 and not Key.D6 and not Key.D7 and not Key.D8
                and not Key.D9 and not Key.Decimal and not Key.OemPeriod)
            {
                // Marking the event handled is the only action taken for a disallowed key; the box
                // text itself is not changed here.
                e.Handled = true;
            }

            else if (e.Key == System.Windows.Input.Key.Decimal || e.Key == System.Windows.Input.Key.OemPeriod)
            {
                // Only one decimal point can be typed: a period key is marked handled when the
                // text already holds a '.', so "1.2" cannot be extended to "1.2.".
                if (TEACH_Current_L3.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Enter is not in the KeyDown allow-list and would be marked handled there, but this
        /// preview handler runs first in the tunnelling order, so the commit still happens.
        /// </summary>
        private void TEACH_Current_L3_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // Same floor choice as for L2, taken from the high byte of the device-type word:
                // 0x0000 to 0x0200 gives 0.3 A, and 0x0300 and above gives 0.5 A.
                if ((((MainWindow)Application.Current.MainWindow).Device_types[2 * (device_ID - 1)] & 0xff00) <= 0x200)
                {
                    // Version 1.4.2 & older (RS485)
                    TEACH_current_lower_limit = 0.3;
                }
                else if ((((MainWindow)Application.Current.MainWindow).Device_types[2 * (device_ID - 1)] & 0xff00) >= 0x300)
                {
                    TEACH_current_lower_limit = 0.5;    // Version 3.0.0 & newer RS485
                }

                // Order matters here. The Length and TryParse tests come before either Parse call,
                // and || stops at the first true test, so Parse never sees empty or non-numeric
                // text. The upper bound is inclusive: on a 16 A limit, 16.00 is accepted and 16.01
                // is rejected here.
                if (TEACH_Current_L3.Text.Length == 0 || !double.TryParse(TEACH_Current_L3.Text, out _) || double.Parse(TEACH_Current_L3.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1])
                {
                    // As with L2, the warning is shown before the read-back, so the box changes
                    // only after the user closes the message.
                    MessageBox.Show("Incorrect TEACH Current value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: " + TEACH_current_lower_limit + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // A bus error in this restore read closes the window like the write below.
                    Restore_rejected_entry(() =>
                    {
                        // L3 uses register 65, with the same hundredths-of-an-ampere scaling as
                        // L2's register 63.
                        TEACH_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                        TEACH_Current_L3.Text = (TEACH_current_L3_value[0] / 100.0).ToString("0.00");
                    });
                }
                // TEACH parameter cannot be negative and < lowest accepted value for hardware
                else if (double.Parse(TEACH_Current_L3.Text) < TEACH_current_lower_limit && double.Parse(TEACH_Current_L3.Text) != 0)
                {
                    // Entries between 0 and the floor land here, for example 0.4 against a 0.5 A
                    // floor, and so do negative values. Zero skips this branch and goes on to be
                    // written.
                    MessageBox.Show("Incorrect TEACH Current value." + Environment.NewLine + Environment.NewLine +
    "Acceptable values: " + TEACH_current_lower_limit + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A",
    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Restore_rejected_entry(() =>
                    {
                        TEACH_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                        TEACH_Current_L3.Text = (TEACH_current_L3_value[0] / 100.0).ToString("0.00");
                    });
                }
                // Valid input
                else if (double.Parse(TEACH_Current_L3.Text) == 0 || double.Parse(TEACH_Current_L3.Text) <= ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1])
                {
                    // Save setting to end-device and re-read the register
                    TEACH_Current_L3.Text = String.Format("{0:#,##0.00}", double.Parse(TEACH_Current_L3.Text));
                    // The write and the read-back share one try block, so a failure in either one
                    // closes the window through the catch blocks below.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 65, Convert.ToUInt16(Convert.ToDouble(TEACH_Current_L3.Text) * 100));
                        // Register 65 is re-read so the box shows the value the device stored
                        // after the write.
                        TEACH_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                        TEACH_Current_L3.Text = (TEACH_current_L3_value[0] / 100.0).ToString("0.00");
                    }
                    catch (IOException io_ex)
                    {
                        // Same disconnect sequence as the L2 handler, with the same text and
                        // steps; only the register differs between the two handlers.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException socket_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException slave_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Same clear-on-focus as the phase boxes; pressing Enter straight after focusing restores
        /// register 61.
        /// </summary>
        private void TEACH_Current_1P_GotFocus(object sender, RoutedEventArgs e)
        {
            TEACH_Current_1P.Clear();
        }
        private void TEACH_Current_1P_KeyDown(object sender, KeyEventArgs e)
        {
            // Same filter as for L3: digits plus at most one period, because the 1P current is
            // also entered in amperes with decimals.
            if (e.Key is not Key.NumPad0 and not Key.NumPad1 and not Key.NumPad2
                and not Key.NumPad3 and not Key.NumPad4 and not Key.NumPad5 and not Key.NumPad6
                and not Key.NumPad7 and not Key.NumPad8 and not Key.NumPad9 and not Key.D0 and not Key.D1
                and not Key.D2 and not Key.D3 and not Key.D4 and not Key.D5 and not Key.D6 and not Key.D7 and not Key.D8
                and not Key.D9 and not Key.Decimal and not Key.OemPeriod)
            {
                e.Handled = true;
            }

            else if (e.Key == System.Windows.Input.Key.Decimal || e.Key == System.Windows.Input.Key.OemPeriod)
            {
                // A second '.' is refused here, which keeps the text to at most one decimal point
                // as typed from the keyboard.
                if (TEACH_Current_1P.Text.Contains("."))
                {
                    e.Handled = true;
                }
            }
        }
        private void TEACH_Current_1P_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // The floor is recomputed on every Enter from the main window's Device_types, so
                // it follows that table rather than a value captured when the window opened.
                if ((((MainWindow)Application.Current.MainWindow).Device_types[2 * (device_ID - 1)] & 0xff00) <= 0x200)
                {
                    // Version 1.4.2 & older (RS485)
                    TEACH_current_lower_limit = 0.3;
                }
                else if ((((MainWindow)Application.Current.MainWindow).Device_types[2 * (device_ID - 1)] & 0xff00) >= 0x300)
                {
                    TEACH_current_lower_limit = 0.5;    // Version 3.0.0 & newer RS485
                }

                // The 1P current is checked against the same device_current_limit entry as L2 and
                // L3, so all three share one upper bound per device.
                if (TEACH_Current_1P.Text.Length == 0 || !double.TryParse(TEACH_Current_1P.Text, out _) || double.Parse(TEACH_Current_1P.Text) > ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1])
                {
                    MessageBox.Show("Incorrect TEACH Current value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: " + TEACH_current_lower_limit + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Restore_rejected_entry(() =>
                    {
                        // Register 61 holds the 1P TEACH current, scaled by 100 like registers 63
                        // and 65.
                        TEACH_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                        TEACH_Current_1P.Text = (TEACH_current_1P_value[0] / 100.0).ToString("0.00");
                    });
                }
                // TEACH parameter cannot be negative and < lowest accepted value for hardware
                else if (double.Parse(TEACH_Current_1P.Text) < TEACH_current_lower_limit && double.Parse(TEACH_Current_1P.Text) != 0)
                {
                    // With a 0.3 A floor, 0.25 lands in this branch, while 0 and 0.3 do not.
                    MessageBox.Show("Incorrect TEACH Current value." + Environment.NewLine + Environment.NewLine +
    "Acceptable values: " + TEACH_current_lower_limit + " - " + ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1].ToString("0") + "A",
    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Restore_rejected_entry(() =>
                    {
                        TEACH_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                        TEACH_Current_1P.Text = (TEACH_current_1P_value[0] / 100.0).ToString("0.00");
                    });
                }
                // Valid input
                else if (double.Parse(TEACH_Current_1P.Text) == 0 || double.Parse(TEACH_Current_1P.Text) <= ((MainWindow)Application.Current.MainWindow).device_current_limit[device_ID - 1])
                {
                    // Save setting to end-device and re-read the register
                    TEACH_Current_1P.Text = String.Format("{0:#,##0.00}", double.Parse(TEACH_Current_1P.Text));
                    // Example: typed "2.5" is reformatted to "2.50" and written as 250 to register
                    // 61. The read-back of 250 then shows "2.50" again.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 61, Convert.ToUInt16(Convert.ToDouble(TEACH_Current_1P.Text) * 100));
                        TEACH_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                        TEACH_Current_1P.Text = (TEACH_current_1P_value[0] / 100.0).ToString("0.00");
                    }
                    catch (IOException io_ex)
                    {
                        // Any of the four caught exceptions closes the window, so after a failed
                        // 1P write the device window has to be reopened once the bus is
                        // reconnected.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException socket_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException slave_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write TEACH Current data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Clearing here means an Enter with no digits typed fails the Length test and restores
        /// register 60.
        /// </summary>
        private void TEACH_Voltage_L1_GotFocus(object sender, RoutedEventArgs e)
        {
            TEACH_Voltage_L1.Clear();
        }
        
        private void TEACH_Voltage_L1_KeyDown(object sender, KeyEventArgs e)
        {
            // No period keys are in this list, so the voltage is typed as whole volts. This
            // matches the UInt16.Parse used in the write, which does not accept a fraction.
            if (e.Key is not Key.NumPad0 and not Key.NumPad1 and not Key.NumPad2
                and not Key.NumPad3 and not Key.NumPad4 and not Key.NumPad5 and not Key.NumPad6
                and not Key.NumPad7 and not Key.NumPad8 and not Key.NumPad9 and not Key.D0 and not Key.D1
                and not Key.D2 and not Key.D3 and not Key.D4 and not Key.D5 and not Key.D6 and not Key.D7 and not Key.D8
                and not Key.D9)
            {
                // Every non-digit key, period included, is marked handled here.
                e.Handled = true;
            }
        }
        private void TEACH_Voltage_L1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Voltage does not use the current floor. Its range is fixed: exactly 0, or 42 up to
            // the lower of 660 and the Over Voltage Limit alarm value held in
            // Voltage_alarm_over_read[0].
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                // An empty field, text that is not a number, or a value above 660 or above the
                // Over Voltage Limit alarm is rejected first, so Parse only sees text that parses.
                if (TEACH_Voltage_L1.Text.Length == 0 || !double.TryParse(TEACH_Voltage_L1.Text, out _) || double.Parse(TEACH_Voltage_L1.Text) > 660 || double.Parse(TEACH_Voltage_L1.Text) > Voltage_alarm_over_read[0])
                {
                    // The note quotes the alarm value with no decimals, so an alarm of 480 shows
                    // as "(480V)" and tells the user the real upper bound.
                    MessageBox.Show("Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 and 42 - 660V" + Environment.NewLine + Environment.NewLine +
                        "Note: The TEACH Voltage must not be above the" + Environment.NewLine +
                        "          Over Voltage Limit alarm (" + Voltage_alarm_over_read[0].ToString("0") + "V)",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Restore_rejected_entry(() =>
                    {
                        // Register 60 holds the L1 TEACH voltage in whole volts, so it is shown
                        // without any scaling.
                        TEACH_voltage_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                        TEACH_Voltage_L1.Text = TEACH_voltage_L1_value[0].ToString("0");
                    });
                }

                else if (double.Parse(TEACH_Voltage_L1.Text) != 0 && double.Parse(TEACH_Voltage_L1.Text) < 42)
                {
                    // Catches every nonzero value below 42, negatives included, for example 24.
                    // Zero is let through and written, as with the currents.
                    MessageBox.Show("Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine + "Acceptable values: 0 and 42- 660V",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // Same restore from register 60 as in the branch above, after the shorter
                    // range-only message.
                    Restore_rejected_entry(() =>
                    {
                        TEACH_voltage_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                        TEACH_Voltage_L1.Text = TEACH_voltage_L1_value[0].ToString("0");
                    });
                }

                // Peak Voltage L1 must be lower than Voltage_alarm_over_read on the Protections tab
                else if (double.Parse(TEACH_Voltage_L1.Text) == 0 || double.Parse(TEACH_Voltage_L1.Text) <= Voltage_alarm_over_read[0])
                {
                    // Save setting to end-device and re-read the register
                    TEACH_Voltage_L1.Text = String.Format("{0:#,##0}", double.Parse(TEACH_Voltage_L1.Text));
                    // Values reaching here are at most 660, so the "#,##0" format adds no group
                    // separator and UInt16.Parse can read the text. A pasted fraction is rounded
                    // by that format: 230.6 becomes "231", and 231 is written.
                    try
                    {
                        ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 60, UInt16.Parse(TEACH_Voltage_L1.Text));
                        // Register 60 is read back so the box shows the voltage the device stored.
                        TEACH_voltage_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                        TEACH_Voltage_L1.Text = TEACH_voltage_L1_value[0].ToString("0");
                    }
                    catch (IOException io_ex)
                    {
                        // These messages mention Voltage, but the disconnect steps are the same as
                        // in the current handlers.
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SocketException socket_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (SlaveException slave_ex)
                    {
                        // An exception response from the device is treated like a broken bus here
                        // as well, and the window closes.
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                            "Please check that the BUS connection is still intact and reconnect.",
                            "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        this.Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        this.Close();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the 1P voltage box on focus, as the L1 voltage box does.
        /// </summary>
        private void TEACH_Voltage_1P_GotFocus(object sender, RoutedEventArgs e)
        {
            TEACH_Voltage_1P.Clear();
        }

        private void TEACH_Voltage_1P_KeyDown(object sender, KeyEventArgs e)
        {
            // Same whole-volt filter as TEACH_Voltage_L1: digits only, with no period keys
            // allowed.
            if (e.Key is not Key.NumPad0 and not Key.NumPad1 and not Key.NumPad2
                and not Key.NumPad3 and not Key.NumPad4 and not Key.NumPad5 and not Key.NumPad6
                and not Key.NumPad7 and not Key.NumPad8 and not Key.NumPad9 and not Key.D0 and not Key.D1
                and not Key.D2 and not Key.D3 and not Key.D4 and not Key.D5 and not Key.D6 and not Key.D7 and not Key.D8
                and not Key.D9)
            {
                // Marking the key handled is the only action taken; the text in the box is not
                // changed.
                e.Handled = true;
            }
        }
    }
}
