/*
 * Polls a Modbus end-device on a timer and copies its alarm, TEACH status and measurement
 * registers into this window's controls, and switches the window between its single-phase and
 * three-phase field layouts. Each timer tick moves onto the UI thread with Dispatcher.Invoke,
 * calls Set_Alarm_Data for the alarm register, reads the status register, then reads the
 * measurement registers of the layout that matches device_type. TEACH results are read only on the
 * tick where the busy bit is seen clear after TEACH_flag recorded it set on an earlier tick. Any
 * of four communication exceptions ends polling, clears the connected flags here and on the main
 * window, and closes this window. Every read goes through the main window's master, with device_ID
 * cast to a byte as the unit address.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

// Diagnostics:
using System.Diagnostics;

namespace DalbeVio
{
    public partial class DeviceData : Window
    {
        /// <summary>
        /// Elapsed handler of a System.Timers timer, so it starts on a timer thread rather than the
        /// UI thread. Ticks do nothing while Timer_flag is not 1, and the register reads are
        /// skipped while Device_connected_flag is not 1.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            if (Timer_flag == 1)
            {

                Debug.WriteLine("The Elapsed event was raised at {0:HH:mm:ss.fff}",
                              e.SignalTime);

                // Invoke runs the whole body synchronously on the UI thread, which owns the
                // controls written below. The timer thread waits until every read and update in
                // the body has finished.
                Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // Once a catch block below sets this flag to 0, a tick that is still
                        // queued before the window closes skips all reads.
                        if (Device_connected_flag == 1)
                        {
                            // Alarms are refreshed first. An exception from its read ends this
                            // tick in the same catch blocks as the reads below.
                            Set_Alarm_Data();

                            // One status register drives both TEACH indicators. Mask 0x200 is the
                            // busy bit and mask 0x400 is the success bit, both tested on element
                            // 0.
                            SSR_Status_read = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 7, 1);

                            // Basic TEACH operations:
                            if ((SSR_Status_read[0] & 0x200) == 0x200)
                            {
                                // TEACH_flag carries the busy state into the next tick, so the
                                // tick that later sees the bit clear knows a TEACH has just ended.
                                TEACH_busy_LED.Opacity = 1;
                                TEACH_flag = 1;
                            }
                            else if ((SSR_Status_read[0] & 0x200) == 0x000)
                            {
                                // The busy LED is dimmed on every tick where the bit is clear,
                                // whether or not a TEACH just finished.
                                TEACH_busy_LED.Opacity = 0.2;

                                // This catches the falling edge. If tick n sees busy and sets the
                                // flag to 1, and tick n+1 sees the bit clear, the results are read
                                // once on tick n+1 and never again until the next busy period.
                                if (TEACH_flag == 1)
                                {
                                    // Exact, case-sensitive string matches. A device_type that
                                    // matches neither branch reads no TEACH values, but the flag
                                    // is still cleared and the success bit still checked.
                                    if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                                    {
                                        // Single-phase TEACH results sit in holding registers 60
                                        // to 62: current at 61, voltage at 60 and deviation at 62.
                                        TEACH_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                                        TEACH_voltage_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                                        TEACH_load_deviation_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 62, 1);

                                        // The current register holds hundredths, so a raw 1234 is
                                        // shown as "12.34". Voltage and deviation are shown as
                                        // whole raw numbers.
                                        TEACH_Current_1P.Text = (TEACH_current_1P_value[0] / 100.0).ToString("0.00");
                                        TEACH_Voltage_1P.Text = TEACH_voltage_1P_value[0].ToString("0");
                                        TEACH_load_deviation.Text = TEACH_load_deviation_1P_value[0].ToString("0");
                                    }
                                    else if (device_type == "RGC2P..N" || device_type == "RGC3P..N")
                                    {
                                        // The three-phase layout interleaves the values. Currents
                                        // sit at odd addresses 61, 63 and 65, voltages at even
                                        // addresses 60, 62 and 64, and the load deviation at 66.
                                        TEACH_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                                        TEACH_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                                        TEACH_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                                        TEACH_voltage_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                                        TEACH_voltage_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 62, 1);
                                        TEACH_voltage_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 64, 1);
                                        TEACH_load_deviation_3P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 66, 1);

                                        TEACH_Current_L1.Text = (TEACH_current_L1_value[0] / 100.0).ToString("0.00");
                                        TEACH_Current_L2.Text = (TEACH_current_L2_value[0] / 100.0).ToString("0.00");
                                        TEACH_Current_L3.Text = (TEACH_current_L3_value[0] / 100.0).ToString("0.00");
                                        TEACH_Voltage_L1.Text = TEACH_voltage_L1_value[0].ToString("0");
                                        TEACH_Voltage_L2.Text = TEACH_voltage_L2_value[0].ToString("0");
                                        TEACH_Voltage_L3.Text = TEACH_voltage_L3_value[0].ToString("0");
                                        TEACH_load_deviation.Text = TEACH_load_deviation_3P_value[0].ToString("0");
                                    }

                                    // The flag is cleared before the warning below is shown, so a
                                    // later tick cannot read the results or raise the same warning
                                    // again for this TEACH.
                                    TEACH_flag = 0;

                                    // Success is judged from the status value read at the start of
                                    // this tick, not from a fresh read taken after the results.
                                    if ((SSR_Status_read[0] & 0x0400) == 0x0400)
                                    {
                                        TEACH_successful_LED.Opacity = 1;
                                    }
                                    else if ((SSR_Status_read[0] & 0x0400) == 0x0000)
                                    {
                                        TEACH_successful_LED.Opacity = 0.2;
                                        // Shown only when a TEACH has just ended without the
                                        // success bit. The box blocks the UI thread until it is
                                        // dismissed.
                                        MessageBox.Show("TEACH operation was unsuccessful." + Environment.NewLine + Environment.NewLine + "Check that the Hold Current > 0", "TEACH error",
                                        MessageBoxButton.OK, MessageBoxImage.Warning);
                                    }
                                }
                            }

                            // Basic TEACH operations:
                            if ((SSR_Status_read[0] & 0x0400) == 0x0400)
                            {
                                // This check runs on every tick, so the success LED follows the
                                // device even when no TEACH has just ended. On the finishing tick
                                // it sets the same opacity a second time.
                                TEACH_successful_LED.Opacity = 1;
                            }
                            else if ((SSR_Status_read[0] & 0x0400) == 0x0000)
                            {
                                TEACH_successful_LED.Opacity = 0.2;
                            }

                            // The same two type strings as the TEACH branch pick the single-phase
                            // register map. Every other device_type, including unknown ones, falls
                            // into the three-phase map below.
                            if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                            {
                                // Single-phase map: hold current 8, voltage 9, frequency 10, RMS
                                // current 11, apparent power 12, real power 13, energy 14 (low)
                                // and 15 (high), running hours 16 and 17. Each call is its own
                                // one-register request.
                                RMS_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 11, 1);
                                Hold_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 8, 1);
                                Voltage_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 9, 1);
                                Frequency_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 10, 1);
                                Real_power_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 13, 1);
                                Apparent_power_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 12, 1);
                                Energy_1P_low_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 14, 1);
                                Energy_1P_high_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 15, 1);
                                SSR_running_hours_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 16, 1);
                                Load_running_hours_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 17, 1);

                                // Currents and frequency are stored in hundredths: a raw 523
                                // becomes "5.23 A", and a raw 5000 becomes "50.00 Hz".
                                RMS_Current_1P.Text = (RMS_current_1P_value[0] / 100.0).ToString("0.00") + " A";
                                Hold_Current_1P.Text = (Hold_current_1P_value[0] / 100.0).ToString("0.00") + " A";
                                Voltage_1P.Text = Voltage_1P_value[0].ToString("0") + " V";
                                Frequency.Text = (Frequency_1P_value[0] / 100.0).ToString("0.00") + " Hz";
                                // In this map the power registers are shown unscaled: a raw 250
                                // reads "250 W".
                                Real_Power.Text = Real_power_1P_value[0].ToString("0") + " W";
                                Apparent_Power.Text = Apparent_power_1P_value[0].ToString("0") + " VA";
                                SSR_Running_Hours.Text = SSR_running_hours_1P_value[0].ToString("0") + " hrs";
                                Load_Running_Hours.Text = Load_running_hours_1P_value[0].ToString("0") + " hrs";
                                // Two 16-bit registers form one 32-bit count with the high word
                                // first in weight. High 1 and low 2 give 65536 + 2, shown as
                                // "65538 kWh".
                                Energy.Text = Convert.ToString((Energy_1P_high_value[0] << 16) | Energy_1P_low_value[0]) + " kWh";
                            }
                            else
                            {
                                // Three-phase map: RMS currents 11 to 13, hold currents 14 to 16.
                                // The addresses overlap the single-phase map with different
                                // meanings, so a register change must be made in each branch
                                // separately.
                                RMS_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 11, 1);
                                RMS_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 12, 1);
                                RMS_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 13, 1);
                                Hold_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 14, 1);
                                Hold_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 15, 1);
                                Hold_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 16, 1);

                                // Voltages 8 to 10, real power 17, apparent power 18 and frequency
                                // 19. Energy and running hours sit further up, at 28 to 31.
                                Voltage_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 8, 1);
                                Voltage_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 9, 1);
                                Voltage_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 10, 1);
                                Frequency_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 19, 1);
                                Real_power_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 17, 1);
                                Apparent_power_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 18, 1);
                                Energy_low_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 28, 1);
                                Energy_high_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 29, 1);
                                SSR_running_hours_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 30, 1);
                                Load_running_hours_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 31, 1);

                                RMS_Current_L1.Text = (RMS_current_L1_value[0] / 100.0).ToString("0.00") + " A";
                                RMS_Current_L2.Text = (RMS_current_L2_value[0] / 100.0).ToString("0.00") + " A";
                                RMS_Current_L3.Text = (RMS_current_L3_value[0] / 100.0).ToString("0.00") + " A";
                                Hold_Current_L1.Text = (Hold_current_L1_value[0] / 100.0).ToString("0.00") + " A";
                                Hold_Current_L2.Text = (Hold_current_L2_value[0] / 100.0).ToString("0.00") + " A";
                                Hold_Current_L3.Text = (Hold_current_L3_value[0] / 100.0).ToString("0.00") + " A";
                                Voltage_L1.Text = Voltage_L1_value[0].ToString("0") + " V";
                                Voltage_L2.Text = Voltage_L2_value[0].ToString("0") + " V";
                                Voltage_L3.Text = Voltage_L3_value[0].ToString("0") + " V";
                                Frequency.Text = (Frequency_value[0] / 100.0).ToString("0.00") + " Hz";
                                // Unlike the single-phase map, power here is multiplied by 10: a
                                // raw 250 is shown as "2500 W", and the same for VA below.
                                Real_Power.Text = (Real_power_value[0] * 10.0).ToString("0") + " W";
                                Apparent_Power.Text = (Apparent_power_value[0] * 10.0).ToString("0") + " VA";
                                SSR_Running_Hours.Text = SSR_running_hours_value[0].ToString("0") + " hrs";
                                Load_Running_Hours.Text = Load_running_hours_value[0].ToString("0") + " hrs";
                                // Same high/low combination as the single-phase energy, built from
                                // registers 29 (high) and 28 (low).
                                Energy.Text = Convert.ToString((Energy_high_value[0] << 16) | Energy_low_value[0]) + " kWh";
                            }

                        }
                    }
                    catch (System.IO.IOException IO_exception)
                    {
                        // The local flag is cleared first, so any tick that still reaches the body
                        // before Close skips the reads. The main window's flag and connection
                        // options are then reset, so the user can connect again from there.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Console.WriteLine("SlaveException: {0}", IO_exception);
                        MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        // Closing ends this device view. The next poll needs a new connection made
                        // from the main window.
                        Close();
                    }
                    catch (System.Net.Sockets.SocketException socket_exception)
                    {
                        // Same teardown as the IOException case. A SocketException is caught on
                        // its own because it does not derive from IOException.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Console.WriteLine("SlaveException: {0}", socket_exception);
                        MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                    catch (System.InvalidOperationException invalid_exception)
                    {
                        // Same teardown. Exceptions of types other than these four are not caught
                        // here.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Console.WriteLine("SlaveException: {0}", invalid_exception);
                        MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                    catch (NModbus.SlaveException exception)
                    {
                        // NModbus raises SlaveException when the device answers with a Modbus
                        // exception response. It gets the same teardown and message as a lost
                        // connection.
                        Device_connected_flag = 0;
                        StopDeviceWindowTimer();
                        Console.WriteLine("SlaveException: {0}", exception);
                        MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine +
                        "Please check that the BUS connection is still intact and reconnect.", "Connection Error",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                });
            }
        }

        /// <summary>
        /// Reacts only to the value 1, which sets the toggle, the "Manual" text and enables
        /// Reset_Alarm. Any other value leaves these controls as they already are.
        /// Alarm_Recovery_Mode_read must hold at least one element before this runs.
        /// </summary>
        private void Set_Alarm_Recovery_mode()
        {
            if (Alarm_Recovery_Mode_read[0] == 1)
            {
                Alarm_Recovery_Toggle.IsChecked = true;
                Alarm_Recovery_Mode.Text = "Manual";
                Reset_Alarm.IsEnabled = true;
            }
        }

        /// <summary>
        /// Switches every per-phase control between the single-phase layout and the three-phase
        /// layout, using the same type strings as the polling code. Any other string gets the
        /// three-phase layout. It also fills the TEACH text boxes from the stored TEACH arrays,
        /// without reading the device.
        /// </summary>
        private void Set_Data_Fields_visibility(string Device_Type)
        {
            if (Device_Type == "RGx1P..N" || Device_Type == "RGx1A..N")
            {
                // Hidden keeps the header's layout space, while the per-phase value fields are
                // Collapsed and give up their space to the single-phase fields.
                L1_L2_L3_labels.Visibility = Visibility.Hidden;

                RMS_Current_L1.Visibility = Visibility.Collapsed;
                RMS_Current_L2.Visibility = Visibility.Collapsed;
                RMS_Current_L3.Visibility = Visibility.Collapsed;
                RMS_Current_1P.Visibility = Visibility.Visible;

                Hold_Current_L1.Visibility = Visibility.Collapsed;
                Hold_Current_L2.Visibility = Visibility.Collapsed;
                Hold_Current_L3.Visibility = Visibility.Collapsed;
                Hold_Current_1P.Visibility = Visibility.Visible;

                Voltage_L1.Visibility = Visibility.Collapsed;
                Voltage_L2.Visibility = Visibility.Collapsed;
                Voltage_L3.Visibility = Visibility.Collapsed;
                Voltage_1P.Visibility = Visibility.Visible;

                TEACH_Current_L1_label.Visibility = Visibility.Collapsed;
                TEACH_Current_L1_options.Visibility = Visibility.Collapsed;
                TEACH_Current_1P_options.Visibility = Visibility.Visible;

                TEACH_Current_L2_label.Visibility = Visibility.Collapsed;
                TEACH_Current_L2_options.Visibility = Visibility.Collapsed;

                TEACH_Current_L3_label.Visibility = Visibility.Collapsed;
                TEACH_Current_L3_options.Visibility = Visibility.Collapsed;

                TEACH_Voltage_L1_label.Visibility = Visibility.Collapsed;
                TEACH_Voltage_L1_options.Visibility = Visibility.Collapsed;
                TEACH_Voltage_1P_options.Visibility = Visibility.Visible;

                TEACH_Voltage_L2_label.Visibility = Visibility.Collapsed;
                TEACH_Voltage_L2_options.Visibility = Visibility.Collapsed;

                TEACH_Voltage_L3_label.Visibility = Visibility.Collapsed;
                TEACH_Voltage_L3_options.Visibility = Visibility.Collapsed;

                // The single-phase TEACH arrays must already hold at least one element when this
                // runs. The scaling matches the polling code, so a raw 1234 shows "12.34".
                TEACH_Current_1P.Text = (TEACH_current_1P_value[0] / 100.0).ToString("0.00");
                TEACH_Voltage_1P.Text = TEACH_voltage_1P_value[0].ToString("0");
                TEACH_load_deviation.Text = TEACH_load_deviation_1P_value[0].ToString("0");

                Current_limit_1P_label.Visibility = Visibility.Visible;
                Current_limit_1P_over_options.Visibility = Visibility.Visible;
                Current_limit_1P_under_options.Visibility = Visibility.Visible;

                Current_limit_L1_label.Visibility = Visibility.Collapsed;
                Current_limit_L1_over_options.Visibility = Visibility.Collapsed;
                Current_limit_L1_under_options.Visibility = Visibility.Collapsed;

                Current_limit_L2_options.Visibility = Visibility.Collapsed;

                Current_limit_L3_options.Visibility = Visibility.Collapsed;

            }
            else
            {
                L1_L2_L3_labels.Visibility = Visibility.Visible;

                RMS_Current_L1.Visibility = Visibility.Visible;
                RMS_Current_L2.Visibility = Visibility.Visible;
                RMS_Current_L3.Visibility = Visibility.Visible;
                RMS_Current_1P.Visibility = Visibility.Collapsed;

                Hold_Current_L1.Visibility = Visibility.Visible;
                Hold_Current_L2.Visibility = Visibility.Visible;
                Hold_Current_L3.Visibility = Visibility.Visible;
                Hold_Current_1P.Visibility = Visibility.Collapsed;

                Voltage_L1.Visibility = Visibility.Visible;
                Voltage_L2.Visibility = Visibility.Visible;
                Voltage_L3.Visibility = Visibility.Visible;
                Voltage_1P.Visibility = Visibility.Collapsed;

                TEACH_Current_L1_label.Visibility = Visibility.Visible;
                TEACH_Current_L1_options.Visibility = Visibility.Visible;
                TEACH_Current_1P_options.Visibility = Visibility.Collapsed;

                TEACH_Current_L2_label.Visibility = Visibility.Visible;
                TEACH_Current_L2_options.Visibility = Visibility.Visible;

                TEACH_Current_L3_label.Visibility = Visibility.Visible;
                TEACH_Current_L3_options.Visibility = Visibility.Visible;

                TEACH_Voltage_L1_label.Visibility = Visibility.Visible;
                TEACH_Voltage_L1_options.Visibility = Visibility.Visible;
                TEACH_Voltage_1P_options.Visibility = Visibility.Collapsed;

                TEACH_Voltage_L2_label.Visibility = Visibility.Visible;
                TEACH_Voltage_L2_options.Visibility = Visibility.Visible;

                TEACH_Voltage_L3_label.Visibility = Visibility.Visible;
                TEACH_Voltage_L3_options.Visibility = Visibility.Visible;

                // The three-phase branch needs the L1 to L3 TEACH arrays and
                // TEACH_load_deviation_3P_value filled beforehand, for every type that lands here.
                TEACH_Current_L1.Text = (TEACH_current_L1_value[0] / 100.0).ToString("0.00");
                TEACH_Current_L2.Text = (TEACH_current_L2_value[0] / 100.0).ToString("0.00");
                TEACH_Current_L3.Text = (TEACH_current_L3_value[0] / 100.0).ToString("0.00");
                TEACH_Voltage_L1.Text = TEACH_voltage_L1_value[0].ToString("0");
                TEACH_Voltage_L2.Text = TEACH_voltage_L2_value[0].ToString("0");
                TEACH_Voltage_L3.Text = TEACH_voltage_L3_value[0].ToString("0");
                TEACH_load_deviation.Text = TEACH_load_deviation_3P_value[0].ToString("0");

                Current_limit_1P_label.Visibility = Visibility.Collapsed;
                Current_limit_1P_over_options.Visibility = Visibility.Collapsed;
                Current_limit_1P_under_options.Visibility = Visibility.Collapsed;

                Current_limit_L1_label.Visibility = Visibility.Visible;
                Current_limit_L1_over_options.Visibility = Visibility.Visible;
                Current_limit_L1_under_options.Visibility = Visibility.Visible;

                Current_limit_L2_options.Visibility = Visibility.Visible;

                Current_limit_L3_options.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Reads the alarm register (input 6) and shows up to three active alarms. Each set bit's
        /// position is used as the index into Alarm_descriptions, lowest bit first. It checks the
        /// connection flag itself, so it reads nothing when called while disconnected.
        /// </summary>
        private void Set_Alarm_Data()
        {
            if (Device_connected_flag == 1)
            {
                Alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)device_ID, 6, 1);

                // The register value is widened to an int, so the BitArray has 32 entries with
                // index 0 as the least significant bit. For a 16-bit register the upper 16 entries
                // are always false.
                BitArray bits = new BitArray(new int[] { Alarm_read[0] });
                bool[] bits_array = new bool[bits.Count];
                bits.CopyTo(bits_array, 0);

                // Converting to 0/1 bytes lets the count be a plain sum and lets IndexOf(1) find
                // bit positions. For example, 0x0005 gives ones at positions 0 and 2.
                byte[] Alarm_array = bits_array.Select(bit => (byte)(bit ? 1 : 0)).ToArray(); ;
                // Alarm_count is reset before summing, so it holds only this read's count. For
                // 0x0005 it becomes 2.
                Alarm_count = 0;
                for (int i = 0; i < Alarm_array.Length; i++) Alarm_count += Alarm_array[i];

                int index1, index2, index3;
                // Counts from 0 to 2 have their own case. Three or more set bits show the three
                // lowest ones.
                switch (Alarm_count)
                {
                    // With no alarm bit set, row one stays visible but dimmed and shows "No
                    // Alarm", and rows two and three are collapsed.
                    case 0:
                        Alarm_icon_1.Opacity = 0.3;
                        Alarm_description_1.Opacity = 0.3;
                        Alarm_description_1.Text = "No Alarm";
                        Alarm_2.Visibility = Visibility.Collapsed;
                        Alarm_3.Visibility = Visibility.Collapsed;
                        break;

                    case 1:
                        // The position of the single set bit is the description index. A raw
                        // 0x0008 gives index 3, so Alarm_descriptions must cover every bit
                        // position the device can set.
                        index1 = Alarm_array.ToList().IndexOf(1);
                        Alarm_icon_1.Opacity = 1.0;
                        Alarm_description_1.Opacity = 1.0;
                        Alarm_description_1.Text = Alarm_descriptions[index1];
                        Alarm_2.Visibility = Visibility.Collapsed;
                        Alarm_3.Visibility = Visibility.Collapsed;
                        break;

                    case 2:
                        index1 = Alarm_array.ToList().IndexOf(1);
                        // The second search starts just after the first hit, so the two indices
                        // are distinct and ascending. For 0x0005 they are 0 and 2.
                        index2 = Alarm_array.ToList().IndexOf(1, index1 + 1);
                        Alarm_icon_1.Opacity = 1.0;
                        Alarm_description_1.Opacity = 1.0;
                        Alarm_description_1.Text = Alarm_descriptions[index1];
                        Alarm_2.Visibility = Visibility.Visible;
                        Alarm_description_2.Text = Alarm_descriptions[index2];
                        Alarm_3.Visibility = Visibility.Collapsed;
                        break;

                    case 3:
                    // Counts above 3 also land here and show only the three lowest set bits. For
                    // 0x00F0, bits 4, 5 and 6 are shown and bit 7 is not.
                    default:
                        index1 = Alarm_array.ToList().IndexOf(1);
                        index2 = Alarm_array.ToList().IndexOf(1, index1 + 1);
                        index3 = Alarm_array.ToList().IndexOf(1, index2 + 1);
                        Alarm_icon_1.Opacity = 1.0;
                        Alarm_description_1.Opacity = 1.0;
                        Alarm_description_1.Text = Alarm_descriptions[index1];
                        Alarm_2.Visibility = Visibility.Visible;
                        Alarm_description_2.Text = Alarm_descriptions[index2];
                        Alarm_3.Visibility = Visibility.Visible;
                        Alarm_description_3.Text = Alarm_descriptions[index3];
                        break;
                }

            }
        }
    }
}
