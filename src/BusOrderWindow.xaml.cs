using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace DalbeVio;

/// <summary>
/// Interaction logic for BusOrderWindow.xaml
/// </summary>
public partial class BusOrderWindow : Window {
    int RGx1_devices = 0, RGC2P_devices = 0, RGC3P_devices = 0;
    private readonly int RGx1_selected;
    private readonly int RGC2P_selected;
    private readonly int RGC3P_selected;
    private readonly int total_devices = 0;

    private bool changing_dropdowns = false;
    private string Combobox_selected_value = "";
    private string Combobox_selected_old = "";
    private readonly List<ComboBox> myDevices_type = [];

    public BusOrderWindow() {
        InitializeComponent();
        Add_myDevices_types();

        RGx1_selected = Math.Max(0, ((MainWindow)Application.Current.MainWindow).Combo_RGx1.SelectedIndex);
        RGC2P_selected = Math.Max(0, ((MainWindow)Application.Current.MainWindow).Combo_RGC2P.SelectedIndex);
        RGC3P_selected = Math.Max(0, ((MainWindow)Application.Current.MainWindow).Combo_RGC3P.SelectedIndex);

        // Set absolute value which does not get changed for whatever reason
        RGx1_devices = RGx1_selected;
        RGC2P_devices = RGC2P_selected;
        RGC3P_devices = RGC3P_selected;

        total_devices = RGx1_selected + RGC2P_selected + RGC3P_selected;

#if DEBUG
        Debug.WriteLine("Initialising window");
        Debug.WriteLine("RGx1 devices: " + RGx1_devices.ToString());
        Debug.WriteLine("RGC2 devices: " + RGC2P_devices.ToString());
        Debug.WriteLine("RGC3 devices: " + RGC3P_devices.ToString());
#endif
    }

    private void Cancel_Click(object sender, RoutedEventArgs e) {
        try {
            // Do not want to lose configuration of BUS
            Close();
            ((MainWindow)Application.Current.MainWindow).Show();
            ((MainWindow)Application.Current.MainWindow).Opacity = 1;
        }
        catch {
        }
    }

    public void Add_myDevices_types() {
        myDevices_type.Clear();
        myDevices_type.Add(Device_1_type);
        myDevices_type.Add(Device_2_type);
        myDevices_type.Add(Device_3_type);
        myDevices_type.Add(Device_4_type);
        myDevices_type.Add(Device_5_type);
        myDevices_type.Add(Device_6_type);
        myDevices_type.Add(Device_7_type);
        myDevices_type.Add(Device_8_type);
        myDevices_type.Add(Device_9_type);
        myDevices_type.Add(Device_10_type);
        myDevices_type.Add(Device_11_type);
        myDevices_type.Add(Device_12_type);
        myDevices_type.Add(Device_13_type);
        myDevices_type.Add(Device_14_type);
        myDevices_type.Add(Device_15_type);
        myDevices_type.Add(Device_16_type);
        myDevices_type.Add(Device_17_type);
        myDevices_type.Add(Device_18_type);
        myDevices_type.Add(Device_19_type);
        myDevices_type.Add(Device_20_type);
        myDevices_type.Add(Device_21_type);
        myDevices_type.Add(Device_22_type);
        myDevices_type.Add(Device_23_type);
        myDevices_type.Add(Device_24_type);
        myDevices_type.Add(Device_25_type);
        myDevices_type.Add(Device_26_type);
        myDevices_type.Add(Device_27_type);
        myDevices_type.Add(Device_28_type);
        myDevices_type.Add(Device_29_type);
        myDevices_type.Add(Device_30_type);
        myDevices_type.Add(Device_31_type);
        myDevices_type.Add(Device_32_type);
    }
    
