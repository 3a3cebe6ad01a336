/*
 * Handles keyboard entry in the device window for the TEACH voltage of phase 1, L2 and L3, the
 * TEACH load deviation, and the L1 under current limit box. Focusing a box empties it, and the
 * KeyDown handlers mark keys other than digits as handled. The PreviewKeyDown handlers act only on
 * Enter: they validate the text, write it with WriteSingleRegister through the main window's
 * NModbus master to slave device_ID, and read the same holding register back so the box shows what
 * the device stored. Rejected input brings up a warning and the box is refilled from the device
 * register. A communication exception during a write marks both windows disconnected, re-enables
 * the main window's connection options, stops this window's timer and closes the window. The
 * voltage checks share the upper bound Voltage_alarm_over_read[0], and device_type picks the
 * register used for load deviation.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;
using NModbus;

namespace DalbeVio;

public partial class DeviceData : Window
{
    /// <summary>
    /// Applies the phase 1 TEACH voltage when Enter is pressed. The value is accepted only if it is
    /// 0, or from 42 to 660 and not above Voltage_alarm_over_read[0]. A value above that alarm
    /// reading is rejected like one above 660.
    /// </summary>
    private void TEACH_Voltage_1P_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Keys other than Enter do nothing here. The if/else-if chain below is the body of this
        // test, so at most one branch runs per Enter. In the first test the length and TryParse
        // checks come before double.Parse, so Parse never sees empty or non-numeric text. For
        // example, 700 is refused by the 660 limit, and 250 is refused when the alarm reading is
        // 240.
        if (e.Key == Key.Enter)
            if (TEACH_Voltage_1P.Text.Length == 0 || !double.TryParse(TEACH_Voltage_1P.Text, out _) || double.Parse(TEACH_Voltage_1P.Text) > 660 || double.Parse(TEACH_Voltage_1P.Text) > Voltage_alarm_over_read[0])
            {
                // The alarm reading is shown with the "0" format, which rounds it to a whole
                // number, so 253.6 appears as 254V.
                MessageBox.Show(
                    "Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine +
                    "Acceptable values: 0 and 42 - 660V" + Environment.NewLine + Environment.NewLine +
                    "Note: The TEACH Voltage must not be above the" + Environment.NewLine +
                    "          Over Voltage Limit alarm (" + Voltage_alarm_over_read[0].ToString("0") + "V)",
                    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                // The lambda passed in reads one holding register at address 60 and shows it with
                // no decimals. The rejected text is replaced by the value the device holds, and
                // TEACH_voltage_1P_value is refreshed with it.
                Restore_rejected_entry(() =>
                {
                    TEACH_voltage_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        60, 1);
                    TEACH_Voltage_1P.Text = TEACH_voltage_1P_value[0].ToString("0");
                });
            }
            else if (double.Parse(TEACH_Voltage_1P.Text) != 0 && double.Parse(TEACH_Voltage_1P.Text) < 42)
            {
                MessageBox.Show(
                    "Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine +
                    "Acceptable values: 0 and 42 - 660V", "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Every value below 42 other than 0 lands here, a pasted negative one too. Zero
                // itself falls through to the next branch, where it is written as the value that
                // switches the function off.
                Restore_rejected_entry(() =>
                {
                    TEACH_voltage_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        60, 1);
                    TEACH_Voltage_1P.Text = TEACH_voltage_1P_value[0].ToString("0");
                });
            }
            else if (double.Parse(TEACH_Voltage_1P.Text) == 0 || double.Parse(TEACH_Voltage_1P.Text) <= Voltage_alarm_over_read[0])
            {
                // Text reaching this branch has passed the 660, alarm and lower-bound checks
                // above. The "#,##0" format rounds to a whole number, so 230.6 becomes 231 and
                // 42.0 becomes 42, and that form is what ushort.Parse below accepts. For values up
                // to 660 no group separator appears.
                TEACH_Voltage_1P.Text = $"{double.Parse(TEACH_Voltage_1P.Text):#,##0}";
                // The write and the read-back share one try, so a failure in either one lands in
                // the same catch blocks. Reading register 60 right after writing it makes the box
                // show what the device accepted rather than the typed text.
                try
                {
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 60,
                        ushort.Parse(TEACH_Voltage_1P.Text));
                    TEACH_voltage_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        60, 1);
                    // The read returns an array with the one requested register at index 0.
                    TEACH_Voltage_1P.Text = TEACH_voltage_1P_value[0].ToString("0");
                }
                catch (IOException io_ex)
                {
                    // Each of the four catch blocks runs the same steps. All of them log with the
                    // prefix "SlaveException:", so the exception text in the log tells which type
                    // actually occurred.
                    Console.WriteLine("SlaveException: {0}", io_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    // The main window is marked disconnected and its connection options are
                    // re-enabled first. Then this window's own flag is cleared and its timer
                    // stopped, and only after that is Close called.
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SocketException socket_ex)
                {
                    // SocketException derives from Win32Exception, not from IOException, so socket
                    // failures need this separate catch even though the handling is the same.
                    Console.WriteLine("SlaveException: {0}", socket_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SlaveException slave_ex)
                {
                    // NModbus throws SlaveException when the slave answers with a Modbus exception
                    // response, so a refused write closes the window just as a broken link does.
                    Console.WriteLine("SlaveException: {0}", slave_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (InvalidOperationException invalid_ex)
                {
                    // The InvalidOperationException catch ends the same way as the other three.
                    Console.WriteLine("SlaveException: {0}", invalid_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
            }
    }

    /// <summary>
    /// Emptying the box on focus means a new value is typed from scratch instead of edited.
    /// </summary>
    private void TEACH_Voltage_L2_GotFocus(object sender, RoutedEventArgs e)
    {
        TEACH_Voltage_L2.Clear();
    }

    /// <summary>
    /// Only the ten top-row digit keys and the ten numpad digit keys pass unmarked. Every other
    /// key, Backspace and the period included, is marked handled. Enter is still seen by the
    /// PreviewKeyDown handler, because that tunnelling event is raised before this bubbling
    /// KeyDown.
    /// </summary>
    private void TEACH_Voltage_L2_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.D0 or Key.NumPad0 or Key.D1 or Key.NumPad1
            or Key.D2 or Key.NumPad2 or Key.D3 or Key.NumPad3
            or Key.D4 or Key.NumPad4 or Key.D5 or Key.NumPad5
            or Key.D6 or Key.NumPad6 or Key.D7 or Key.NumPad7
            or Key.D8 or Key.NumPad8 or Key.D9 or Key.NumPad9)
        {
        }
        else
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Uses the same checks and flow as the phase 1 handler, but with holding register 62. L2 is
    /// capped by the same Voltage_alarm_over_read[0] reading as phase 1.
    /// </summary>
    private void TEACH_Voltage_L2_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
            if (TEACH_Voltage_L2.Text.Length == 0 || !double.TryParse(TEACH_Voltage_L2.Text, out _) || double.Parse(TEACH_Voltage_L2.Text) > 660 || double.Parse(TEACH_Voltage_L2.Text) > Voltage_alarm_over_read[0])
            {
                MessageBox.Show(
                    "Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine +
                    "Acceptable values: 0 and 42 - 660V" + Environment.NewLine + Environment.NewLine +
                    "Note: The TEACH Voltage must not be above the" + Environment.NewLine +
                    "          Over Voltage Limit alarm (" + Voltage_alarm_over_read[0].ToString("0") + "V)",
                    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                // Rejected L2 text is replaced by register 62 as read from the device, which also
                // refreshes TEACH_voltage_L2_value.
                Restore_rejected_entry(() =>
                {
                    TEACH_voltage_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        62, 1);
                    TEACH_Voltage_L2.Text = TEACH_voltage_L2_value[0].ToString("0");
                });
            }
            else if (double.Parse(TEACH_Voltage_L2.Text) != 0 && double.Parse(TEACH_Voltage_L2.Text) < 42)
            {
                // Any value below 42 other than 0 is refused here, the same rule as for phase 1.
                // Zero moves on to the write branch.
                MessageBox.Show(
                    "Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine +
                    "Acceptable values: 0 and 42 - 660V", "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                Restore_rejected_entry(() =>
                {
                    TEACH_voltage_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        62, 1);
                    TEACH_Voltage_L2.Text = TEACH_voltage_L2_value[0].ToString("0");
                });
            }
            else if (double.Parse(TEACH_Voltage_L2.Text) == 0 || double.Parse(TEACH_Voltage_L2.Text) <= Voltage_alarm_over_read[0])
            {
                // Rounded to a whole number before ushort.Parse, so 400.4 is written as 400.
                TEACH_Voltage_L2.Text = $"{double.Parse(TEACH_Voltage_L2.Text):#,##0}";
                // Register 62 is written and then read back, so the box shows the stored value,
                // not the typed one.
                try
                {
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 62,
                        ushort.Parse(TEACH_Voltage_L2.Text));
                    TEACH_voltage_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        62, 1);
                    TEACH_Voltage_L2.Text = TEACH_voltage_L2_value[0].ToString("0");
                }
                catch (IOException io_ex)
                {
                    // Each catch here treats the failure as a lost connection. Both windows are
                    // marked disconnected, the main window's connection options are re-enabled,
                    // and this window stops its timer and closes.
                    Console.WriteLine("SlaveException: {0}", io_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SocketException socket_ex)
                {
                    // Caught apart from IOException because SocketException does not derive from
                    // it.
                    Console.WriteLine("SlaveException: {0}", socket_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SlaveException slave_ex)
                {
                    // A Modbus exception response from the slave ends the same way as a broken
                    // link.
                    Console.WriteLine("SlaveException: {0}", slave_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (InvalidOperationException invalid_ex)
                {
                    Console.WriteLine("SlaveException: {0}", invalid_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
            }
    }

    /// <summary>
    /// Same as for L2: the box is cleared on focus so the L3 value is entered fresh.
    /// </summary>
    private void TEACH_Voltage_L3_GotFocus(object sender, RoutedEventArgs e)
    {
        TEACH_Voltage_L3.Clear();
    }

    /// <summary>
    /// Same digit-only filter as the L2 box. Enter still reaches the PreviewKeyDown handler, which
    /// runs first.
    /// </summary>
    private void TEACH_Voltage_L3_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.D0 or Key.NumPad0 or Key.D1 or Key.NumPad1
            or Key.D2 or Key.NumPad2 or Key.D3 or Key.NumPad3
            or Key.D4 or Key.NumPad4 or Key.D5 or Key.NumPad5
            or Key.D6 or Key.NumPad6 or Key.D7 or Key.NumPad7
            or Key.D8 or Key.NumPad8 or Key.D9 or Key.NumPad9)
        {
        }
        else
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Mirrors the phase 1 and L2 handlers with holding register 64, again capped by
    /// Voltage_alarm_over_read[0].
    /// </summary>
    private void TEACH_Voltage_L3_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // With an alarm reading of 480, entering 500 is refused by this first test and 30 by the
        // second test, while 0 or 400 goes on to be written.
        if (e.Key == Key.Enter)
            if (TEACH_Voltage_L3.Text.Length == 0 || !double.TryParse(TEACH_Voltage_L3.Text, out _) || double.Parse(TEACH_Voltage_L3.Text) > 660 || double.Parse(TEACH_Voltage_L3.Text) > Voltage_alarm_over_read[0])
            {
                MessageBox.Show(
                    "Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine +
                    "Acceptable values: 0 and 42 - 660V" + Environment.NewLine + Environment.NewLine +
                    "Note: The TEACH Voltage must not be above the" + Environment.NewLine +
                    "          Over Voltage Limit alarm (" + Voltage_alarm_over_read[0].ToString("0") + "V)",
                    "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                // After a rejection the L3 box is refilled from register 64, the value the device
                // has stored.
                Restore_rejected_entry(() =>
                {
                    TEACH_voltage_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        64, 1);
                    TEACH_Voltage_L3.Text = TEACH_voltage_L3_value[0].ToString("0");
                });
            }
            else if (double.Parse(TEACH_Voltage_L3.Text) != 0 && double.Parse(TEACH_Voltage_L3.Text) < 42)
            {
                MessageBox.Show(
                    "Incorrect TEACH Voltage value." + Environment.NewLine + Environment.NewLine +
                    "Acceptable values: 0 and 42- 660V", "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                Restore_rejected_entry(() =>
                {
                    TEACH_voltage_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        64, 1);
                    TEACH_Voltage_L3.Text = TEACH_voltage_L3_value[0].ToString("0");
                });
            }
            else if (double.Parse(TEACH_Voltage_L3.Text) == 0 || double.Parse(TEACH_Voltage_L3.Text) <= Voltage_alarm_over_read[0])
            {
                // Rounding to a whole number here is what lets ushort.Parse below accept text such
                // as 399.7, which becomes 400.
                TEACH_Voltage_L3.Text = $"{double.Parse(TEACH_Voltage_L3.Text):#,##0}";
                // Writes register 64, then reads it back into TEACH_voltage_L3_value and the box.
                try
                {
                    ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 64,
                        ushort.Parse(TEACH_Voltage_L3.Text));
                    TEACH_voltage_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters(
                        (byte)device_ID,
                        64, 1);
                    TEACH_Voltage_L3.Text = TEACH_voltage_L3_value[0].ToString("0");
                }
                catch (IOException io_ex)
                {
                    // Same connection teardown as in the other handlers: both windows are flagged
                    // disconnected, the timer stops and the window closes.
                    Console.WriteLine("SlaveException: {0}", io_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SocketException socket_ex)
                {
                    Console.WriteLine("SlaveException: {0}", socket_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (SlaveException slave_ex)
                {
                    Console.WriteLine("SlaveException: {0}", slave_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
                catch (InvalidOperationException invalid_ex)
                {
                    Console.WriteLine("SlaveException: {0}", invalid_ex);
                    MessageBox.Show(
                        "Cannot write TEACH Voltage data to end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                    Device_connected_flag = 0;
                    StopDeviceWindowTimer();
                    Close();
                }
            }
    }

    /// <summary>
    /// Clears the load deviation box on focus so the percentage is typed fresh.
    /// </summary>
    private void TEACH_load_deviation_GotFocus(object sender, RoutedEventArgs e)
    {
        TEACH_load_deviation.Clear();
    }

    /// <summary>
    /// Enter writes a load deviation percentage from 5 to 100. Unlike in the voltage handlers, the
    /// whole body sits inside one try, the read-backs after a rejection included. A failed
    /// read-back in the error branch therefore also tears down the connection and closes the
    /// window.
    /// </summary>
    private void TEACH_load_deviation_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            try
            {
                // The length test comes first, so Convert.ToInt16 is never called on empty text,
                // and short.TryParse keeps it from text that is not a whole number within Int16.
                if (TEACH_load_deviation.Text.Length > 0 && short.TryParse(TEACH_load_deviation.Text, out _) && Convert.ToInt16(TEACH_load_deviation.Text) >= 5 &&
                    !(Convert.ToInt16(TEACH_load_deviation.Text) > 100))
                {
                    // Repeats the range test with int.Parse. Text that passed the Int16 test above
                    // gives the same result here: 50 passes both tests and 120 fails both.
                    if (int.Parse(TEACH_load_deviation.Text) >= 5 && !(int.Parse(TEACH_load_deviation.Text) > 100))
                    {
                        // Only the exact device_type strings RGx1P..N and RGx1A..N use register
                        // 62. Every other type, null included, uses register 66. On those two
                        // types this is the same address that the L2 TEACH voltage handler writes.
                        if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister(
                                (byte)device_ID,
                                62, ushort.Parse(TEACH_load_deviation.Text));
                            // Reading the register back puts the device's stored value into
                            // TEACH_load_deviation_1P_value and into the box.
                            TEACH_load_deviation_1P_value = ((MainWindow)Application.Current.MainWindow).master
                                .ReadHoldingRegisters(
                                    (byte)device_ID,
                                    62, 1);
                            TEACH_load_deviation.Text =
                                TEACH_load_deviation_1P_value[0].ToString("0");
                        }
                        else
                        {
                            ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister(
                                (byte)device_ID,
                                66, ushort.Parse(TEACH_load_deviation.Text));
                            // The same read-back for register 66, stored in
                            // TEACH_load_deviation_3P_value.
                            TEACH_load_deviation_3P_value = ((MainWindow)Application.Current.MainWindow).master
                                .ReadHoldingRegisters(
                                    (byte)device_ID,
                                    66, 1);
                            TEACH_load_deviation.Text =
                                TEACH_load_deviation_3P_value[0].ToString("0");
                        }

                        // Debug.WriteLine is conditional on the DEBUG symbol, so this line
                        // produces output only in debug builds.
                        Debug.WriteLine("Load deviation updated to " + TEACH_load_deviation.Text + " %");
                    }
                }
                else if (TEACH_load_deviation.Text.Length == 0 || !short.TryParse(TEACH_load_deviation.Text, out _) || Convert.ToInt16(TEACH_load_deviation.Text) < 5 ||
                         Convert.ToInt16(TEACH_load_deviation.Text) > 100)
                {
                    // The test of this branch is the exact negation of the accepting one, with the
                    // same short-circuit order. Every rejected Enter reaches it: empty text, text
                    // outside Int16 such as 40000, or values such as 3 or 101.
                    MessageBox.Show(
                        "Incorrect Load Deviation value." + Environment.NewLine + Environment.NewLine +
                        "Acceptable values: 5 - 100%",
                        "TEACH - Input error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    // The rejected text is replaced by the value read from the register that
                    // device_type selects, 62 or 66.
                    if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                    {
                        TEACH_load_deviation_1P_value = ((MainWindow)Application.Current.MainWindow).master
                            .ReadHoldingRegisters((byte)device_ID,
                                62, 1);
                        TEACH_load_deviation.Text =
                            TEACH_load_deviation_1P_value[0].ToString("0");
                    }
                    else
                    {
                        TEACH_load_deviation_3P_value = ((MainWindow)Application.Current.MainWindow).master
                            .ReadHoldingRegisters((byte)device_ID,
                                66, 1);
                        TEACH_load_deviation.Text =
                            TEACH_load_deviation_3P_value[0].ToString("0");
                    }
                }
            }
            catch (IOException io_ex)
            {
                // These four catches cover both the writes and the read-backs in the try above.
                // Each one logs, warns, marks both windows disconnected, re-enables the main
                // window's connection options, stops the timer and closes the window.
                Console.WriteLine("SlaveException: {0}", io_ex);
                MessageBox.Show(
                    "Cannot write load deviation data to end-device." + Environment.NewLine + Environment.NewLine +
                    "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SocketException socket_ex)
            {
                // SocketException is not an IOException, so it is caught separately with the same
                // handling.
                Console.WriteLine("SlaveException: {0}", socket_ex);
                MessageBox.Show(
                    "Cannot write load deviation data to end-device." + Environment.NewLine + Environment.NewLine +
                    "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (SlaveException slave_ex)
            {
                // A Modbus exception response from the slave ends here, the same as a lost link.
                Console.WriteLine("SlaveException: {0}", slave_ex);
                MessageBox.Show(
                    "Cannot write load deviation data to end-device." + Environment.NewLine + Environment.NewLine +
                    "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
            catch (InvalidOperationException invalid_ex)
            {
                // The last caught type, handled exactly like the three above.
                Console.WriteLine("SlaveException: {0}", invalid_ex);
                MessageBox.Show(
                    "Cannot write load deviation data to end-device." + Environment.NewLine + Environment.NewLine +
                    "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Close();
            }
        }
    }

    private void TEACH_load_deviation_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.D0 or Key.NumPad0 or Key.D1 or Key.NumPad1
            or Key.D2 or Key.NumPad2 or Key.D3 or Key.NumPad3
            or Key.D4 or Key.NumPad4 or Key.D5 or Key.NumPad5
            or Key.D6 or Key.NumPad6 or Key.D7 or Key.NumPad7
            or Key.D8 or Key.NumPad8 or Key.D9 or Key.NumPad9)
        {
        }
        else
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// Clears the L1 under current limit box when it gains focus.
    /// </summary>
    private void Current_limit_L1_under_GotFocus(object sender, RoutedEventArgs e)
    {
        Current_limit_L1_under.Clear();
    }

    /// <summary>
    /// Allows the twenty digit keys plus the numpad and main keyboard period keys. Every other key
    /// is marked handled.
    /// </summary>
    private void Current_limit_L1_under_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.Decimal or Key.OemPeriod or Key.D0 or Key.NumPad0
            or Key.D1 or Key.NumPad1
            or Key.D2 or Key.NumPad2 or Key.D3 or Key.NumPad3
            or Key.D4 or Key.NumPad4 or Key.D5 or Key.NumPad5
            or Key.D6 or Key.NumPad6 or Key.D7 or Key.NumPad7
            or Key.D8 or Key.NumPad8 or Key.D9 or Key.NumPad9)
        {
            // At most one point gets through these keys. Once the text holds a ".", any further
            // press of either period key is marked handled, so with 1.5 in the box the next period
            // is refused.
            if ((e.Key == Key.Decimal || e.Key == Key.OemPeriod) &&
                Current_limit_L1_under.Text.Contains("."))
            {
                e.Handled = true;
            }
        }
        else
        {
            e.Handled = true;
        }
    }
}
