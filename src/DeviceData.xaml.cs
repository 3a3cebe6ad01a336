/*
 * Code-behind for a device window that reads one Modbus device's holding registers through the
 * main window's shared `master` and shows them in text boxes, sliders, a combo box and checkboxes.
 * Which registers are read, which switching modes are offered and which panels are shown all
 * depend on the device type string passed to the constructor. Once every read succeeds, both this
 * window's and the main window's connection flags are set, and a one-second timer starts that
 * raises `OnTimedEvent`. A bus failure during setup, or later in `Restore_rejected_entry`, runs
 * the same steps: clear both flags, stop the timer, warn the user, call
 * `Change_connection_options(true)` on the main window, and close this window.
 */
using System.Diagnostics;
using System.Net.Sockets;
using System;
using System.IO;
using System.Windows;
using Timer = System.Timers.Timer;
using System.Windows.Media.Imaging;
using NModbus;

namespace DalbeVio
{
    public partial class DeviceData

    {
        private int TEACH_flag = 0;                                             //flag to indicate whether a TEACH command has been issued and is currently waiting for value update
        /// <summary>
        /// Eleven fixed alarm texts, set once here and never reassigned, since the field is
        /// readonly.
        /// </summary>
        private readonly string[] Alarm_descriptions = {"Mains Loss", "Load Loss / SSR Open Circuit", "RG..N Short Circuit", "Voltage out of range", "Current out of range", "Frequency out of range", "Over-Tempeature pre-warning", "Tempeature out of range", "Load Deviation", "Soft Start current limit reached", "Voltage compensation not possible"};
        private int Alarm_count = 0;                                            //a counter variable to count the number of active alarms (to be shown as tooltip)
        private int Timer_flag = 0;                                                //a flag variable indicating that the timer is active
        /// <summary>
        /// Separate from the main window's field of the same name, but every path in this class
        /// that sets one also sets the other to the same value.
        /// </summary>
        private int Device_connected_flag = 0;                                                //a flag variable indicating whether a device is connected
        /// <summary>
        /// Assigned only in the constructor. It is compared against four literal type strings; any
        /// other value skips all four type-specific branches and is handled by the generic else
        /// branches instead.
        /// </summary>
        private readonly string device_type = "";                                           //string variable to store the type of the device

        /// <summary>
        /// The controls are written only after `InitializeComponent` and `ConnectNamedControls`
        /// have run, because the register reads below write straight into them.
        /// </summary>
        public DeviceData(int Device_ID, string Device_Type)
        {
            device_type = Device_Type;
            device_ID = Device_ID;
            InitializeComponent();
            ConnectNamedControls();

            // All the reads share one try block. The first failed read skips everything after it,
            // including the flag updates and the timer start, and goes to the matching catch.
            try
            {
                // RGx1A..N reads only switching mode (112), control level (130) and burst timebase
                // (113) and hides voltage compensation. Every other type also reads soft-start
                // time (107), soft-start off-time (108), soft-start current (109) and voltage
                // compensation (114).
                if (device_type == "RGx1A..N")
                {
                    // `ReadHoldingRegisters` takes the slave address as a byte, a start register
                    // and a count. With count 1 it returns a one-element ushort array, so each
                    // value below is taken from index 0.
                    Switching_mode_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 112, 1);

                    Control_level_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 130, 1);
                    Debug.WriteLine(Control_level_read[0]);
                    Control_level_setting.Text = Convert.ToString(Control_level_read[0]);
                    Control_level_slider_setting.Value = Convert.ToInt16(Control_level_read[0]);

                    Timebase_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 113, 1);
                    Burst_timebase_setting.Text = Convert.ToString(Timebase_setting_read[0]);
                    Burst_timebase_slider_setting.Value = Convert.ToInt16(Timebase_setting_read[0]);

                    Voltage_compensation_options.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Switching_mode_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 112, 1);