    private void Update_BlankSelection() {
        if (Combobox_selected_old == "RGx1A..N")
            RGx1_devices++;
        else if (Combobox_selected_old == "RGx1P..N")
            RGx1_devices++;
        else if (Combobox_selected_old == "RGC2P..N")
            RGC2P_devices++;
        else if (Combobox_selected_old == "RGC3P..N")
            RGC3P_devices++;

        for (int x = 0; x < total_devices; x++) {
            Combobox_selected_value = (string)myDevices_type[x].SelectedValue;
            // Reset values which are available for selection
            myDevices_type[x].Items.Clear();
            myDevices_type[x].Items.Add("");

            // Give RGx1 options
            if (RGx1_devices > 0 || Combobox_selected_value == "RGx1A..N" || Combobox_selected_value == "RGx1P..N") {
                myDevices_type[x].Items.Add("RGx1A..N");
                myDevices_type[x].Items.Add("RGx1P..N");
            }
            // Set RGC2P devices
            if (RGC2P_devices > 0 || Combobox_selected_value == "RGC2P..N")
                myDevices_type[x].Items.Add("RGC2P..N");
            // Set RGC3P devices
            if (RGC3P_devices > 0 || Combobox_selected_value == "RGC3P..N")
                myDevices_type[x].Items.Add("RGC3P..N");

            // Retain original value within the selection dropdown - This eliminates a glitch where the selection resets when choosing or the original
            myDevices_type[x].SelectedValue = Combobox_selected_value;
        }
    }


    private void Update_RGx1Selection() {
        if (Combobox_selected_old == "RGx1A..N")
            RGx1_devices++;
        else if (Combobox_selected_old == "RGx1P..N")
            RGx1_devices++;
        else if (Combobox_selected_old == "RGC2P..N")
            RGC2P_devices++;
        else if (Combobox_selected_old == "RGC3P..N")
            RGC3P_devices++;

        RGx1_devices--;

        // The loop also runs when the old choice was another type, so that type's freed option
        // comes back to the other dropdowns.
        if (RGx1_devices == 0 || Combobox_selected_old == "RGC2P..N" || Combobox_selected_old == "RGC3P..N") {
            for (int x = 0; x < total_devices; x++) {
                Combobox_selected_value = (string)myDevices_type[x].SelectedValue;
                // Reset values which are available for selection
                myDevices_type[x].Items.Clear(); // Remove RGx1 selection so everything becomes unselectable
                myDevices_type[x].Items.Add("");

                // Give appropriate selection
                if (RGx1_devices > 0 || Combobox_selected_value == "RGx1A..N" || Combobox_selected_value == "RGx1P..N") {
                    myDevices_type[x].Items.Add("RGx1A..N");
                    myDevices_type[x].Items.Add("RGx1P..N");
                }

                // Set RGC2P devices
                if (RGC2P_devices > 0 || Combobox_selected_value == "RGC2P..N")
                    myDevices_type[x].Items.Add("RGC2P..N");

                // Set RGC3P devices
                if (RGC3P_devices > 0 || Combobox_selected_value == "RGC3P..N")
                    myDevices_type[x].Items.Add("RGC3P..N");

                // Retain original value within the selection dropdown - This eliminates a glitch where the selection resets when choosing or the original
                myDevices_type[x].SelectedValue = Combobox_selected_value;
            }
        }
    }


    private void Update_RGC2PSelection() {
        if (Combobox_selected_old == "RGx1A..N" || Combobox_selected_old == "RGx1P..N")
            RGx1_devices++;
        else if (Combobox_selected_old == "RGC3P..N")
            RGC3P_devices++;

        RGC2P_devices--;

        if (RGC2P_devices == 0 || Combobox_selected_old == "RGx1A..N" || Combobox_selected_old == "RGx1P..N" || Combobox_selected_old == "RGC3P..N") {
            for (int x = 0; x < total_devices; x++) {
                Combobox_selected_value = (string)myDevices_type[x].SelectedValue;
                // Reset values which are available for selection
                myDevices_type[x].Items.Clear();
                myDevices_type[x].Items.Add("");

                // Give RGx1 options if necessary
                if (RGx1_devices > 0 || Combobox_selected_value == "RGx1A..N" || Combobox_selected_value == "RGx1P..N") {
                    myDevices_type[x].Items.Add("RGx1A..N");
                    myDevices_type[x].Items.Add("RGx1P..N");
                }

                // Give RGC2P selection if RGC2P devices remain or is what is selected
                if (RGC2P_devices > 0 || Combobox_selected_value == "RGC2P..N")
                    myDevices_type[x].Items.Add("RGC2P..N");

                // Set RGC3P devices
                if (RGC3P_devices > 0 || Combobox_selected_value == "RGC3P..N")
                    myDevices_type[x].Items.Add("RGC3P..N");

                // Retain original value within the selection dropdown - This eliminates a glitch where the selection resets when choosing or the original
                myDevices_type[x].SelectedValue = Combobox_selected_value;
            }
        }
    }


