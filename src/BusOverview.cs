/*
 * Builds the bus overview window. The constructor first fills the per-device control lists, then
 * reads the gateway's status registers from Modbus unit 255. For each connected device at unit j +
 * 1, it reads holding and input registers and shows the device's type, switching mode, levels,
 * currents and power. Each device's type string decides which mode names its combo box offers and
 * whether one current box or three phase boxes appear. A second pass over device_order shows each
 * panel and picks a front image, giving the last position its own picture. A one-second timer is
 * started before any of this, and the four caught read failures stop it and close the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for BusOverview.xaml
    /// </summary>
    public partial class BusOverview : Window
    {
        /// <summary>
        /// Starts at 0 and is changed only by SetBUSWindowTimer and StopBUSWindowTimer below.
        /// </summary>
        private int Timer_flag = 0;
        /// <summary>
        /// Type strings of the connected devices, appended by the constructor in bus order from its
        /// devices_type argument. Its length therefore equals the connected-device count read from
        /// the gateway, not the 32 slots of the control lists.
        /// </summary>
        private readonly List<string> myDevices_type = new();
        /// <summary>
        /// Each control list starts empty and is filled by Add_BusOverview_Object_Lists, with
        /// device 1's control at index 0.
        /// </summary>
        private readonly List<WrapPanel> myDevices_wrappanel = new();
        private readonly List<Image> myDevices_image = new();
        /// <summary>
        /// Holds three boxes per device, so device n's entries start at 3 * (n - 1), unlike the
        /// one-per-device lists around it.
        /// </summary>
        private readonly List<TextBox> myDevices_alarm_descriptions_textbox = new();
        private readonly List<WrapPanel> myDevices_alarms_wrappanel = new();
        private readonly List<TextBox> myDevices_type_textbox = new();
        private readonly List<WrapPanel> myDevices_load_config_wrappanel = new();
        private readonly List<WrapPanel> myDevices_current_labels_wrappanel = new();
        private readonly List<TextBox> myDevices_current_L1_textbox = new();
        private readonly List<TextBox> myDevices_current_L2_textbox = new();
        private readonly List<TextBox> myDevices_current_L3_textbox = new();
        private readonly List<TextBox> myDevices_current_1P_textbox = new();
        private readonly List<TextBox> myDevices_real_power_textbox = new();


        /// <summary>
        /// Each entry's meaning is fixed by its position. The empty strings hold indexes 1 and 3,
        /// so "BUS Error" stays at index 4 and the last of the 12 entries sits at index 11.
        /// </summary>
        readonly string[] NRG_Alarm_descriptions = { "IXDALOR Reset", "", "Internal Error", "", "BUS Error", "Device Limit Error", "Device Conflict Error", "Termination Error", "Device Position Error", "Supply out of range Error", "Device Unconfigured Error", "Device Incompatible Error" };
        /// <summary>
        /// Eleven entries at indexes 0 to 10, with no empty gaps, so "Mains Loss" is index 0 and
        /// "Voltage compensation not possible" is index 10.
        /// </summary>
        readonly string[] SSR_Alarm_descriptions = { "Mains Loss", "Load Loss / SSR Open Circuit", "RG..N Short Circuit", "Voltage out of range", "Current out of range", "Frequency out of range", "Over-Tempeature pre-warning", "Tempeature out of range", "Load Deviation", "Soft Start current limit reached", "Voltage compensation not possible" };


        /// <summary>
        /// devices_type gives each connected device's type string by bus position. device_order
        /// gives, for each panel position, a code of 1, 2 or 3 that picks the front image; any
        /// other code leaves that panel untouched. devices_type must hold at least as many entries
        /// as both the connected-device count read from unit 255 and device_order, because both
        /// loops index it with the same j.
        /// </summary>
        public BusOverview(ushort[] Total_devices, ushort[] Device_types, string[] devices_type, List<int> device_order)
        {
            // Creates the named controls from the layout. Every later line reads them either by
            // field name or through the lists built from them.
            InitializeComponent();
            // The load-type choices of each device. Index positions follow LoadType_List's
            // declared order.
            Device_1_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_2_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_3_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_4_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_5_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_6_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_7_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_8_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_9_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_10_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_11_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_12_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_13_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_14_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_15_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_16_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_17_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_18_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_19_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_20_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_21_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_22_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_23_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_24_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_25_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_26_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_27_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_28_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_29_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_30_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_31_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));
            Device_32_Load_config_combobox.ItemsSource = Enum.GetValues(typeof(LoadType_List));

            // The timer runs from here on, through the list building and the reads below, which is
            // why every failure path stops it before closing the window.
            SetBUSWindowTimer();
            // Must come before the device loop, which indexes the lists by j. This call is what
            // sets lists_complete_flag to 1 and so enables the reads.
            Add_BusOverview_Object_Lists();

            if (lists_complete_flag == 1)
            {
                try
                {
                    // Reads six input registers from unit 255, starting at address 256. Entries 2
                    // to 5 fill the four count boxes, and entry 2, the connected-device count,
                    // also bounds the device loop: a count of 3 reads units 1, 2 and 3.
                    IXDALOR_ip_registers_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters(255, 256, 6);

                    Num_Connected_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[2]);
                    Correctly_Config_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[3]);
                    Incorrectly_Config_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[4]);
                    Unconfigured_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[5]);

                    // Device j is addressed as Modbus unit j + 1, so the first device is unit 1.
                    // The byte cast wraps above 255, so the count must stay below 256.
                    // devices_type and every per-device control list must hold at least
                    // IXDALOR_ip_registers_read[2] entries, or indexing throws
                    // ArgumentOutOfRangeException, which none of the catch blocks handle.
                    for (int j = 0; j < IXDALOR_ip_registers_read[2]; j++)
                    {
                        // Kept in bus order, so myDevices_type[j] and the controls at index j
                        // describe the same unit.
                        myDevices_type.Add(devices_type[j]);
                        myDevices_type_textbox[j].Text = devices_type[j];

                        if(devices_type[j] == "RGx1A..N")
                        {
                            // Holding register 112 is kept in Switching_mode_read until the switch
                            // that follows the type branches. Registers 130 and 113 go straight
                            // into the level and timebase controls.
                            Switching_mode_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 112, 1);
                            Control_level_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 130, 1);
                            // Debug.WriteLine calls are compiled only into debug builds, so
                            // release builds print nothing here.
                            System.Diagnostics.Debug.WriteLine(Control_level_read[0]);
                            myDevices_control_level_textbox[j].Text = Convert.ToString(Control_level_read[0]);
                            myDevices_control_level_slider[j].Value = Convert.ToInt16(Control_level_read[0]);
                            Timebase_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 113, 1);
                            myDevices_burst_timebase_textbox[j].Text = Convert.ToString(Timebase_setting_read[0]);
                            myDevices_burst_timebase_slider[j].Value = Convert.ToInt16(Timebase_setting_read[0]);
                        } else
                        {
                            Switching_mode_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 112, 1);
                            Control_level_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 130, 1);
                            System.Diagnostics.Debug.WriteLine(Control_level_read[0]);
                            myDevices_control_level_textbox[j].Text = Convert.ToString(Control_level_read[0]);
                            myDevices_control_level_slider[j].Value = Convert.ToInt16(Control_level_read[0]);
                            Timebase_setting_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 113, 1);
                            myDevices_burst_timebase_textbox[j].Text = Convert.ToString(Timebase_setting_read[0]);
                            myDevices_burst_timebase_slider[j].Value = Convert.ToInt16(Timebase_setting_read[0]);
                        }


                        if (devices_type[j] == "RGx1A..N")
                        {
                            // Clearing first makes the list hold exactly these five names,
                            // whatever the layout or an earlier fill put there. "External control"
                            // at position 0 lines up with register value 0.
                            myDevices_switching_mode_combobox[j].Items.Clear();
                            myDevices_switching_mode_combobox[j].Items.Add("External control");
                            myDevices_switching_mode_combobox[j].Items.Add("ON / OFF");
                            myDevices_switching_mode_combobox[j].Items.Add("Burst");
                            myDevices_switching_mode_combobox[j].Items.Add("Advanced Full Cycle");
                            myDevices_switching_mode_combobox[j].Items.Add("Distributed Full Cycle");

                            // Opacity 0 hides the phase labels while keeping their space, and the
                            // three phase boxes are collapsed in favour of the single current box.
                            myDevices_current_labels_wrappanel[j].Opacity = 0;
                            myDevices_current_L1_textbox[j].Visibility = System.Windows.Visibility.Collapsed;
                            myDevices_current_L2_textbox[j].Visibility = System.Windows.Visibility.Collapsed;
                            myDevices_current_L3_textbox[j].Visibility = System.Windows.Visibility.Collapsed;
                            myDevices_current_1P_textbox[j].Visibility = System.Windows.Visibility.Visible;

                            RMS_current_1P_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 11, 1);
                            Real_power_1P_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 13, 1);

                            // Register 11 is scaled as hundredths of an ampere, so 1234 gives
                            // "12.34 A". Register 13 is shown unscaled, so 1500 gives "1500 W".
                            myDevices_current_1P_textbox[j].Text = (RMS_current_1P_value[0] / 100.0).ToString("0.00") + " A";
                            myDevices_real_power_textbox[j].Text = Real_power_1P_value[0].ToString("0") + " W";
                        }
                        else if (devices_type[j] == "RGx1P..N")
                        {
                            // This list has no "External control" item but ends with "Phase
                            // Angle", so its positions are shifted by one against the register
                            // values: value 1 is position 0 here.
                            myDevices_switching_mode_combobox[j].Items.Clear();
                            myDevices_switching_mode_combobox[j].Items.Add("ON / OFF");
                            myDevices_switching_mode_combobox[j].Items.Add("Burst");
                            myDevices_switching_mode_combobox[j].Items.Add("Advanced Full Cycle");
                            myDevices_switching_mode_combobox[j].Items.Add("Distributed Full Cycle");
                            myDevices_switching_mode_combobox[j].Items.Add("Phase Angle");

                            myDevices_current_labels_wrappanel[j].Opacity = 0;
                            myDevices_current_L1_textbox[j].Visibility = System.Windows.Visibility.Collapsed;
                            myDevices_current_L2_textbox[j].Visibility = System.Windows.Visibility.Collapsed;
                            myDevices_current_L3_textbox[j].Visibility = System.Windows.Visibility.Collapsed;
                            myDevices_current_1P_textbox[j].Visibility = System.Windows.Visibility.Visible;

                            RMS_current_1P_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 11, 1);
                            Real_power_1P_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 13, 1);

                            myDevices_current_1P_textbox[j].Text = (RMS_current_1P_value[0] / 100.0).ToString("0.00") + " A";
                            myDevices_real_power_textbox[j].Text = Real_power_1P_value[0].ToString("0") + " W";
                        }
                        else if (devices_type[j] == "RGC2P..N")
                        {
                            // Holding register 106 becomes SelectedIndex, so 0 selects the first
                            // item. Only the two three-phase branches read this register.
                            Load_configuration_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 106, 1);
                            myDevices_load_config_wrappanel[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_load_config_combobox[j].SelectedIndex = Load_configuration_read[0]; ;
                            myDevices_switching_mode_combobox[j].Items.Clear();
                            myDevices_switching_mode_combobox[j].Items.Add("External control");
                            myDevices_switching_mode_combobox[j].Items.Add("ON / OFF");
                            myDevices_switching_mode_combobox[j].Items.Add("Burst");
                            myDevices_switching_mode_combobox[j].Items.Add("Advanced Full Cycle");
                            myDevices_switching_mode_combobox[j].Items.Add("Distributed Full Cycle");

                            myDevices_current_labels_wrappanel[j].Opacity = 1;
                            myDevices_current_L1_textbox[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_current_L2_textbox[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_current_L3_textbox[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_current_1P_textbox[j].Visibility = System.Windows.Visibility.Collapsed;

                            // The three phase currents come from consecutive input registers 11 to
                            // 13 and power comes from register 17, unlike the single-phase
                            // branches, which read power at register 13.
                            RMS_current_L1_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 11, 1);
                            RMS_current_L2_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 12, 1);
                            RMS_current_L3_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 13, 1);
                            Real_power_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 17, 1);

                            myDevices_current_L1_textbox[j].Text = (RMS_current_L1_value[0] / 100.0).ToString("0.00");
                            myDevices_current_L2_textbox[j].Text = (RMS_current_L2_value[0] / 100.0).ToString("0.00");
                            myDevices_current_L3_textbox[j].Text = (RMS_current_L3_value[0] / 100.0).ToString("0.00");
                            // Register 17 is scaled as tens of watts, so 250 gives "2500 W". The
                            // phase currents carry no unit suffix, unlike the single-phase box.
                            myDevices_real_power_textbox[j].Text = (Real_power_value[0] * 10.0).ToString("0") + " W";

                        }
                        else if (devices_type[j] == "RGC3P..N")
                        {
                            Load_configuration_read = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters((byte)(j + 1), 106, 1);
                            myDevices_load_config_wrappanel[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_load_config_combobox[j].SelectedIndex = Load_configuration_read[0]; ;
                            myDevices_switching_mode_combobox[j].Items.Clear();
                            myDevices_switching_mode_combobox[j].Items.Add("External control");
                            myDevices_switching_mode_combobox[j].Items.Add("ON / OFF");
                            myDevices_switching_mode_combobox[j].Items.Add("Burst");
                            myDevices_switching_mode_combobox[j].Items.Add("Advanced Full Cycle");
                            myDevices_switching_mode_combobox[j].Items.Add("Distributed Full Cycle");
                            myDevices_switching_mode_combobox[j].Items.Add("Phase Angle");

                            myDevices_current_labels_wrappanel[j].Opacity = 1;
                            myDevices_current_L1_textbox[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_current_L2_textbox[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_current_L3_textbox[j].Visibility = System.Windows.Visibility.Visible;
                            myDevices_current_1P_textbox[j].Visibility = System.Windows.Visibility.Collapsed;

                            RMS_current_L1_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 11, 1);
                            RMS_current_L2_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 12, 1);
                            RMS_current_L3_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 13, 1);
                            Real_power_value = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadInputRegisters((byte)(j + 1), 17, 1);

                            myDevices_current_L1_textbox[j].Text = (RMS_current_L1_value[0] / 100.0).ToString("0.00");
                            myDevices_current_L2_textbox[j].Text = (RMS_current_L2_value[0] / 100.0).ToString("0.00");
                            myDevices_current_L3_textbox[j].Text = (RMS_current_L3_value[0] / 100.0).ToString("0.00");
                            myDevices_real_power_textbox[j].Text = (Real_power_value[0] * 10.0).ToString("0") + " W";
                        }

                        // Selects by item text, so the same register value selects the right item
                        // whichever type list was filled above. Mode 0 also collapses the
                        // control-level panel, and mode 2 shows the burst-timebase panel. A value
                        // with no case, such as 6, changes nothing here.
                        switch (Switching_mode_read[0])
                        {
                            case 0:
                                myDevices_switching_mode_combobox[j].SelectedValue = "External control";
                                myDevices_control_level_wrappanel[j].Visibility = System.Windows.Visibility.Collapsed;
                                break;
                            case 1:
                                myDevices_switching_mode_combobox[j].SelectedValue = "ON / OFF";
                                break;
                            case 2:
                                myDevices_switching_mode_combobox[j].SelectedValue = "Burst";
                                myDevices_burst_timebase_wrappanel[j].Visibility = System.Windows.Visibility.Visible;
                                break;
                            case 3:
                                myDevices_switching_mode_combobox[j].SelectedValue = "Advanced Full Cycle";
                                break;
                            case 4:
                                myDevices_switching_mode_combobox[j].SelectedValue = "Distributed Full Cycle";
                                break;
                            case 5:
                                myDevices_switching_mode_combobox[j].SelectedValue = "Phase Angle";
                                break;
                        }
                    }

                    // Holding register 1 of unit 255 decides the auto-addressing checkbox state
                    // below.
                    Auto_Config_Flag = ((MainWindow)System.Windows.Application.Current.MainWindow).master.ReadHoldingRegisters(255, 1, 1);
                }
                catch (SocketException ex)
                {
                    // All four catch blocks run the same steps. Each marks the connection down
                    // both here and on the main window, stops the timer, warns the user, lets the
                    // main window show its connection options again, and closes this window.
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    Console.WriteLine("SlaveException: {0}", ex);
                    System.Windows.MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    // Close inside the constructor, followed by return, skips the checkbox and
                    // image steps below, and Device_connected_flag stays 0.
                    Close();
                    return;
                }
                catch (NModbus.SlaveException ex)
                {
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    Console.WriteLine("SlaveException: {0}", ex);
                    System.Windows.MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Close();
                    return;
                }
                catch (IOException ex)
                {
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    Console.WriteLine("SlaveException: {0}", ex);
                    System.Windows.MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Close();
                    return;
                }
                catch (InvalidOperationException ex)
                {
                    Device_connected_flag = 0;
                    StopBUSWindowTimer();
                    Console.WriteLine("SlaveException: {0}", ex);
                    System.Windows.MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Device_connected_flag = 0;
                    ((MainWindow)System.Windows.Application.Current.MainWindow).Change_connection_options(true);
                    Close();
                    return;
                }
            }

            // Auto_Config_Flag is read at the end of the try block above, so a connection failure
            // there takes the same close path as the device reads.
            // Only the values 1 and 3 change the checkbox. Any other value leaves the state
            // defined in the layout.
            if (Auto_Config_Flag[0] == 1)
            {
                // With a value of 1, the box is unchecked and left for the user to change.
                Auto_Addressing_Command.IsChecked = false;
                Auto_Addressing_Command.IsEnabled = true;
            }
            else if (Auto_Config_Flag[0] == 3)
            {
                // With a value of 3, the box is checked and locked.
                Auto_Addressing_Command.IsChecked = true;
                Auto_Addressing_Command.IsEnabled = false;
            }

            // This loop runs over device_order rather than the connected-device count. A panel is
            // shown for each entry coded 1 to 3, even if the loop above read fewer devices.
            for (int j = 0; j < device_order.Count; j++)
            {
                System.Diagnostics.Debug.WriteLine("Device order: " + device_order[j].ToString());
                System.Diagnostics.Debug.WriteLine("Device type: " + devices_type[j]);

                switch (device_order[j])
                {
                    case 1:
                        myDevices_wrappanel[j].Visibility = System.Windows.Visibility.Visible;

                        // Only the final position gets a last-device picture; with 3 entries, that
                        // is j = 2. Codes 2 and 3 load the same pictures and differ only in their
                        // right margin.
                        if (j == ( device_order.Count - 1))
                            myDevices_image[j].Source = new BitmapImage(new Uri(@"pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_front_FullBus_lastdev.png"));
                        else
                            myDevices_image[j].Source = new BitmapImage(new Uri(@"pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_front_FullBus.png"));

                        // All three codes share the left margin of -20. The right margins are 10
                        // for code 1, 5 for code 2 and 0 for code 3.
                        myDevices_image[j].Margin = new Thickness(-20, 0, 10, 0);
                        break;

                    case 2:
                        myDevices_wrappanel[j].Visibility = System.Windows.Visibility.Visible;

                        if (j == (device_order.Count - 1))
                            myDevices_image[j].Source = new BitmapImage(new Uri(@"pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_FullBus_lastdev.png"));
                        else
                            myDevices_image[j].Source = new BitmapImage(new Uri(@"pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_FullBus_1.png"));
                        
                        myDevices_image[j].Margin = new Thickness(-20, 0, 5, 0);
                        break;

                    case 3:
                        myDevices_wrappanel[j].Visibility = System.Windows.Visibility.Visible;

                        if (j == (device_order.Count - 1))
                            myDevices_image[j].Source = new BitmapImage(new Uri(@"pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_FullBus_lastdev.png"));
                        else
                            myDevices_image[j].Source = new BitmapImage(new Uri(@"pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_FullBus_1.png"));

                        myDevices_image[j].Margin = new Thickness(-20, 0, 0, 0);
                        break;
                }
            }
            // Reached only when none of the catch blocks ran, since they set 0 and return instead.
            Device_connected_flag = 1;
        }

        /// <summary>
        /// Starts a repeating one-second timer whose Elapsed event calls OnTimedEvent. With no
        /// SynchronizingObject set, System.Timers.Timer raises that event on a thread-pool thread,
        /// not on the window's UI thread.
        /// </summary>
        public void SetBUSWindowTimer()
        {
            // Calling this twice replaces BUSWindow_timer without stopping the earlier timer, which
            // keeps firing.
            BUSWindow_timer = new System.Timers.Timer(1000);
            BUSWindow_timer.Elapsed += OnTimedEvent;
            BUSWindow_timer.AutoReset = true;
            // Setting Enabled to true starts the count, so the first event fires about a second
            // later, not at once.
            BUSWindow_timer.Enabled = true;
            // Timer_flag records whether the timer is running, so other code can check it without
            // touching BUSWindow_timer.
            Timer_flag = 1;
        }

        /// <summary>
        /// Stops the timer currently held in BUSWindow_timer and clears Timer_flag. The
        /// constructor's failure paths call it before closing the window.
        /// </summary>
        public void StopBUSWindowTimer()
        {
            // AutoReset is cleared as well as Stop being called, so if the timer were enabled
            // again later it would fire once rather than repeat.
            BUSWindow_timer.AutoReset = false;
            BUSWindow_timer.Stop();
            Timer_flag = 0;
        }


    }
}