                    Control_level_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 130, 1);
                    Debug.WriteLine(Control_level_read[0]);
                    Control_level_setting.Text = Convert.ToString(Control_level_read[0]);
                    Control_level_slider_setting.Value = Convert.ToInt16(Control_level_read[0]);

                    Timebase_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 113, 1);
                    Burst_timebase_setting.Text = Convert.ToString(Timebase_setting_read[0]);
                    Burst_timebase_slider_setting.Value = Convert.ToInt16(Timebase_setting_read[0]);

                    Softstart_time_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 107, 1);
                    // Register 107 holds tenths, so the shown value is the raw count divided by
                    // 10; for example 25 is shown as "2.5".
                    Softstart_time_setting.Text = (Softstart_time_setting_read[0] / 10.0).ToString("0.0");

                    Softstart_current_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 109, 1);
                    // Register 109 holds hundredths; for example 150 is shown as "1.50".
                    Softstart_current_setting.Text = (Softstart_current_setting_read[0] / 100.0).ToString("0.00");
                    
                    Softstart_OFFtimeto_setting_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 108, 1);
                    // Register 108 is scaled in tenths, like the soft-start time.
                    Softstart_OFFtimeto_setting.Text = (Softstart_OFFtimeto_setting_read[0] / 10.0).ToString("0.0");

                    Voltage_compensation_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 114, 1);
                    Voltage_compensation_setting.Text = Convert.ToString(Voltage_compensation_read[0]);

                    // A checkbox is only ever set to true here. When both soft-start registers are
                    // zero, or compensation is zero, the box keeps whatever state it had from the
                    // XAML. Either soft-start register being nonzero is enough to tick the
                    // soft-start box.
                    if (Softstart_time_setting_read[0] > 0) Softstart_checkbox.IsChecked = true;
                    if (Softstart_current_setting_read[0] > 0) Softstart_checkbox.IsChecked = true;
                    if (Voltage_compensation_read[0] > 0) Voltagecompensation_checkbox.IsChecked = true;
                }


                // The two single-phase types read alarm limits from 64–70 and TEACH values from
                // 60–62. Every other type takes the else branch: it reads load configuration at
                // 106, alarm limits at 71–81 with separate L1/L2/L3 currents, and TEACH values at
                // 60–66. So addresses 64–66 hold alarm limits on one family and TEACH values on
                // the other.
                if (device_type == "RGx1P..N" || device_type == "RGx1A..N")
                {
                    Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 64, 1);
                    Voltage_limit_over.Text = Convert.ToString(Voltage_alarm_over_read[0]);

                    Voltage_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                    Voltage_limit_under.Text = Convert.ToString(Voltage_alarm_under_read[0]);

                    Current_alarm_1P_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 66, 1);
                    // Current and frequency limits are stored in hundredths; for example a raw
                    // 1234 is shown as "12.34".
                    Current_limit_1P_over.Text = (Current_alarm_1P_over_read[0] / 100.0).ToString("0.00");

                    Current_alarm_1P_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 67, 1);
                    Current_limit_1P_under.Text = (Current_alarm_1P_under_read[0] / 100.0).ToString("0.00");

                    Frequency_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 68, 1);
                    Frequency_limit_over.Text = (Frequency_alarm_over_read[0] / 100.0).ToString("0.00");

                    Frequency_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 69, 1);
                    Frequency_limit_under.Text = (Frequency_alarm_under_read[0] / 100.0).ToString("0.00");

                    Over_temp_pre_warning_alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 70, 1);
                    Over_temp_pre_warn.Text = Convert.ToString(Over_temp_pre_warning_alarm_read[0]);

                    // Only the TEACH values are read here; no control is filled from them.
                    TEACH_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                    TEACH_voltage_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                    TEACH_load_deviation_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 62, 1);
                }
               
                else
                {
                    Load_configuration_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 106, 1);
                    // The raw register value is used directly as the list index, so 0 selects the
                    // first entry of the load configuration list.
                    Load_config_combobox.SelectedIndex = Load_configuration_read[0];

                    Voltage_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 71, 1);
                    Voltage_limit_over.Text = Convert.ToString(Voltage_alarm_over_read[0]);

                    Voltage_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 72, 1);
                    Voltage_limit_under.Text = Convert.ToString(Voltage_alarm_under_read[0]);

                    Current_alarm_L1_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 73, 1);
                    Current_limit_L1_over.Text = (Current_alarm_L1_over_read[0] / 100.0).ToString("0.00");

                    Current_alarm_L1_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 74, 1);
                    Current_limit_L1_under.Text = (Current_alarm_L1_under_read[0] / 100.0).ToString("0.00");

                    Current_alarm_L2_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 75, 1);
                    Current_limit_L2_over.Text = (Current_alarm_L2_over_read[0] / 100.0).ToString("0.00");

                    Current_alarm_L2_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 76, 1);
                    Current_limit_L2_under.Text = (Current_alarm_L2_under_read[0] / 100.0).ToString("0.00");

                    Current_alarm_L3_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 77, 1);
                    Current_limit_L3_over.Text = (Current_alarm_L3_over_read[0] / 100.0).ToString("0.00");

                    Current_alarm_L3_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 78, 1);
                    Current_limit_L3_under.Text = (Current_alarm_L3_under_read[0] / 100.0).ToString("0.00");

                    Frequency_alarm_over_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 79, 1);
                    Frequency_limit_over.Text = (Frequency_alarm_over_read[0] / 100.0).ToString("0.00");

                    Frequency_alarm_under_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 80, 1);
                    Frequency_limit_under.Text = (Frequency_alarm_under_read[0] / 100.0).ToString("0.00");

                    Over_temp_pre_warning_alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 81, 1);
                    Over_temp_pre_warn.Text = Convert.ToString(Over_temp_pre_warning_alarm_read[0]);

                    // On this family, current and voltage alternate per line: voltages sit at the
                    // even registers 60, 62 and 64, currents at 61, 63 and 65, and the load
                    // deviation at 66.
                    TEACH_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 61, 1);
                    TEACH_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                    TEACH_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 65, 1);
                    TEACH_voltage_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 60, 1);
                    TEACH_voltage_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 62, 1);
                    TEACH_voltage_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 64, 1);
                    TEACH_load_deviation_3P_value = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 66, 1);
                }

                

                // This tests the parameter `Device_Type`, which holds the same value as the
                // `device_type` field. In each branch, `Alarm_Recovery_Mode_read` is filled
                // (register 63 on single-phase types, 70 on the RGC types) just before
                // `Set_Alarm_Recovery_mode` is called.
                if (Device_Type == "RGx1A..N")
                {
                    Alarm_Recovery_Mode_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                    Set_Alarm_Recovery_mode();
                    Set_Data_Fields_visibility(device_type);

                    // The item list is rebuilt for each type, and only these texts can be matched
                    // by the `SelectedValue` strings in the switch below. RGx1A..N and RGC2P..N
                    // lack "Phase Angle", and RGx1P..N lacks "External control".
                    Switching_mode_combobox.Items.Clear();
                    Switching_mode_combobox.Items.Add("External control");
                    Switching_mode_combobox.Items.Add("ON / OFF");
                    Switching_mode_combobox.Items.Add("Burst");
                    Switching_mode_combobox.Items.Add("Advanced Full Cycle");
                    Switching_mode_combobox.Items.Add("Distributed Full Cycle");
                    // The soft-start controls are visible only for RGx1P..N. Here they are hidden
                    // but still take up layout space, because they are set to Hidden rather than
                    // Collapsed.
                    Softstart_label.Visibility = Visibility.Hidden;
                    Softstart_checkbox.Visibility = Visibility.Hidden;
                }
                else if (Device_Type == "RGx1P..N")
                {
                    Alarm_Recovery_Mode_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 63, 1);
                    Set_Alarm_Recovery_mode();
                    Set_Data_Fields_visibility(device_type);

                    Switching_mode_combobox.Items.Clear();
                    Switching_mode_combobox.Items.Add("ON / OFF");
                    Switching_mode_combobox.Items.Add("Burst");
                    Switching_mode_combobox.Items.Add("Advanced Full Cycle");
                    Switching_mode_combobox.Items.Add("Distributed Full Cycle");
                    Switching_mode_combobox.Items.Add("Phase Angle");
                    Softstart_label.Visibility = Visibility.Visible;
                    Softstart_checkbox.Visibility = Visibility.Visible;
                }
                       
                else if (Device_Type == "RGC2P..N")
                {
                    // Register 106 was already read in the three-phase else branch above. This
                    // branch reads it again and makes the load configuration panel visible.
                    Load_configuration_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 106, 1);
                    Load_config_options.Visibility = Visibility.Visible;

                    Alarm_Recovery_Mode_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 70, 1);
                    Set_Alarm_Recovery_mode();
                    Set_Data_Fields_visibility(device_type);

                    Switching_mode_combobox.Items.Clear();
                    Switching_mode_combobox.Items.Add("External control");
                    Switching_mode_combobox.Items.Add("ON / OFF");
                    Switching_mode_combobox.Items.Add("Burst");
                    Switching_mode_combobox.Items.Add("Advanced Full Cycle");
                    Switching_mode_combobox.Items.Add("Distributed Full Cycle");
                    Softstart_label.Visibility = Visibility.Hidden;
                    Softstart_checkbox.Visibility = Visibility.Hidden;
                }
                else if (Device_Type == "RGC3P..N")
                {
                    Load_configuration_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 106, 1);
                    Load_config_options.Visibility = Visibility.Visible;

                    Alarm_Recovery_Mode_read = ((MainWindow)Application.Current.MainWindow).master.ReadHoldingRegisters((byte)device_ID, 70, 1);
                    Set_Alarm_Recovery_mode();
                    Set_Data_Fields_visibility(device_type);

                    Switching_mode_combobox.Items.Clear();
                    Switching_mode_combobox.Items.Add("External control");
                    Switching_mode_combobox.Items.Add("ON / OFF");
                    Switching_mode_combobox.Items.Add("Burst");
                    Switching_mode_combobox.Items.Add("Advanced Full Cycle");
                    Switching_mode_combobox.Items.Add("Distributed Full Cycle");
                    Switching_mode_combobox.Items.Add("Phase Angle");
                    Softstart_label.Visibility = Visibility.Hidden;
                    Softstart_checkbox.Visibility = Visibility.Hidden;
                }    

                // Maps the raw switching-mode register to its combo box text. Mode 0 also
                // collapses the control level panel, and mode 2 shows the burst timebase panel.
                // Raw values above 5 match no case, so neither the selection nor any panel
                // changes.
                switch (Switching_mode_read[0])
                {
                    case 0:
                        Switching_mode_combobox.SelectedValue = "External control";
                        Control_level_options.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        Switching_mode_combobox.SelectedValue = "ON / OFF";
                        break;
                    case 2:
                        Switching_mode_combobox.SelectedValue = "Burst";
                        Burst_timebase_options.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        Switching_mode_combobox.SelectedValue = "Advanced Full Cycle";
                        break;
                    case 4:
                        Switching_mode_combobox.SelectedValue = "Distributed Full Cycle";
                        break;
                    case 5:
                        Switching_mode_combobox.SelectedValue = "Phase Angle";
                        break;
                }

                Device_name.Text = "Device " + device_ID + " Data";
                // The image depends on the family: both single-phase types share one picture and
                // both RGC types share another. The pack URI loads a resource built into the
                // application assembly. An unmatched type gets no image.
                if (device_type == "RGx1A..N" || device_type == "RGx1P..N") Device_image.Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_standalone.png"));
                else if (device_type == "RGC2P..N" || device_type == "RGC3P..N") Device_image.Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_standalone.png"));
                Device_type_output.Text = device_type;

                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 1;
                // Both connection flags are set only here, after every read above has succeeded.
                Device_connected_flag = 1;

                // The timer is started last, so `OnTimedEvent` cannot fire while the window is
                // still being filled.
                SetDeviceWindowTimer();
            }
            catch (SocketException ex)
            {
                // All four catch blocks run the same steps. Each covers one failure kind from the
                // bus reads: socket, I/O, invalid operation, or a Modbus slave exception reply.
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                // `Close` runs while the constructor is still executing, which ends this window
                // instead of leaving it half-filled.
                Close();
            }
            catch (IOException ex)
            {
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Close();
            }
            catch (InvalidOperationException ex)
            {
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Close();
            }   
            catch (SlaveException ex)
            {
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Close();
            }        


        }

        /// <summary>
        /// timer to call the function to read values from the device, triggered at 1Hz
        /// </summary>
        public void SetDeviceWindowTimer()
        {
            // A `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, not the UI thread,
            // so a handler that touches controls has to go through the dispatcher. The interval is
            // 1000 ms, which is 1 Hz.
            DeviceWindow_timer = new Timer(1000);
            DeviceWindow_timer.Elapsed += OnTimedEvent;
            // With `AutoReset` true, the event repeats every second until `StopDeviceWindowTimer`
            // is called.
            DeviceWindow_timer.AutoReset = true;
            DeviceWindow_timer.Enabled = true;
            // `Timer_flag` tracks whether the timer is running: it is set to 1 here and back to 0
            // in `StopDeviceWindowTimer`.
            Timer_flag = 1;
        }

        /// <summary>
        /// stop the timer
        /// </summary>
        public void StopDeviceWindowTimer()
        {
            // DeviceWindow_timer is null when the constructor fails before SetDeviceWindowTimer, so
            // the check is needed.
            if (DeviceWindow_timer != null)
            {
                // Clearing `AutoReset` and then calling `Stop` prevents further ticks. An
                // `Elapsed` call already queued on the thread pool can still run after this.
                DeviceWindow_timer.AutoReset = false;
                DeviceWindow_timer.Stop();
            }
            // The flag is cleared even when no timer was ever created.
            Timer_flag = 0;
        }   

        /// <summary>
        /// Runs the read that refills a box after a rejected entry. A bus failure there takes the
        /// same path as a failed read in the constructor: both windows are marked disconnected,
        /// the timer stops and this window closes.
        /// </summary>
        private void Restore_rejected_entry(Action read_back)
        {
            // Only the four bus failure types are caught. Any other exception from the delegate
            // passes up to the caller.
            try
            {
                // The delegate runs synchronously on the calling thread, so any control updates it
                // makes happen before this method returns.
                read_back();
            }
            catch (Exception ex) when (ex is SocketException || ex is IOException || ex is InvalidOperationException || ex is SlaveException)
            {
                Device_connected_flag = 0;
                StopDeviceWindowTimer();
                Console.WriteLine("SlaveException: {0}", ex);
                MessageBox.Show("Cannot read data from the end-device." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                Close();
            }
        }

    }
}