    private void Update_RGC3PSelection() {
        if (Combobox_selected_old == "RGx1A..N" || Combobox_selected_old == "RGx1P..N")
            RGx1_devices++;
        else if (Combobox_selected_old == "RGC2P..N")
            RGC2P_devices++;

        RGC3P_devices--;

        if (RGC3P_devices == 0 || Combobox_selected_old == "RGx1A..N" || Combobox_selected_old == "RGx1P..N" || Combobox_selected_old == "RGC2P..N") {
            for (int x = 0; x < total_devices; x++) {
                Combobox_selected_value = (string)myDevices_type[x].SelectedValue;
                // Reset values which are available for selection
                myDevices_type[x].Items.Clear();
                myDevices_type[x].Items.Add("");

                // Give RGx1 options if necessary
                if (RGx1_devices > 0 || Combobox_selected_value == "RGx1A..N" || Combobox_selected_value == "RGx1P..N") {
                    myDevices_type[x].Items.Add("RGx1A..N");
                    myDevices_type[x].Items.Add("RGx1P..N");
                }

                // Set RGC2P devices
                if (RGC2P_devices > 0 || Combobox_selected_value == "RGC2P..N")
                    myDevices_type[x].Items.Add("RGC2P..N");

                // Give RGC3P selection if RGC3P devices remain or is what is selected
                if (RGC3P_devices > 0 || Combobox_selected_value == "RGC3P..N")
                    myDevices_type[x].Items.Add("RGC3P..N");

                // Retain original value within the selection dropdown - This eliminates a glitch where the selection resets when choosing or the original
                myDevices_type[x].SelectedValue = Combobox_selected_value;
            }
        }
    }

    private void Update_DeviceOrderDropdowns(ComboBox Device_Type) {
        if (changing_dropdowns == false) {
            changing_dropdowns = true;

            if ((string)Device_Type.SelectedValue == "")
                Update_BlankSelection();
            else if ((string)Device_Type.SelectedValue == "RGx1A..N")
                Update_RGx1Selection();
            else if ((string)Device_Type.SelectedValue == "RGx1P..N")
                Update_RGx1Selection();
            else if ((string)Device_Type.SelectedValue == "RGC2P..N")
                Update_RGC2PSelection();
            else if ((string)Device_Type.SelectedValue == "RGC3P..N")
                Update_RGC3PSelection();

            changing_dropdowns = false;
        }
    }

