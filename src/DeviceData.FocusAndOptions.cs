/*
 * Event handlers for a device settings window that talks to one end-device through the main
 * window's Modbus master, addressed by device_ID. Setting boxes are cleared when they gain focus
 * and refilled on focus loss from arrays holding the last values read from the device, scaled to
 * tenths or hundredths where the register stores fixed-point numbers. Unchecking soft start or
 * voltage compensation hides their option groups, writes default register values and reads them
 * back into those same arrays. Every Modbus call is wrapped in the same failure sequence: warn the
 * user, mark both windows disconnected, stop this window's timer and close it.
 */
using System;
using System.Windows;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for DeviceData.xaml
    /// </summary>
    public partial class DeviceData : Window
    {
        /// <summary>
        /// Handles the alarm recovery toggle being switched off: shows "Automatic", disables the
        /// manual reset button and writes 0 to the recovery register. The label and button are
        /// changed before the write is tried, so they stay changed even when the write fails and
        /// the window closes.
        /// </summary>
        private void Alarm_Recovery_Toggle_Unchecked(object sender, RoutedEventArgs e)
        {
            // The four catch blocks run the same recovery sequence and differ only in the
            // exception type they take. Any other exception type is not caught here and propagates
            // out of the handler.
            try
            {
                Alarm_Recovery_Mode.Text = "Automatic";
                Reset_Alarm.IsEnabled = false;
                // The two single-phase types write register 63; every other device type goes to
                // register 70.
                if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                {
                    //If single-phase unit
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 63, 0);
                }
                else
                {
                    //If three-phase unit
                    ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 70, 0);
                }
            }
            catch (System.IO.IOException io_ex)
            {
                //We catch an IO Exception and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", io_ex);
                // MessageBox.Show is modal, so the disconnect steps below run only after the user
                // dismisses the warning.
                System.Windows.MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                // Both the main window's flag and this window's own Device_connected_flag are
                // cleared, so each window sees the link as down. Change_connection_options is
                // called with true in every failure path of this file.
                Device_connected_flag = 0;
                // Window_Closed later stops DeviceWindow_timer again when it exists, so this path
                // reaches both stop calls.
                StopDeviceWindowTimer();
                // Closing the window raises Window_Closed, which stops DeviceWindow_timer, restarts
                // the main window timer and shows the main window again, so the user is returned
                // there.
                this.Close();
            }
            catch (System.Net.Sockets.SocketException socket_ex)
            {
                //We catch an SocketException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", socket_ex);
                // Same sequence as the IOException block; only the caught type differs.
                System.Windows.MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (NModbus.SlaveException slave_ex)
            {
                //We catch an SlaveException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", slave_ex);
                // Same sequence again, for an error response from the end-device.
                System.Windows.MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (System.InvalidOperationException invalid_ex)
            {
                //We catch an InvalidOperationException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", invalid_ex);
                // Same sequence again, for an InvalidOperationException from the Modbus call.
                System.Windows.MessageBox.Show("Cannot set alarm recovery mode on end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }

        }

        /// <summary>
        /// Runs on every close of this window, whether the user closed it or a failure path above
        /// did. It calls SetMainWindowTimer, shows the main window and sets its Opacity back to 1,
        /// so it is fully opaque whatever value it held before.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // DeviceWindow_timer may never have been created, so it is stopped only when it exists.
            if (DeviceWindow_timer != null)
                DeviceWindow_timer.Stop();

            ((MainWindow)System.Windows.Application.Current.MainWindow).SetMainWindowTimer();
            ((MainWindow)System.Windows.Application.Current.MainWindow).Show();
            (((MainWindow)System.Windows.Application.Current.MainWindow)).Opacity = 1;
        }


        /// <summary>
        /// Each setting box is emptied on focus so the user types into a blank field. The matching
        /// LostFocus handler overwrites whatever was typed with the last stored device value when
        /// focus leaves.
        /// </summary>
        private void Burst_timebase_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            Burst_timebase_setting.Clear();
        }

        private void Burst_timebase_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            // Shows the stored register as a raw integer with no scaling. Timebase_setting_read
            // must be non-null with at least one element, or the indexing throws.
            Burst_timebase_setting.Text = Convert.ToString(Timebase_setting_read[0]);
        }

        private void Softstart_time_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            Softstart_time_setting.Clear();
        }

        private void Softstart_time_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            // The register holds tenths: a stored 25 becomes 2.5 and shows as "2.5". The "0.0"
            // format always keeps one decimal, so 30 shows as "3.0". The decimal separator follows
            // the current culture.
            double val = Softstart_time_setting_read[0];
            Softstart_time_setting.Text = (val / 10).ToString("0.0");
        }

        private void Softstart_current_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            Softstart_current_setting.Clear();
        }

        private void Softstart_current_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            // The register holds hundredths: 150 becomes 1.5 and shows as "1.50", and 5 shows as
            // "0.05".
            double val = Softstart_current_setting_read[0];
            Softstart_current_setting.Text = (val / 100).ToString("0.00");
        }

        private void Softstart_OFFtimeto_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            Softstart_OFFtimeto_setting.Clear();
        }

        private void Softstart_OFFtimeto_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            // Uses the same tenths scaling as the soft start time. Softstart_Unchecked replaces
            // this array, so after it runs this handler shows the value read back from register
            // 108.
            double val = Softstart_OFFtimeto_setting_read[0];
            Softstart_OFFtimeto_setting.Text = (val / 10).ToString("0.0");
        }

        private void Control_level_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            Control_level_setting.Clear();
        }

        private void Control_level_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            // Raw integer with no scaling, the same as the timebase box.
            Control_level_setting.Text = Convert.ToString(Control_level_read[0]);
        }

        private void Voltage_compensation_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            Voltage_compensation_setting.Clear();
        }

        private void Voltage_compensation_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            // Voltagecompensation_Unchecked replaces Voltage_compensation_read, so after that
            // handler runs, focus loss shows the value read back from register 114.
            Voltage_compensation_setting.Text = Convert.ToString(Voltage_compensation_read[0]);
        }

        /// <summary>
        /// TEACH currents are stored in hundredths, like the current limits: 1234 shows as "12.34".
        /// Each phase box restores from its own array.
        /// </summary>
        private void TEACH_Current_L1_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_current_L1_value[0];
            TEACH_Current_L1.Text = (val / 100).ToString("0.00");
        }

        private void TEACH_Current_1P_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_current_1P_value[0];
            TEACH_Current_1P.Text = (val / 100).ToString("0.00");
        }

        private void TEACH_Current_L2_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_current_L2_value[0];
            TEACH_Current_L2.Text = (val / 100).ToString("0.00");
        }

        private void TEACH_Current_L3_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_current_L3_value[0];
            TEACH_Current_L3.Text = (val / 100).ToString("0.00");
        }

        private void TEACH_Voltage_L1_LostFocus(object sender, RoutedEventArgs e)
        {
            // Voltages are shown unscaled. The "0" format rounds to a whole number with no
            // decimals, so 230 shows as "230".
            double val = TEACH_voltage_L1_value[0];
            TEACH_Voltage_L1.Text = val.ToString("0");
        }

        private void TEACH_Voltage_1P_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_voltage_1P_value[0];
            TEACH_Voltage_1P.Text = val.ToString("0");
        }

        private void TEACH_Voltage_L2_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_voltage_L2_value[0];
            TEACH_Voltage_L2.Text = val.ToString("0");
        }

        private void TEACH_Voltage_L3_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = TEACH_voltage_L3_value[0];
            TEACH_Voltage_L3.Text = val.ToString("0");
        }

        /// <summary>
        /// device_type has to equal one of the two strings exactly, because string == compares
        /// case-sensitively. Any other value, including null, takes the three-phase branch.
        /// </summary>
        private void TEACH_load_deviation_LostFocus(object sender, RoutedEventArgs e)
        {
            // Both single-phase types share this branch. Each group reads its own stored array.
            if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
            {
                //If single-phase unit
                double val = TEACH_load_deviation_1P_value[0];
                // The "0" format shows the stored deviation as a whole number, with no scaling.
                TEACH_load_deviation.Text = val.ToString("0");
            }
            else
            {
                //If three-phase unit
                double val = TEACH_load_deviation_3P_value[0];
                TEACH_load_deviation.Text = val.ToString("0");
            }
        }

        /// <summary>
        /// Current alarm limits are stored in hundredths: 250 shows as "2.50". Each limit box
        /// restores only from its own under or over array.
        /// </summary>
        private void Current_limit_L1_under_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_L1_under_read[0];
            Current_limit_L1_under.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_L1_over_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_L1_over_read[0];
            Current_limit_L1_over.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_1P_under_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_1P_under_read[0];
            Current_limit_1P_under.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_1P_over_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_1P_over_read[0];
            Current_limit_1P_over.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_L2_under_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_L2_under_read[0];
            Current_limit_L2_under.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_L2_over_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_L2_over_read[0];
            Current_limit_L2_over.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_L3_under_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_L3_under_read[0];
            Current_limit_L3_under.Text = (val / 100).ToString("0.00");
        }

        private void Current_limit_L3_over_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Current_alarm_L3_over_read[0];
            Current_limit_L3_over.Text = (val / 100).ToString("0.00");
        }

        /// <summary>
        /// Voltage limits are shown as raw integers through Convert.ToString, unlike the current
        /// and frequency limits, which are divided by 100.
        /// </summary>
        private void Voltage_limit_under_LostFocus(object sender, RoutedEventArgs e)
        {
            Voltage_limit_under.Text = Convert.ToString(Voltage_alarm_under_read[0]);
        }

        private void Voltage_limit_over_LostFocus(object sender, RoutedEventArgs e)
        {
            Voltage_limit_over.Text = Convert.ToString(Voltage_alarm_over_read[0]);
        }

        private void Frequency_limit_under_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Frequency_alarm_under_read[0];
            // The frequency limit is stored in hundredths: 5000 shows as "50.00".
            Frequency_limit_under.Text = (val / 100).ToString("0.00");
        }

        private void Frequency_limit_over_LostFocus(object sender, RoutedEventArgs e)
        {
            double val = Frequency_alarm_over_read[0];
            Frequency_limit_over.Text = (val / 100).ToString("0.00");
        }

        private void Over_temp_pre_warn_LostFocus(object sender, RoutedEventArgs e)
        {
            // The pre-warning value is shown raw, with no scaling.
            Over_temp_pre_warn.Text = Convert.ToString(Over_temp_pre_warning_alarm_read[0]);
        }

        /// <summary>
        /// Checking soft start only reveals the three option groups and four separator lines.
        /// Nothing is written to the device here; the soft start registers are written only on
        /// uncheck.
        /// </summary>
        private void Softstart_Checked(object sender, RoutedEventArgs e)
        {
            Softstart_time_options.Visibility = Visibility.Visible;
            Softstart_current_options.Visibility = Visibility.Visible;
            Softstart_OFFtimeto_options.Visibility = Visibility.Visible;
            SS_line1.Visibility = Visibility.Visible;
            SS_line2.Visibility = Visibility.Visible;
            SS_line3.Visibility = Visibility.Visible;
            SS_line4.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Visibility.Hidden keeps the layout space of the hidden elements, unlike Collapsed, so
        /// the rest of the form does not shift when soft start is switched off.
        /// </summary>
        private void Softstart_Unchecked(object sender, RoutedEventArgs e)
        {
            //We hide the soft start options, write their default values to the device
            //and read them back to fill the fields
            Softstart_time_options.Visibility = Visibility.Hidden;
            Softstart_current_options.Visibility = Visibility.Hidden;
            Softstart_OFFtimeto_options.Visibility = Visibility.Hidden;
            SS_line1.Visibility = Visibility.Hidden;
            SS_line2.Visibility = Visibility.Hidden;
            SS_line3.Visibility = Visibility.Hidden;
            SS_line4.Visibility = Visibility.Hidden;
            // The groups are hidden before the try, so they stay hidden even if the writes fail.
            // The three writes go out as separate requests in the order 107, 108, 109, each
            // writing a single register (0, 50, then 0). A failure on a later request leaves the
            // earlier registers already written.
            try
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 107, 0);
                ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 108, 50);
                ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 109, 0);

                // The reads come after all three writes, so the boxes show what the device now
                // holds rather than the values that were sent. Each read fetches one register and
                // replaces the stored array that the LostFocus handlers restore from.
                Softstart_time_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 107, 1);
                double val = Softstart_time_setting_read[0];
                Softstart_time_setting.Text = (val / 10).ToString("0.0");

                // Register 108 feeds the OFF-time box with tenths scaling: if the device kept the
                // 50 written above, the box shows "5.0".
                Softstart_OFFtimeto_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 108, 1);
                double val1 = Softstart_OFFtimeto_setting_read[0];
                Softstart_OFFtimeto_setting.Text = (val1 / 10).ToString("0.0");

                // Register 109 feeds the current box with hundredths scaling: the 0 written above
                // shows as "0.00".
                Softstart_current_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 109, 1);
                double val2 = Softstart_current_setting_read[0];
                Softstart_current_setting.Text = (val2 / 100).ToString("0.00");
            }
            catch (System.IO.IOException io_ex)
            {
                //We catch an IO Exception and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", io_ex);
                // The message names soft start time whichever of the six requests failed; the rest
                // of the sequence matches the alarm recovery handler.
                System.Windows.MessageBox.Show("Cannot write Soft Start Time data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (System.Net.Sockets.SocketException socket_ex)
            {
                //We catch an SocketException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", socket_ex);
                System.Windows.MessageBox.Show("Cannot write Soft Start Time data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (NModbus.SlaveException slave_ex)
            {
                //We catch an SlaveException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", slave_ex);
                System.Windows.MessageBox.Show("Cannot write Soft Start Time data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (System.InvalidOperationException invalid_ex)
            {
                //We catch an InvalidOperationException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", invalid_ex);
                System.Windows.MessageBox.Show("Cannot write Soft Start Time data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
        }

        /// <summary>
        /// Like Softstart_Checked, this only reveals the option group and its two separator lines,
        /// with no device write.
        /// </summary>
        private void Voltagecompensation_Checked(object sender, RoutedEventArgs e)
        {
            Voltage_compensation_options.Visibility = Visibility.Visible;
            VC_line1.Visibility = Visibility.Visible;
            VC_line2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the group and its two lines before the try, so they stay hidden even if the Modbus
        /// calls fail. It then writes 0 to register 114 and reads that register back.
        /// </summary>
        private void Voltagecompensation_Unchecked(object sender, RoutedEventArgs e)
        {
            Voltage_compensation_options.Visibility = Visibility.Hidden;
            VC_line1.Visibility = Visibility.Hidden;
            VC_line2.Visibility = Visibility.Hidden;
            try
            {
                ((MainWindow)System.Windows.Application.Current.MainWindow).master.WriteSingleRegister((byte)device_ID, 114, 0);
                // Reading back replaces Voltage_compensation_read, so
                // Voltage_compensation_setting_LostFocus shows the device's value from then on,
                // not an older one.
                Voltage_compensation_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 114, 1);
                // The read-back value is shown unscaled, matching
                // Voltage_compensation_setting_LostFocus.
                Voltage_compensation_setting.Text = Voltage_compensation_read[0].ToString();
            }
            catch (System.IO.IOException io_ex)
            {
                //We catch an IO Exception and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", io_ex);
                // The same failure sequence as the other handlers. The catch order differs here,
                // but each block does the same steps with a voltage compensation message.
                System.Windows.MessageBox.Show("Cannot write voltage compensation data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (System.Net.Sockets.SocketException socket_ex)
            {
                //We catch an SocketException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", socket_ex);
                System.Windows.MessageBox.Show("Cannot write voltage compensation data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (System.InvalidOperationException invalid_ex)
            {
                //We catch an InvalidOperationException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", invalid_ex);
                System.Windows.MessageBox.Show("Cannot write voltage compensation data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
            catch (NModbus.SlaveException slave_ex)
            {
                //We catch an SlaveException and go back to main windows notifying the user that the connection no longer exists
                Console.WriteLine("SlaveException: {0}", slave_ex);
                System.Windows.MessageBox.Show("Cannot write voltage compensation data to end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                this.Close();
            }
        }
    }
}