    private void Device_1_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_1_type);
    }

    private void Device_2_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_2_type);
    }

    private void Device_3_type_SelectionChanged(object sender, SelectionChangedEventArgs e) { 
        Update_DeviceOrderDropdowns(Device_3_type);
    }

    private void Device_4_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_4_type);
    }

    private void Device_5_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_5_type);
    }

    private void Device_6_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_6_type);
    }

    private void Device_7_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_7_type);
    }

    private void Device_8_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_8_type);
    }

    private void Device_9_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_9_type);
    }

    private void Device_10_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_10_type);
    }

    private void Device_11_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_11_type);
    }

    private void Device_12_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_12_type);
    }

    private void Device_13_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_13_type);
    }

    private void Device_14_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_14_type);
    }

    private void Device_15_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_15_type);
    }

    private void Device_16_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_16_type);
    }

    private void Device_17_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_17_type);
    }

    private void Device_18_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_18_type);
    }

    private void Device_19_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_19_type);
    }

    private void Device_20_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_20_type);
    }

    private void Device_21_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_21_type);
    }

    private void Device_22_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_22_type);
    }

    private void Device_23_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_23_type);
    }

    private void Device_24_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_24_type);
    }

    private void Device_25_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_25_type);
    }

    private void Device_26_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_26_type);
    }

    private void Device_27_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_27_type);
    }

    private void Device_28_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_28_type);
    }

    private void Device_29_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_29_type);
    }

    private void Device_30_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_30_type);
    }

    private void Device_31_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_31_type);
    }

    private void Device_32_type_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        Update_DeviceOrderDropdowns(Device_32_type);
    }

    private void Confirm_Click(object sender, RoutedEventArgs e) {
        bool valid_entry = false;

        // Create a check mechanism that there are no unselected devices
        for (int i = 0; i < total_devices; i++) {
            if (myDevices_type[i].SelectedIndex > 0)
                valid_entry = true;
            else {
                valid_entry = false;
                break;
            }
        }

        if (total_devices == 0) {
            // Do not want to change anything
            Close();
            ((MainWindow)Application.Current.MainWindow).Show();
            ((MainWindow)Application.Current.MainWindow).Opacity = 1;
        }
        else if (valid_entry) {
            // Set entire list to blanks
            for (int i = 0; i < 32; i++) {
                ((MainWindow)Application.Current.MainWindow).device_order[i] = 0;
                ((MainWindow)Application.Current.MainWindow).devices_type[i] = "";
            }

            for (int i = 0; i < total_devices; i++) {
                if ((string)myDevices_type[i].SelectedValue == "RGx1A..N") {
                    ((MainWindow)Application.Current.MainWindow).device_order[i] = 1;
                    ((MainWindow)Application.Current.MainWindow).devices_type[i] = "RGx1A..N";
                }
                else if ((string)myDevices_type[i].SelectedValue == "RGx1P..N") {
                    ((MainWindow)Application.Current.MainWindow).device_order[i] = 1;
                    ((MainWindow)Application.Current.MainWindow).devices_type[i] = "RGx1P..N";
                }
                else if ((string)myDevices_type[i].SelectedValue == "RGC2P..N") {
                    ((MainWindow)Application.Current.MainWindow).device_order[i] = 2;
                    ((MainWindow)Application.Current.MainWindow).devices_type[i] = "RGC2P..N";
                }
                else if ((string)myDevices_type[i].SelectedValue == "RGC3P..N") {
                    ((MainWindow)Application.Current.MainWindow).device_order[i] = 3;
                    ((MainWindow)Application.Current.MainWindow).devices_type[i] = "RGC3P..N";
                }
            }

#if DEBUG
            for (int i = 0; i < total_devices; i++)
                Debug.WriteLine(((MainWindow)Application.Current.MainWindow).device_order[i]);
            for (int i = 0; i < total_devices; i++)
                Debug.WriteLine(((MainWindow)Application.Current.MainWindow).devices_type[i]);
#endif

            ((MainWindow)Application.Current.MainWindow).CreateBUS();

            Close();
            ((MainWindow)Application.Current.MainWindow).Show();
            ((MainWindow)Application.Current.MainWindow).Opacity = 1;
        }
        else { // Warning for all devices must be specified as invalid
            MessageBox.Show("Choose a type for all devices on the BUS.", "Selection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }

    private void Window_Activated(object sender, EventArgs e) {
        // The stored order is put into the dropdowns on the first activation only, so coming
        // back from a message box or another program keeps the user's unconfirmed choices.
        Activated -= Window_Activated;
        Debug.WriteLine(RGx1_devices);
        // Got to set Device_XX_type
        for (int i = 0; i < total_devices; i++) {
            Combobox_selected_old = (string)myDevices_type[i].SelectedValue;
            if (((MainWindow)Application.Current.MainWindow).device_order[i] == 1) {
                if(((MainWindow)Application.Current.MainWindow).devices_type[i] == "RGx1A..N")
                    myDevices_type[i].SelectedIndex = myDevices_type[i].Items.IndexOf("RGx1A..N");
                else if (((MainWindow)Application.Current.MainWindow).devices_type[i] == "RGx1P..N")
                    myDevices_type[i].SelectedIndex = myDevices_type[i].Items.IndexOf("RGx1P..N");
                else    // fail safe selection if the original data is corrupted for whatever reason
                    myDevices_type[i].SelectedIndex = myDevices_type[i].Items.IndexOf("RGx1P..N");
            }
            else if (((MainWindow)Application.Current.MainWindow).device_order[i] == 2) {
                myDevices_type[i].SelectedIndex = myDevices_type[i].Items.IndexOf("RGC2P..N");
            }
            else if (((MainWindow)Application.Current.MainWindow).device_order[i] == 3) {
                myDevices_type[i].SelectedIndex = myDevices_type[i].Items.IndexOf("RGC3P..N");
            }
        }
    }

    
    private void Device_1_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_1_type.SelectedValue; }
    private void Device_2_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_2_type.SelectedValue; }
    private void Device_3_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_3_type.SelectedValue; }
    private void Device_4_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_4_type.SelectedValue; }
    private void Device_5_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_5_type.SelectedValue; }
    private void Device_6_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_6_type.SelectedValue; }
    private void Device_7_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_7_type.SelectedValue; }
    private void Device_8_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_8_type.SelectedValue; }
    private void Device_9_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_9_type.SelectedValue; }
    private void Device_10_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_10_type.SelectedValue; }
    private void Device_11_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_11_type.SelectedValue; }
    private void Device_12_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_12_type.SelectedValue; }
    private void Device_13_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_13_type.SelectedValue; }
    private void Device_14_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_14_type.SelectedValue; }
    private void Device_15_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_15_type.SelectedValue; }
    private void Device_16_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_16_type.SelectedValue; }
    private void Device_17_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_17_type.SelectedValue; }
    private void Device_18_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_18_type.SelectedValue; }
    private void Device_19_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_19_type.SelectedValue; }
    private void Device_20_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_20_type.SelectedValue; }
    private void Device_21_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_21_type.SelectedValue; }
    private void Device_22_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_22_type.SelectedValue; }
    private void Device_23_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_23_type.SelectedValue; }
    private void Device_24_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_24_type.SelectedValue; }
    private void Device_25_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_25_type.SelectedValue; }
    private void Device_26_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_26_type.SelectedValue; }
    private void Device_27_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_27_type.SelectedValue; }
    private void Device_28_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_28_type.SelectedValue; }
    private void Device_29_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_29_type.SelectedValue; }
    private void Device_30_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_30_type.SelectedValue; }
    private void Device_31_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_31_type.SelectedValue; }
    private void Device_32_type_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { Combobox_selected_old = (string)Device_32_type.SelectedValue; }
    

    private void Window_Closed(object sender, EventArgs e) {
        ((MainWindow)Application.Current.MainWindow).Show();
        ((MainWindow)Application.Current.MainWindow).Opacity = 1;
        int order_sum = 0;
        for (int i = 0; i < ((MainWindow)Application.Current.MainWindow).device_order.Count; i++) {
            order_sum += ((MainWindow)Application.Current.MainWindow).device_order[i];
        }

        if (order_sum == 0) {
            int rgx1_count;
            for (rgx1_count = 0; rgx1_count < Math.Max(0, ((MainWindow)Application.Current.MainWindow).Combo_RGx1.SelectedIndex); rgx1_count++)
                ((MainWindow)Application.Current.MainWindow).device_order[rgx1_count] = 1;

            int rgc2p_count;
            for (rgc2p_count = 0; rgc2p_count < Math.Max(0, ((MainWindow)Application.Current.MainWindow).Combo_RGC2P.SelectedIndex); rgc2p_count++)
                ((MainWindow)Application.Current.MainWindow).device_order[rgx1_count+rgc2p_count] = 2;

            for (int i = 0; i < Math.Max(0, ((MainWindow)Application.Current.MainWindow).Combo_RGC3P.SelectedIndex); i++)
                ((MainWindow)Application.Current.MainWindow).device_order[rgx1_count + rgc2p_count + i] = 3;
        }

    #if DEBUG
            for (int i = 0; i < total_devices; i++)
                Debug.WriteLine(((MainWindow)Application.Current.MainWindow).devices_type[i]);
    #endif
    }

    private void ClearAll_Click(object sender, RoutedEventArgs e) {
        for (int i = 0; i < total_devices; i++) {
            Combobox_selected_old = (string)myDevices_type[i].SelectedValue;
            
            ((MainWindow)Application.Current.MainWindow).device_order[i] = 0;
            ((MainWindow)Application.Current.MainWindow).devices_type[i] = "";
            myDevices_type[i].SelectedValue = "";
        }
    }
}
