using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Timers = System.Timers;

namespace DalbeVio
{
    public partial class BusOverview : Window
    {
        /// <summary>
        /// Assigned only by the click handler. The timer reads element 0 of it, so it must hold at
        /// least one word by then.
        /// </summary>
        ushort[] Auto_Config_Flag;
        ushort[] IXDALOR_ip_registers_read;
        /// <summary>
        /// Alarm counters start at zero for each window instance.
        /// </summary>
        int IXDALOR_Alarm_count = 0;
        int SSR_Alarm_count = 0;


        /// <summary>
        /// Fixed at six words and readonly, so the array reference never changes. Code that reads
        /// it by index must stay within 0 to 5.
        /// </summary>
        readonly ushort[] Switching_mode_read = new ushort[6];

        ushort[] Control_level_read;

        ushort[] Timebase_setting_read;
        /// <summary>
        /// Also fixed at six words and readonly. Indexes beyond 5 throw IndexOutOfRangeException.
        /// </summary>
        readonly ushort[] Load_configuration_read = new ushort[6];
        ushort[] Alarm_read;

        ushort[] RMS_current_1P_value;
        ushort[] Real_power_1P_value;

        ushort[] RMS_current_L1_value;
        ushort[] RMS_current_L2_value;
        ushort[] RMS_current_L3_value;
        ushort[] Real_power_value;

        // Layout controls
        internal Button IXDALOR_MBTCP;
        internal CheckBox Auto_Addressing_Command;
        internal TextBox Num_Connected_Devices, Correctly_Config_Devices, Incorrectly_Config_Devices, Unconfigured_Devices;
        internal WrapPanel Alarm_5, Alarm_4, Alarm_3, Alarm_2, Alarm_1;
        internal Image Alarm_icon_5, Alarm_icon_4, Alarm_icon_3, Alarm_icon_2, Alarm_icon_1;
        internal TextBox Alarm_description_5, Alarm_description_4, Alarm_description_3, Alarm_description_2, Alarm_description_1;
        internal StackPanel BUS_chain;
        /// <summary>
        /// Extra container used only for device 2. It holds that device's control-level textbox in
        /// place of the shared wrap panel.
        /// </summary>
        internal StackPanel Device_2_Control_level_textbox_options;

        internal WrapPanel Device_1_wrappanel, Device_1_Load_config_wrappanel, Device_1_Burst_timebase_wrappanel, Device_1_Control_level_wrappanel, Device_1_L1_L2_L3_labels, Device_1_Alarm_3, Device_1_Alarm_2, Device_1_Alarm_1;
        internal Image Device_1_image;
        internal TextBox Device_1_type_textbox, Device_1_Burst_timebase_textbox, Device_1_Control_level_textbox, Device_1_RMS_Current_L1, Device_1_RMS_Current_L2, Device_1_RMS_Current_L3, Device_1_RMS_Current_1P, Device_1_Real_Power, Device_1_Alarm_Description_3, Device_1_Alarm_Description_2, Device_1_Alarm_Description_1;
        internal ComboBox Device_1_Load_config_combobox, Device_1_Switching_mode_combobox;
        internal Slider Device_1_Burst_timebase_slider, Device_1_Control_level_slider;

        internal WrapPanel Device_2_wrappanel, Device_2_Load_config_wrappanel, Device_2_Burst_timebase_wrappanel, Device_2_Control_level_wrappanel, Device_2_L1_L2_L3_labels, Device_2_Alarm_3, Device_2_Alarm_2, Device_2_Alarm_1;
        internal Image Device_2_image;
        internal TextBox Device_2_type_textbox, Device_2_Burst_timebase_textbox, Device_2_Control_level_textbox, Device_2_RMS_Current_L1, Device_2_RMS_Current_L2, Device_2_RMS_Current_L3, Device_2_RMS_Current_1P, Device_2_Real_Power, Device_2_Alarm_Description_3, Device_2_Alarm_Description_2, Device_2_Alarm_Description_1;
        internal ComboBox Device_2_Load_config_combobox, Device_2_Switching_mode_combobox;
        internal Slider Device_2_Burst_timebase_slider, Device_2_Control_level_slider;

        internal WrapPanel Device_3_wrappanel, Device_3_Load_config_wrappanel, Device_3_Burst_timebase_wrappanel, Device_3_Control_level_wrappanel, Device_3_L1_L2_L3_labels, Device_3_Alarm_3, Device_3_Alarm_2, Device_3_Alarm_1;
        internal Image Device_3_image;
        internal TextBox Device_3_type_textbox, Device_3_Burst_timebase_textbox, Device_3_Control_level_textbox, Device_3_RMS_Current_L1, Device_3_RMS_Current_L2, Device_3_RMS_Current_L3, Device_3_RMS_Current_1P, Device_3_Real_Power, Device_3_Alarm_Description_3, Device_3_Alarm_Description_2, Device_3_Alarm_Description_1;
        internal ComboBox Device_3_Load_config_combobox, Device_3_Switching_mode_combobox;
        internal Slider Device_3_Burst_timebase_slider, Device_3_Control_level_slider;

        internal WrapPanel Device_4_wrappanel, Device_4_Load_config_wrappanel, Device_4_Burst_timebase_wrappanel, Device_4_Control_level_wrappanel, Device_4_L1_L2_L3_labels, Device_4_Alarm_3, Device_4_Alarm_2, Device_4_Alarm_1;
        internal Image Device_4_image;
        internal TextBox Device_4_type_textbox, Device_4_Burst_timebase_textbox, Device_4_Control_level_textbox, Device_4_RMS_Current_L1, Device_4_RMS_Current_L2, Device_4_RMS_Current_L3, Device_4_RMS_Current_1P, Device_4_Real_Power, Device_4_Alarm_Description_3, Device_4_Alarm_Description_2, Device_4_Alarm_Description_1;
        internal ComboBox Device_4_Load_config_combobox, Device_4_Switching_mode_combobox;
        internal Slider Device_4_Burst_timebase_slider, Device_4_Control_level_slider;

        internal WrapPanel Device_5_wrappanel, Device_5_Load_config_wrappanel, Device_5_Burst_timebase_wrappanel, Device_5_Control_level_wrappanel, Device_5_L1_L2_L3_labels, Device_5_Alarm_3, Device_5_Alarm_2, Device_5_Alarm_1;
        internal Image Device_5_image;
        internal TextBox Device_5_type_textbox, Device_5_Burst_timebase_textbox, Device_5_Control_level_textbox, Device_5_RMS_Current_L1, Device_5_RMS_Current_L2, Device_5_RMS_Current_L3, Device_5_RMS_Current_1P, Device_5_Real_Power, Device_5_Alarm_Description_3, Device_5_Alarm_Description_2, Device_5_Alarm_Description_1;
        internal ComboBox Device_5_Load_config_combobox, Device_5_Switching_mode_combobox;
        internal Slider Device_5_Burst_timebase_slider, Device_5_Control_level_slider;

        internal WrapPanel Device_6_wrappanel, Device_6_Load_config_wrappanel, Device_6_Burst_timebase_wrappanel, Device_6_Control_level_wrappanel, Device_6_L1_L2_L3_labels, Device_6_Alarm_3, Device_6_Alarm_2, Device_6_Alarm_1;
        internal Image Device_6_image;
        internal TextBox Device_6_type_textbox, Device_6_Burst_timebase_textbox, Device_6_Control_level_textbox, Device_6_RMS_Current_L1, Device_6_RMS_Current_L2, Device_6_RMS_Current_L3, Device_6_RMS_Current_1P, Device_6_Real_Power, Device_6_Alarm_Description_3, Device_6_Alarm_Description_2, Device_6_Alarm_Description_1;
        internal ComboBox Device_6_Load_config_combobox, Device_6_Switching_mode_combobox;
        internal Slider Device_6_Burst_timebase_slider, Device_6_Control_level_slider;

        internal WrapPanel Device_7_wrappanel, Device_7_Load_config_wrappanel, Device_7_Burst_timebase_wrappanel, Device_7_Control_level_wrappanel, Device_7_L1_L2_L3_labels, Device_7_Alarm_3, Device_7_Alarm_2, Device_7_Alarm_1;
        internal Image Device_7_image;
        internal TextBox Device_7_type_textbox, Device_7_Burst_timebase_textbox, Device_7_Control_level_textbox, Device_7_RMS_Current_L1, Device_7_RMS_Current_L2, Device_7_RMS_Current_L3, Device_7_RMS_Current_1P, Device_7_Real_Power, Device_7_Alarm_Description_3, Device_7_Alarm_Description_2, Device_7_Alarm_Description_1;
        internal ComboBox Device_7_Load_config_combobox, Device_7_Switching_mode_combobox;
        internal Slider Device_7_Burst_timebase_slider, Device_7_Control_level_slider;

        internal WrapPanel Device_8_wrappanel, Device_8_Load_config_wrappanel, Device_8_Burst_timebase_wrappanel, Device_8_Control_level_wrappanel, Device_8_L1_L2_L3_labels, Device_8_Alarm_3, Device_8_Alarm_2, Device_8_Alarm_1;
        internal Image Device_8_image;
        internal TextBox Device_8_type_textbox, Device_8_Burst_timebase_textbox, Device_8_Control_level_textbox, Device_8_RMS_Current_L1, Device_8_RMS_Current_L2, Device_8_RMS_Current_L3, Device_8_RMS_Current_1P, Device_8_Real_Power, Device_8_Alarm_Description_3, Device_8_Alarm_Description_2, Device_8_Alarm_Description_1;
        internal ComboBox Device_8_Load_config_combobox, Device_8_Switching_mode_combobox;
        internal Slider Device_8_Burst_timebase_slider, Device_8_Control_level_slider;

        internal WrapPanel Device_9_wrappanel, Device_9_Load_config_wrappanel, Device_9_Burst_timebase_wrappanel, Device_9_Control_level_wrappanel, Device_9_L1_L2_L3_labels, Device_9_Alarm_3, Device_9_Alarm_2, Device_9_Alarm_1;
        internal Image Device_9_image;
        internal TextBox Device_9_type_textbox, Device_9_Burst_timebase_textbox, Device_9_Control_level_textbox, Device_9_RMS_Current_L1, Device_9_RMS_Current_L2, Device_9_RMS_Current_L3, Device_9_RMS_Current_1P, Device_9_Real_Power, Device_9_Alarm_Description_3, Device_9_Alarm_Description_2, Device_9_Alarm_Description_1;
        internal ComboBox Device_9_Load_config_combobox, Device_9_Switching_mode_combobox;
        internal Slider Device_9_Burst_timebase_slider, Device_9_Control_level_slider;

        internal WrapPanel Device_10_wrappanel, Device_10_Load_config_wrappanel, Device_10_Burst_timebase_wrappanel, Device_10_Control_level_wrappanel, Device_10_L1_L2_L3_labels, Device_10_Alarm_3, Device_10_Alarm_2, Device_10_Alarm_1;
        internal Image Device_10_image;
        internal TextBox Device_10_type_textbox, Device_10_Burst_timebase_textbox, Device_10_Control_level_textbox, Device_10_RMS_Current_L1, Device_10_RMS_Current_L2, Device_10_RMS_Current_L3, Device_10_RMS_Current_1P, Device_10_Real_Power, Device_10_Alarm_Description_3, Device_10_Alarm_Description_2, Device_10_Alarm_Description_1;
        internal ComboBox Device_10_Load_config_combobox, Device_10_Switching_mode_combobox;
        internal Slider Device_10_Burst_timebase_slider, Device_10_Control_level_slider;

        internal WrapPanel Device_11_wrappanel, Device_11_Load_config_wrappanel, Device_11_Burst_timebase_wrappanel, Device_11_Control_level_wrappanel, Device_11_L1_L2_L3_labels, Device_11_Alarm_3, Device_11_Alarm_2, Device_11_Alarm_1;
        internal Image Device_11_image;
        internal TextBox Device_11_type_textbox, Device_11_Burst_timebase_textbox, Device_11_Control_level_textbox, Device_11_RMS_Current_L1, Device_11_RMS_Current_L2, Device_11_RMS_Current_L3, Device_11_RMS_Current_1P, Device_11_Real_Power, Device_11_Alarm_Description_3, Device_11_Alarm_Description_2, Device_11_Alarm_Description_1;
        internal ComboBox Device_11_Load_config_combobox, Device_11_Switching_mode_combobox;
        internal Slider Device_11_Burst_timebase_slider, Device_11_Control_level_slider;

        internal WrapPanel Device_12_wrappanel, Device_12_Load_config_wrappanel, Device_12_Burst_timebase_wrappanel, Device_12_Control_level_wrappanel, Device_12_L1_L2_L3_labels, Device_12_Alarm_3, Device_12_Alarm_2, Device_12_Alarm_1;
        internal Image Device_12_image;
        internal TextBox Device_12_type_textbox, Device_12_Burst_timebase_textbox, Device_12_Control_level_textbox, Device_12_RMS_Current_L1, Device_12_RMS_Current_L2, Device_12_RMS_Current_L3, Device_12_RMS_Current_1P, Device_12_Real_Power, Device_12_Alarm_Description_3, Device_12_Alarm_Description_2, Device_12_Alarm_Description_1;
        internal ComboBox Device_12_Load_config_combobox, Device_12_Switching_mode_combobox;
        internal Slider Device_12_Burst_timebase_slider, Device_12_Control_level_slider;

        internal WrapPanel Device_13_wrappanel, Device_13_Load_config_wrappanel, Device_13_Burst_timebase_wrappanel, Device_13_Control_level_wrappanel, Device_13_L1_L2_L3_labels, Device_13_Alarm_3, Device_13_Alarm_2, Device_13_Alarm_1;
        internal Image Device_13_image;
        internal TextBox Device_13_type_textbox, Device_13_Burst_timebase_textbox, Device_13_Control_level_textbox, Device_13_RMS_Current_L1, Device_13_RMS_Current_L2, Device_13_RMS_Current_L3, Device_13_RMS_Current_1P, Device_13_Real_Power, Device_13_Alarm_Description_3, Device_13_Alarm_Description_2, Device_13_Alarm_Description_1;
        internal ComboBox Device_13_Load_config_combobox, Device_13_Switching_mode_combobox;
        internal Slider Device_13_Burst_timebase_slider, Device_13_Control_level_slider;

        internal WrapPanel Device_14_wrappanel, Device_14_Load_config_wrappanel, Device_14_Burst_timebase_wrappanel, Device_14_Control_level_wrappanel, Device_14_L1_L2_L3_labels, Device_14_Alarm_3, Device_14_Alarm_2, Device_14_Alarm_1;
        internal Image Device_14_image;
        internal TextBox Device_14_type_textbox, Device_14_Burst_timebase_textbox, Device_14_Control_level_textbox, Device_14_RMS_Current_L1, Device_14_RMS_Current_L2, Device_14_RMS_Current_L3, Device_14_RMS_Current_1P, Device_14_Real_Power, Device_14_Alarm_Description_3, Device_14_Alarm_Description_2, Device_14_Alarm_Description_1;
        internal ComboBox Device_14_Load_config_combobox, Device_14_Switching_mode_combobox;
        internal Slider Device_14_Burst_timebase_slider, Device_14_Control_level_slider;

        internal WrapPanel Device_15_wrappanel, Device_15_Load_config_wrappanel, Device_15_Burst_timebase_wrappanel, Device_15_Control_level_wrappanel, Device_15_L1_L2_L3_labels, Device_15_Alarm_3, Device_15_Alarm_2, Device_15_Alarm_1;
        internal Image Device_15_image;
        internal TextBox Device_15_type_textbox, Device_15_Burst_timebase_textbox, Device_15_Control_level_textbox, Device_15_RMS_Current_L1, Device_15_RMS_Current_L2, Device_15_RMS_Current_L3, Device_15_RMS_Current_1P, Device_15_Real_Power, Device_15_Alarm_Description_3, Device_15_Alarm_Description_2, Device_15_Alarm_Description_1;
        internal ComboBox Device_15_Load_config_combobox, Device_15_Switching_mode_combobox;
        internal Slider Device_15_Burst_timebase_slider, Device_15_Control_level_slider;

        internal WrapPanel Device_16_wrappanel, Device_16_Load_config_wrappanel, Device_16_Burst_timebase_wrappanel, Device_16_Control_level_wrappanel, Device_16_L1_L2_L3_labels, Device_16_Alarm_3, Device_16_Alarm_2, Device_16_Alarm_1;
        internal Image Device_16_image;
        internal TextBox Device_16_type_textbox, Device_16_Burst_timebase_textbox, Device_16_Control_level_textbox, Device_16_RMS_Current_L1, Device_16_RMS_Current_L2, Device_16_RMS_Current_L3, Device_16_RMS_Current_1P, Device_16_Real_Power, Device_16_Alarm_Description_3, Device_16_Alarm_Description_2, Device_16_Alarm_Description_1;
        internal ComboBox Device_16_Load_config_combobox, Device_16_Switching_mode_combobox;
        internal Slider Device_16_Burst_timebase_slider, Device_16_Control_level_slider;

        internal WrapPanel Device_17_wrappanel, Device_17_Load_config_wrappanel, Device_17_Burst_timebase_wrappanel, Device_17_Control_level_wrappanel, Device_17_L1_L2_L3_labels, Device_17_Alarm_3, Device_17_Alarm_2, Device_17_Alarm_1;
        internal Image Device_17_image;
        internal TextBox Device_17_type_textbox, Device_17_Burst_timebase_textbox, Device_17_Control_level_textbox, Device_17_RMS_Current_L1, Device_17_RMS_Current_L2, Device_17_RMS_Current_L3, Device_17_RMS_Current_1P, Device_17_Real_Power, Device_17_Alarm_Description_3, Device_17_Alarm_Description_2, Device_17_Alarm_Description_1;
        internal ComboBox Device_17_Load_config_combobox, Device_17_Switching_mode_combobox;
        internal Slider Device_17_Burst_timebase_slider, Device_17_Control_level_slider;

        internal WrapPanel Device_18_wrappanel, Device_18_Load_config_wrappanel, Device_18_Burst_timebase_wrappanel, Device_18_Control_level_wrappanel, Device_18_L1_L2_L3_labels, Device_18_Alarm_3, Device_18_Alarm_2, Device_18_Alarm_1;
        internal Image Device_18_image;
        internal TextBox Device_18_type_textbox, Device_18_Burst_timebase_textbox, Device_18_Control_level_textbox, Device_18_RMS_Current_L1, Device_18_RMS_Current_L2, Device_18_RMS_Current_L3, Device_18_RMS_Current_1P, Device_18_Real_Power, Device_18_Alarm_Description_3, Device_18_Alarm_Description_2, Device_18_Alarm_Description_1;
        internal ComboBox Device_18_Load_config_combobox, Device_18_Switching_mode_combobox;
        internal Slider Device_18_Burst_timebase_slider, Device_18_Control_level_slider;

        internal WrapPanel Device_19_wrappanel, Device_19_Load_config_wrappanel, Device_19_Burst_timebase_wrappanel, Device_19_Control_level_wrappanel, Device_19_L1_L2_L3_labels, Device_19_Alarm_3, Device_19_Alarm_2, Device_19_Alarm_1;
        internal Image Device_19_image;
        internal TextBox Device_19_type_textbox, Device_19_Burst_timebase_textbox, Device_19_Control_level_textbox, Device_19_RMS_Current_L1, Device_19_RMS_Current_L2, Device_19_RMS_Current_L3, Device_19_RMS_Current_1P, Device_19_Real_Power, Device_19_Alarm_Description_3, Device_19_Alarm_Description_2, Device_19_Alarm_Description_1;
        internal ComboBox Device_19_Load_config_combobox, Device_19_Switching_mode_combobox;
        internal Slider Device_19_Burst_timebase_slider, Device_19_Control_level_slider;

        internal WrapPanel Device_20_wrappanel, Device_20_Load_config_wrappanel, Device_20_Burst_timebase_wrappanel, Device_20_Control_level_wrappanel, Device_20_L1_L2_L3_labels, Device_20_Alarm_3, Device_20_Alarm_2, Device_20_Alarm_1;
        internal Image Device_20_image;
        internal TextBox Device_20_type_textbox, Device_20_Burst_timebase_textbox, Device_20_Control_level_textbox, Device_20_RMS_Current_L1, Device_20_RMS_Current_L2, Device_20_RMS_Current_L3, Device_20_RMS_Current_1P, Device_20_Real_Power, Device_20_Alarm_Description_3, Device_20_Alarm_Description_2, Device_20_Alarm_Description_1;
        internal ComboBox Device_20_Load_config_combobox, Device_20_Switching_mode_combobox;
        internal Slider Device_20_Burst_timebase_slider, Device_20_Control_level_slider;

        internal WrapPanel Device_21_wrappanel, Device_21_Load_config_wrappanel, Device_21_Burst_timebase_wrappanel, Device_21_Control_level_wrappanel, Device_21_L1_L2_L3_labels, Device_21_Alarm_3, Device_21_Alarm_2, Device_21_Alarm_1;
        internal Image Device_21_image;
        internal TextBox Device_21_type_textbox, Device_21_Burst_timebase_textbox, Device_21_Control_level_textbox, Device_21_RMS_Current_L1, Device_21_RMS_Current_L2, Device_21_RMS_Current_L3, Device_21_RMS_Current_1P, Device_21_Real_Power, Device_21_Alarm_Description_3, Device_21_Alarm_Description_2, Device_21_Alarm_Description_1;
        internal ComboBox Device_21_Load_config_combobox, Device_21_Switching_mode_combobox;
        internal Slider Device_21_Burst_timebase_slider, Device_21_Control_level_slider;

        internal WrapPanel Device_22_wrappanel, Device_22_Load_config_wrappanel, Device_22_Burst_timebase_wrappanel, Device_22_Control_level_wrappanel, Device_22_L1_L2_L3_labels, Device_22_Alarm_3, Device_22_Alarm_2, Device_22_Alarm_1;
        internal Image Device_22_image;
        internal TextBox Device_22_type_textbox, Device_22_Burst_timebase_textbox, Device_22_Control_level_textbox, Device_22_RMS_Current_L1, Device_22_RMS_Current_L2, Device_22_RMS_Current_L3, Device_22_RMS_Current_1P, Device_22_Real_Power, Device_22_Alarm_Description_3, Device_22_Alarm_Description_2, Device_22_Alarm_Description_1;
        internal ComboBox Device_22_Load_config_combobox, Device_22_Switching_mode_combobox;
        internal Slider Device_22_Burst_timebase_slider, Device_22_Control_level_slider;

        internal WrapPanel Device_23_wrappanel, Device_23_Load_config_wrappanel, Device_23_Burst_timebase_wrappanel, Device_23_Control_level_wrappanel, Device_23_L1_L2_L3_labels, Device_23_Alarm_3, Device_23_Alarm_2, Device_23_Alarm_1;
        internal Image Device_23_image;
        internal TextBox Device_23_type_textbox, Device_23_Burst_timebase_textbox, Device_23_Control_level_textbox, Device_23_RMS_Current_L1, Device_23_RMS_Current_L2, Device_23_RMS_Current_L3, Device_23_RMS_Current_1P, Device_23_Real_Power, Device_23_Alarm_Description_3, Device_23_Alarm_Description_2, Device_23_Alarm_Description_1;
        internal ComboBox Device_23_Load_config_combobox, Device_23_Switching_mode_combobox;
        internal Slider Device_23_Burst_timebase_slider, Device_23_Control_level_slider;

        internal WrapPanel Device_24_wrappanel, Device_24_Load_config_wrappanel, Device_24_Burst_timebase_wrappanel, Device_24_Control_level_wrappanel, Device_24_L1_L2_L3_labels, Device_24_Alarm_3, Device_24_Alarm_2, Device_24_Alarm_1;
        internal Image Device_24_image;
        internal TextBox Device_24_type_textbox, Device_24_Burst_timebase_textbox, Device_24_Control_level_textbox, Device_24_RMS_Current_L1, Device_24_RMS_Current_L2, Device_24_RMS_Current_L3, Device_24_RMS_Current_1P, Device_24_Real_Power, Device_24_Alarm_Description_3, Device_24_Alarm_Description_2, Device_24_Alarm_Description_1;
        internal ComboBox Device_24_Load_config_combobox, Device_24_Switching_mode_combobox;
        internal Slider Device_24_Burst_timebase_slider, Device_24_Control_level_slider;

        internal WrapPanel Device_25_wrappanel, Device_25_Load_config_wrappanel, Device_25_Burst_timebase_wrappanel, Device_25_Control_level_wrappanel, Device_25_L1_L2_L3_labels, Device_25_Alarm_3, Device_25_Alarm_2, Device_25_Alarm_1;
        internal Image Device_25_image;
        internal TextBox Device_25_type_textbox, Device_25_Burst_timebase_textbox, Device_25_Control_level_textbox, Device_25_RMS_Current_L1, Device_25_RMS_Current_L2, Device_25_RMS_Current_L3, Device_25_RMS_Current_1P, Device_25_Real_Power, Device_25_Alarm_Description_3, Device_25_Alarm_Description_2, Device_25_Alarm_Description_1;
        internal ComboBox Device_25_Load_config_combobox, Device_25_Switching_mode_combobox;
        internal Slider Device_25_Burst_timebase_slider, Device_25_Control_level_slider;

        internal WrapPanel Device_26_wrappanel, Device_26_Load_config_wrappanel, Device_26_Burst_timebase_wrappanel, Device_26_Control_level_wrappanel, Device_26_L1_L2_L3_labels, Device_26_Alarm_3, Device_26_Alarm_2, Device_26_Alarm_1;
        internal Image Device_26_image;
        internal TextBox Device_26_type_textbox, Device_26_Burst_timebase_textbox, Device_26_Control_level_textbox, Device_26_RMS_Current_L1, Device_26_RMS_Current_L2, Device_26_RMS_Current_L3, Device_26_RMS_Current_1P, Device_26_Real_Power, Device_26_Alarm_Description_3, Device_26_Alarm_Description_2, Device_26_Alarm_Description_1;
        internal ComboBox Device_26_Load_config_combobox, Device_26_Switching_mode_combobox;
        internal Slider Device_26_Burst_timebase_slider, Device_26_Control_level_slider;

        internal WrapPanel Device_27_wrappanel, Device_27_Load_config_wrappanel, Device_27_Burst_timebase_wrappanel, Device_27_Control_level_wrappanel, Device_27_L1_L2_L3_labels, Device_27_Alarm_3, Device_27_Alarm_2, Device_27_Alarm_1;
        internal Image Device_27_image;
        internal TextBox Device_27_type_textbox, Device_27_Burst_timebase_textbox, Device_27_Control_level_textbox, Device_27_RMS_Current_L1, Device_27_RMS_Current_L2, Device_27_RMS_Current_L3, Device_27_RMS_Current_1P, Device_27_Real_Power, Device_27_Alarm_Description_3, Device_27_Alarm_Description_2, Device_27_Alarm_Description_1;
        internal ComboBox Device_27_Load_config_combobox, Device_27_Switching_mode_combobox;
        internal Slider Device_27_Burst_timebase_slider, Device_27_Control_level_slider;

        internal WrapPanel Device_28_wrappanel, Device_28_Load_config_wrappanel, Device_28_Burst_timebase_wrappanel, Device_28_Control_level_wrappanel, Device_28_L1_L2_L3_labels, Device_28_Alarm_3, Device_28_Alarm_2, Device_28_Alarm_1;
        internal Image Device_28_image;
        internal TextBox Device_28_type_textbox, Device_28_Burst_timebase_textbox, Device_28_Control_level_textbox, Device_28_RMS_Current_L1, Device_28_RMS_Current_L2, Device_28_RMS_Current_L3, Device_28_RMS_Current_1P, Device_28_Real_Power, Device_28_Alarm_Description_3, Device_28_Alarm_Description_2, Device_28_Alarm_Description_1;
        internal ComboBox Device_28_Load_config_combobox, Device_28_Switching_mode_combobox;
        internal Slider Device_28_Burst_timebase_slider, Device_28_Control_level_slider;

        internal WrapPanel Device_29_wrappanel, Device_29_Load_config_wrappanel, Device_29_Burst_timebase_wrappanel, Device_29_Control_level_wrappanel, Device_29_L1_L2_L3_labels, Device_29_Alarm_3, Device_29_Alarm_2, Device_29_Alarm_1;
        internal Image Device_29_image;
        internal TextBox Device_29_type_textbox, Device_29_Burst_timebase_textbox, Device_29_Control_level_textbox, Device_29_RMS_Current_L1, Device_29_RMS_Current_L2, Device_29_RMS_Current_L3, Device_29_RMS_Current_1P, Device_29_Real_Power, Device_29_Alarm_Description_3, Device_29_Alarm_Description_2, Device_29_Alarm_Description_1;
        internal ComboBox Device_29_Load_config_combobox, Device_29_Switching_mode_combobox;
        internal Slider Device_29_Burst_timebase_slider, Device_29_Control_level_slider;

        internal WrapPanel Device_30_wrappanel, Device_30_Load_config_wrappanel, Device_30_Burst_timebase_wrappanel, Device_30_Control_level_wrappanel, Device_30_L1_L2_L3_labels, Device_30_Alarm_3, Device_30_Alarm_2, Device_30_Alarm_1;
        internal Image Device_30_image;
        internal TextBox Device_30_type_textbox, Device_30_Burst_timebase_textbox, Device_30_Control_level_textbox, Device_30_RMS_Current_L1, Device_30_RMS_Current_L2, Device_30_RMS_Current_L3, Device_30_RMS_Current_1P, Device_30_Real_Power, Device_30_Alarm_Description_3, Device_30_Alarm_Description_2, Device_30_Alarm_Description_1;
        internal ComboBox Device_30_Load_config_combobox, Device_30_Switching_mode_combobox;
        internal Slider Device_30_Burst_timebase_slider, Device_30_Control_level_slider;

        internal WrapPanel Device_31_wrappanel, Device_31_Load_config_wrappanel, Device_31_Burst_timebase_wrappanel, Device_31_Control_level_wrappanel, Device_31_L1_L2_L3_labels, Device_31_Alarm_3, Device_31_Alarm_2, Device_31_Alarm_1;
        internal Image Device_31_image;
        internal TextBox Device_31_type_textbox, Device_31_Burst_timebase_textbox, Device_31_Control_level_textbox, Device_31_RMS_Current_L1, Device_31_RMS_Current_L2, Device_31_RMS_Current_L3, Device_31_RMS_Current_1P, Device_31_Real_Power, Device_31_Alarm_Description_3, Device_31_Alarm_Description_2, Device_31_Alarm_Description_1;
        internal ComboBox Device_31_Load_config_combobox, Device_31_Switching_mode_combobox;
        internal Slider Device_31_Burst_timebase_slider, Device_31_Control_level_slider;

        internal WrapPanel Device_32_wrappanel, Device_32_Load_config_wrappanel, Device_32_Burst_timebase_wrappanel, Device_32_Control_level_wrappanel, Device_32_L1_L2_L3_labels, Device_32_Alarm_3, Device_32_Alarm_2, Device_32_Alarm_1;
        internal Image Device_32_image;
        internal TextBox Device_32_type_textbox, Device_32_Burst_timebase_textbox, Device_32_Control_level_textbox, Device_32_RMS_Current_L1, Device_32_RMS_Current_L2, Device_32_RMS_Current_L3, Device_32_RMS_Current_1P, Device_32_Real_Power, Device_32_Alarm_Description_3, Device_32_Alarm_Description_2, Device_32_Alarm_Description_1;
        internal ComboBox Device_32_Load_config_combobox, Device_32_Switching_mode_combobox;
        internal Slider Device_32_Burst_timebase_slider, Device_32_Control_level_slider;



        /// <summary>
        /// InitializeComponent must run first because it creates every combobox assigned below.
        /// Before it runs those fields are null, and setting ItemsSource would throw.
        /// </summary>
        public BusOverview()
        {


            InitializeComponent();

            // Each combobox gets its own array from Enum.GetValues, listing every
            // Switching_Mode_List member in the enum's declared value order. The selected index
            // therefore lines up with that order, not with the numeric value when the values are
            // not contiguous from 0.
            Device_1_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_2_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_3_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_4_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_5_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_6_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_7_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_8_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_9_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_10_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_11_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_12_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_13_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_14_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_15_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_16_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_17_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_18_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_19_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_20_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_21_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_22_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_23_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_24_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_25_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_26_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_27_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_28_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_29_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_30_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_31_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));
            Device_32_Switching_mode_combobox.ItemsSource = Enum.GetValues(typeof(Switching_Mode_List));

            // Same pattern for the load-type choices. Index positions follow LoadType_List's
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




            // The timer is created here but left disabled, so the window opens without polling the
            // bus.
            setTimer();
        }

        /// <summary>
        /// Static, so one timer slot serves every BusOverview instance. Constructing a second
        /// window replaces the reference held by the first, and the first window's Stop then acts
        /// on the newer timer.
        /// </summary>
        private static System.Timers.Timer cTimer = null;

        /// <summary>
        /// Creates the polling timer disabled, ticking every 100 ms by default. Nothing here starts
        /// it, so polling begins only where Enabled or Start is set. The Elapsed handler is
        /// attached once per call. Calling this again on the same instance creates a new timer, and
        /// the old one is no longer referenced by cTimer.
        /// </summary>
        private void setTimer(int time_in_ms = 100)
        {
            cTimer = new System.Timers.Timer();
            cTimer.Interval = time_in_ms;
            cTimer.Elapsed += BackgroungTask;
            cTimer.AutoReset = true;
            // Enabled false only configures the timer. No tick fires until something enables it.
            cTimer.Enabled = false;
        }

        /// <summary>
        /// Sequence: read the command register, read the gateway IP registers, run bus
        /// configuration, then read the command register again. The second read is the one used
        /// below, because configuration may change that register. The first result is overwritten
        /// before it is used.
        /// </summary>
        private void IXDALOR_MBTCP_Click(object sender, RoutedEventArgs e)
        {
            Auto_Config_Flag = data.read_NoX_Cmd_reg(0);

            data.read_IXDALOR_REG_ip_addr();
            IXDALOR_ip_registers_read = data.read_IXDALOR_IP_REG_ip_addr();

            NoX_bus_configure();

            Auto_Config_Flag = data.read_NoX_Cmd_reg(0);

            // 0 means the configuration bit was received and 1 means it was not. Any other value
            // leaves the checkbox unchanged. The footer update below still runs in every case.
            if (Auto_Config_Flag[0] == 0)
            {
                Auto_Addressing_Command.IsChecked = true;
                Auto_Addressing_Command.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFD500"));
                Auto_Addressing_Command.Content = "Configuration Bit Received";
            }

            if (Auto_Config_Flag[0] == 1)
            {
                Auto_Addressing_Command.IsChecked = false;
                Auto_Addressing_Command.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF666666"));

                // This re-read only refreshes the field that the timer later inspects. It does not
                // affect the text set on the next line.
                Auto_Config_Flag = data.read_NoX_Cmd_reg(0);

                Auto_Addressing_Command.Content = "Configuration Bit Not Received";

            }

            // Runs last so the footer reflects the registers read during and after bus
            // configuration.
            Bus_Footer_Update_onClick();
        }

        /// <summary>
        /// Runs on a thread-pool thread on every System.Timers.Timer tick, not on the UI thread.
        /// Every touch of a WPF control or of data that feeds the UI goes through
        /// Dispatcher.Invoke, which blocks this thread until the UI thread finishes. With AutoReset
        /// on, a tick that runs past the interval does not delay the next one. System.Timers.Timer
        /// can raise Elapsed again on another thread while this call is still running.
        /// </summary>
        private void BackgroungTask(object sender, Timers.ElapsedEventArgs e)
        {
            // A zero in the first word of Configuring_Done_Flag means configuration is still in
            // progress, so polling continues. Any non-zero value ends polling after one last
            // refresh in the else branch.
            if (data.Configuring_Done_Flag[0] == 0)
            {
                // Only the exact values 0 and 1 change the checkbox. Any other value leaves it
                // showing whatever the last click or tick set. The value comes from the field last
                // filled by IXDALOR_MBTCP_Click, not from a fresh read on this tick.
                if (Auto_Config_Flag[0] == 0)
                {
                    this.Dispatcher.Invoke(() => Auto_Addressing_Command.IsChecked = true);
                    // In this timed path both states use the same grey. Only the click handler
                    // shows the received state in yellow.
                    this.Dispatcher.Invoke(() => Auto_Addressing_Command.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF666666")));

                    this.Dispatcher.Invoke(() => Auto_Addressing_Command.Content = "Configuration Bit Received");
                }
                
                if (Auto_Config_Flag[0] == 1)
                {
                    this.Dispatcher.Invoke(() => Auto_Addressing_Command.IsChecked = false);
                    this.Dispatcher.Invoke(() => Auto_Addressing_Command.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF666666")));
                    
                    this.Dispatcher.Invoke(() => Auto_Addressing_Command.Content = "Configuration Bit Not Received");
                }

                // The register read runs through the dispatcher, so the read and the footer
                // refresh after it happen in order on the UI thread. The footer then never shows
                // values from an older read.
                this.Dispatcher.Invoke(() => data.read_NoX_Registers_REG_ip_addr());

                this.Dispatcher.Invoke(() => Bus_Footer_Update_Timed());

            }
            else
            {
                // Stop is guarded because cTimer is a static that may be unassigned. Once stopped,
                // nothing in this class starts it again.
                if (cTimer != null)
                {
                    cTimer.Stop();
                }

                // The read and footer refresh still run once after stopping, so the final device
                // state after configuration shows on screen.
                this.Dispatcher.Invoke(() => data.read_NoX_Registers_REG_ip_addr());

                this.Dispatcher.Invoke(() => Bus_Footer_Update_Timed());
            }


        }

        /// <summary>
        /// Builds the whole visual tree in code. Call order matters: a control's position in its
        /// parent comes from the order it is added, and BUS_chain must exist before any BuildDevice
        /// call because BuildDevice appends into it. The alarm rows go in from 5 down to 1, so
        /// Alarm_5 shows on top.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new StackPanel();

            IXDALOR_MBTCP = new Button();
            IXDALOR_MBTCP.Click += IXDALOR_MBTCP_Click;
            root.Children.Add(IXDALOR_MBTCP);

            Auto_Addressing_Command = new CheckBox();
            root.Children.Add(Auto_Addressing_Command);

            Num_Connected_Devices = new TextBox();
            Correctly_Config_Devices = new TextBox();
            Incorrectly_Config_Devices = new TextBox();
            Unconfigured_Devices = new TextBox();
            root.Children.Add(Num_Connected_Devices);
            root.Children.Add(Correctly_Config_Devices);
            root.Children.Add(Incorrectly_Config_Devices);
            root.Children.Add(Unconfigured_Devices);

            Alarm_5 = BuildAlarm(out Alarm_icon_5, out Alarm_description_5);
            Alarm_4 = BuildAlarm(out Alarm_icon_4, out Alarm_description_4);
            Alarm_3 = BuildAlarm(out Alarm_icon_3, out Alarm_description_3);
            Alarm_2 = BuildAlarm(out Alarm_icon_2, out Alarm_description_2);
            Alarm_1 = BuildAlarm(out Alarm_icon_1, out Alarm_description_1);
            root.Children.Add(Alarm_5);
            root.Children.Add(Alarm_4);
            root.Children.Add(Alarm_3);
            root.Children.Add(Alarm_2);
            root.Children.Add(Alarm_1);

            BUS_chain = new StackPanel();
            root.Children.Add(BUS_chain);

            BuildDevice(out Device_1_wrappanel, out Device_1_image, out Device_1_type_textbox,
                out Device_1_Load_config_wrappanel, out Device_1_Load_config_combobox, out Device_1_Switching_mode_combobox,
                out Device_1_Burst_timebase_wrappanel, out Device_1_Burst_timebase_slider, out Device_1_Burst_timebase_textbox,
                out Device_1_Control_level_wrappanel, out Device_1_Control_level_slider, out Device_1_Control_level_textbox,
                out Device_1_L1_L2_L3_labels, out Device_1_RMS_Current_L1, out Device_1_RMS_Current_L2, out Device_1_RMS_Current_L3,
                out Device_1_RMS_Current_1P, out Device_1_Real_Power,
                out Device_1_Alarm_3, out Device_1_Alarm_Description_3, out Device_1_Alarm_2, out Device_1_Alarm_Description_2,
                out Device_1_Alarm_1, out Device_1_Alarm_Description_1);

            BuildDevice(out Device_2_wrappanel, out Device_2_image, out Device_2_type_textbox,
                out Device_2_Load_config_wrappanel, out Device_2_Load_config_combobox, out Device_2_Switching_mode_combobox,
                out Device_2_Burst_timebase_wrappanel, out Device_2_Burst_timebase_slider, out Device_2_Burst_timebase_textbox,
                out Device_2_Control_level_wrappanel, out Device_2_Control_level_slider, out Device_2_Control_level_textbox,
                out Device_2_L1_L2_L3_labels, out Device_2_RMS_Current_L1, out Device_2_RMS_Current_L2, out Device_2_RMS_Current_L3,
                out Device_2_RMS_Current_1P, out Device_2_Real_Power,
                out Device_2_Alarm_3, out Device_2_Alarm_Description_3, out Device_2_Alarm_2, out Device_2_Alarm_Description_2,
                out Device_2_Alarm_1, out Device_2_Alarm_Description_1);

            Device_2_Control_level_textbox_options = new StackPanel();
            Device_2_Control_level_wrappanel.Children.Remove(Device_2_Control_level_textbox);
            Device_2_Control_level_textbox_options.Children.Add(Device_2_Control_level_textbox);
            Device_2_Control_level_wrappanel.Children.Add(Device_2_Control_level_textbox_options);

            BuildDevice(out Device_3_wrappanel, out Device_3_image, out Device_3_type_textbox,
                out Device_3_Load_config_wrappanel, out Device_3_Load_config_combobox, out Device_3_Switching_mode_combobox,
                out Device_3_Burst_timebase_wrappanel, out Device_3_Burst_timebase_slider, out Device_3_Burst_timebase_textbox,
                out Device_3_Control_level_wrappanel, out Device_3_Control_level_slider, out Device_3_Control_level_textbox,
                out Device_3_L1_L2_L3_labels, out Device_3_RMS_Current_L1, out Device_3_RMS_Current_L2, out Device_3_RMS_Current_L3,
                out Device_3_RMS_Current_1P, out Device_3_Real_Power,
                out Device_3_Alarm_3, out Device_3_Alarm_Description_3, out Device_3_Alarm_2, out Device_3_Alarm_Description_2,
                out Device_3_Alarm_1, out Device_3_Alarm_Description_1);

            BuildDevice(out Device_4_wrappanel, out Device_4_image, out Device_4_type_textbox,
                out Device_4_Load_config_wrappanel, out Device_4_Load_config_combobox, out Device_4_Switching_mode_combobox,
                out Device_4_Burst_timebase_wrappanel, out Device_4_Burst_timebase_slider, out Device_4_Burst_timebase_textbox,
                out Device_4_Control_level_wrappanel, out Device_4_Control_level_slider, out Device_4_Control_level_textbox,
                out Device_4_L1_L2_L3_labels, out Device_4_RMS_Current_L1, out Device_4_RMS_Current_L2, out Device_4_RMS_Current_L3,
                out Device_4_RMS_Current_1P, out Device_4_Real_Power,
                out Device_4_Alarm_3, out Device_4_Alarm_Description_3, out Device_4_Alarm_2, out Device_4_Alarm_Description_2,
                out Device_4_Alarm_1, out Device_4_Alarm_Description_1);

            BuildDevice(out Device_5_wrappanel, out Device_5_image, out Device_5_type_textbox,
                out Device_5_Load_config_wrappanel, out Device_5_Load_config_combobox, out Device_5_Switching_mode_combobox,
                out Device_5_Burst_timebase_wrappanel, out Device_5_Burst_timebase_slider, out Device_5_Burst_timebase_textbox,
                out Device_5_Control_level_wrappanel, out Device_5_Control_level_slider, out Device_5_Control_level_textbox,
                out Device_5_L1_L2_L3_labels, out Device_5_RMS_Current_L1, out Device_5_RMS_Current_L2, out Device_5_RMS_Current_L3,
                out Device_5_RMS_Current_1P, out Device_5_Real_Power,
                out Device_5_Alarm_3, out Device_5_Alarm_Description_3, out Device_5_Alarm_2, out Device_5_Alarm_Description_2,
                out Device_5_Alarm_1, out Device_5_Alarm_Description_1);

            BuildDevice(out Device_6_wrappanel, out Device_6_image, out Device_6_type_textbox,
                out Device_6_Load_config_wrappanel, out Device_6_Load_config_combobox, out Device_6_Switching_mode_combobox,
                out Device_6_Burst_timebase_wrappanel, out Device_6_Burst_timebase_slider, out Device_6_Burst_timebase_textbox,
                out Device_6_Control_level_wrappanel, out Device_6_Control_level_slider, out Device_6_Control_level_textbox,
                out Device_6_L1_L2_L3_labels, out Device_6_RMS_Current_L1, out Device_6_RMS_Current_L2, out Device_6_RMS_Current_L3,
                out Device_6_RMS_Current_1P, out Device_6_Real_Power,
                out Device_6_Alarm_3, out Device_6_Alarm_Description_3, out Device_6_Alarm_2, out Device_6_Alarm_Description_2,
                out Device_6_Alarm_1, out Device_6_Alarm_Description_1);

            BuildDevice(out Device_7_wrappanel, out Device_7_image, out Device_7_type_textbox,
                out Device_7_Load_config_wrappanel, out Device_7_Load_config_combobox, out Device_7_Switching_mode_combobox,
                out Device_7_Burst_timebase_wrappanel, out Device_7_Burst_timebase_slider, out Device_7_Burst_timebase_textbox,
                out Device_7_Control_level_wrappanel, out Device_7_Control_level_slider, out Device_7_Control_level_textbox,
                out Device_7_L1_L2_L3_labels, out Device_7_RMS_Current_L1, out Device_7_RMS_Current_L2, out Device_7_RMS_Current_L3,
                out Device_7_RMS_Current_1P, out Device_7_Real_Power,
                out Device_7_Alarm_3, out Device_7_Alarm_Description_3, out Device_7_Alarm_2, out Device_7_Alarm_Description_2,
                out Device_7_Alarm_1, out Device_7_Alarm_Description_1);

            BuildDevice(out Device_8_wrappanel, out Device_8_image, out Device_8_type_textbox,
                out Device_8_Load_config_wrappanel, out Device_8_Load_config_combobox, out Device_8_Switching_mode_combobox,
                out Device_8_Burst_timebase_wrappanel, out Device_8_Burst_timebase_slider, out Device_8_Burst_timebase_textbox,
                out Device_8_Control_level_wrappanel, out Device_8_Control_level_slider, out Device_8_Control_level_textbox,
                out Device_8_L1_L2_L3_labels, out Device_8_RMS_Current_L1, out Device_8_RMS_Current_L2, out Device_8_RMS_Current_L3,
                out Device_8_RMS_Current_1P, out Device_8_Real_Power,
                out Device_8_Alarm_3, out Device_8_Alarm_Description_3, out Device_8_Alarm_2, out Device_8_Alarm_Description_2,
                out Device_8_Alarm_1, out Device_8_Alarm_Description_1);

            BuildDevice(out Device_9_wrappanel, out Device_9_image, out Device_9_type_textbox,
                out Device_9_Load_config_wrappanel, out Device_9_Load_config_combobox, out Device_9_Switching_mode_combobox,
                out Device_9_Burst_timebase_wrappanel, out Device_9_Burst_timebase_slider, out Device_9_Burst_timebase_textbox,
                out Device_9_Control_level_wrappanel, out Device_9_Control_level_slider, out Device_9_Control_level_textbox,
                out Device_9_L1_L2_L3_labels, out Device_9_RMS_Current_L1, out Device_9_RMS_Current_L2, out Device_9_RMS_Current_L3,
                out Device_9_RMS_Current_1P, out Device_9_Real_Power,
                out Device_9_Alarm_3, out Device_9_Alarm_Description_3, out Device_9_Alarm_2, out Device_9_Alarm_Description_2,
                out Device_9_Alarm_1, out Device_9_Alarm_Description_1);

            BuildDevice(out Device_10_wrappanel, out Device_10_image, out Device_10_type_textbox,
                out Device_10_Load_config_wrappanel, out Device_10_Load_config_combobox, out Device_10_Switching_mode_combobox,
                out Device_10_Burst_timebase_wrappanel, out Device_10_Burst_timebase_slider, out Device_10_Burst_timebase_textbox,
                out Device_10_Control_level_wrappanel, out Device_10_Control_level_slider, out Device_10_Control_level_textbox,
                out Device_10_L1_L2_L3_labels, out Device_10_RMS_Current_L1, out Device_10_RMS_Current_L2, out Device_10_RMS_Current_L3,
                out Device_10_RMS_Current_1P, out Device_10_Real_Power,
                out Device_10_Alarm_3, out Device_10_Alarm_Description_3, out Device_10_Alarm_2, out Device_10_Alarm_Description_2,
                out Device_10_Alarm_1, out Device_10_Alarm_Description_1);

            BuildDevice(out Device_11_wrappanel, out Device_11_image, out Device_11_type_textbox,
                out Device_11_Load_config_wrappanel, out Device_11_Load_config_combobox, out Device_11_Switching_mode_combobox,
                out Device_11_Burst_timebase_wrappanel, out Device_11_Burst_timebase_slider, out Device_11_Burst_timebase_textbox,
                out Device_11_Control_level_wrappanel, out Device_11_Control_level_slider, out Device_11_Control_level_textbox,
                out Device_11_L1_L2_L3_labels, out Device_11_RMS_Current_L1, out Device_11_RMS_Current_L2, out Device_11_RMS_Current_L3,
                out Device_11_RMS_Current_1P, out Device_11_Real_Power,
                out Device_11_Alarm_3, out Device_11_Alarm_Description_3, out Device_11_Alarm_2, out Device_11_Alarm_Description_2,
                out Device_11_Alarm_1, out Device_11_Alarm_Description_1);

            BuildDevice(out Device_12_wrappanel, out Device_12_image, out Device_12_type_textbox,
                out Device_12_Load_config_wrappanel, out Device_12_Load_config_combobox, out Device_12_Switching_mode_combobox,
                out Device_12_Burst_timebase_wrappanel, out Device_12_Burst_timebase_slider, out Device_12_Burst_timebase_textbox,
                out Device_12_Control_level_wrappanel, out Device_12_Control_level_slider, out Device_12_Control_level_textbox,
                out Device_12_L1_L2_L3_labels, out Device_12_RMS_Current_L1, out Device_12_RMS_Current_L2, out Device_12_RMS_Current_L3,
                out Device_12_RMS_Current_1P, out Device_12_Real_Power,
                out Device_12_Alarm_3, out Device_12_Alarm_Description_3, out Device_12_Alarm_2, out Device_12_Alarm_Description_2,
                out Device_12_Alarm_1, out Device_12_Alarm_Description_1);

            BuildDevice(out Device_13_wrappanel, out Device_13_image, out Device_13_type_textbox,
                out Device_13_Load_config_wrappanel, out Device_13_Load_config_combobox, out Device_13_Switching_mode_combobox,
                out Device_13_Burst_timebase_wrappanel, out Device_13_Burst_timebase_slider, out Device_13_Burst_timebase_textbox,
                out Device_13_Control_level_wrappanel, out Device_13_Control_level_slider, out Device_13_Control_level_textbox,
                out Device_13_L1_L2_L3_labels, out Device_13_RMS_Current_L1, out Device_13_RMS_Current_L2, out Device_13_RMS_Current_L3,
                out Device_13_RMS_Current_1P, out Device_13_Real_Power,
                out Device_13_Alarm_3, out Device_13_Alarm_Description_3, out Device_13_Alarm_2, out Device_13_Alarm_Description_2,
                out Device_13_Alarm_1, out Device_13_Alarm_Description_1);

            BuildDevice(out Device_14_wrappanel, out Device_14_image, out Device_14_type_textbox,
                out Device_14_Load_config_wrappanel, out Device_14_Load_config_combobox, out Device_14_Switching_mode_combobox,
                out Device_14_Burst_timebase_wrappanel, out Device_14_Burst_timebase_slider, out Device_14_Burst_timebase_textbox,
                out Device_14_Control_level_wrappanel, out Device_14_Control_level_slider, out Device_14_Control_level_textbox,
                out Device_14_L1_L2_L3_labels, out Device_14_RMS_Current_L1, out Device_14_RMS_Current_L2, out Device_14_RMS_Current_L3,
                out Device_14_RMS_Current_1P, out Device_14_Real_Power,
                out Device_14_Alarm_3, out Device_14_Alarm_Description_3, out Device_14_Alarm_2, out Device_14_Alarm_Description_2,
                out Device_14_Alarm_1, out Device_14_Alarm_Description_1);

            BuildDevice(out Device_15_wrappanel, out Device_15_image, out Device_15_type_textbox,
                out Device_15_Load_config_wrappanel, out Device_15_Load_config_combobox, out Device_15_Switching_mode_combobox,
                out Device_15_Burst_timebase_wrappanel, out Device_15_Burst_timebase_slider, out Device_15_Burst_timebase_textbox,
                out Device_15_Control_level_wrappanel, out Device_15_Control_level_slider, out Device_15_Control_level_textbox,
                out Device_15_L1_L2_L3_labels, out Device_15_RMS_Current_L1, out Device_15_RMS_Current_L2, out Device_15_RMS_Current_L3,
                out Device_15_RMS_Current_1P, out Device_15_Real_Power,
                out Device_15_Alarm_3, out Device_15_Alarm_Description_3, out Device_15_Alarm_2, out Device_15_Alarm_Description_2,
                out Device_15_Alarm_1, out Device_15_Alarm_Description_1);

            BuildDevice(out Device_16_wrappanel, out Device_16_image, out Device_16_type_textbox,
                out Device_16_Load_config_wrappanel, out Device_16_Load_config_combobox, out Device_16_Switching_mode_combobox,
                out Device_16_Burst_timebase_wrappanel, out Device_16_Burst_timebase_slider, out Device_16_Burst_timebase_textbox,
                out Device_16_Control_level_wrappanel, out Device_16_Control_level_slider, out Device_16_Control_level_textbox,
                out Device_16_L1_L2_L3_labels, out Device_16_RMS_Current_L1, out Device_16_RMS_Current_L2, out Device_16_RMS_Current_L3,
                out Device_16_RMS_Current_1P, out Device_16_Real_Power,
                out Device_16_Alarm_3, out Device_16_Alarm_Description_3, out Device_16_Alarm_2, out Device_16_Alarm_Description_2,
                out Device_16_Alarm_1, out Device_16_Alarm_Description_1);

            BuildDevice(out Device_17_wrappanel, out Device_17_image, out Device_17_type_textbox,
                out Device_17_Load_config_wrappanel, out Device_17_Load_config_combobox, out Device_17_Switching_mode_combobox,
                out Device_17_Burst_timebase_wrappanel, out Device_17_Burst_timebase_slider, out Device_17_Burst_timebase_textbox,
                out Device_17_Control_level_wrappanel, out Device_17_Control_level_slider, out Device_17_Control_level_textbox,
                out Device_17_L1_L2_L3_labels, out Device_17_RMS_Current_L1, out Device_17_RMS_Current_L2, out Device_17_RMS_Current_L3,
                out Device_17_RMS_Current_1P, out Device_17_Real_Power,
                out Device_17_Alarm_3, out Device_17_Alarm_Description_3, out Device_17_Alarm_2, out Device_17_Alarm_Description_2,
                out Device_17_Alarm_1, out Device_17_Alarm_Description_1);

            BuildDevice(out Device_18_wrappanel, out Device_18_image, out Device_18_type_textbox,
                out Device_18_Load_config_wrappanel, out Device_18_Load_config_combobox, out Device_18_Switching_mode_combobox,
                out Device_18_Burst_timebase_wrappanel, out Device_18_Burst_timebase_slider, out Device_18_Burst_timebase_textbox,
                out Device_18_Control_level_wrappanel, out Device_18_Control_level_slider, out Device_18_Control_level_textbox,
                out Device_18_L1_L2_L3_labels, out Device_18_RMS_Current_L1, out Device_18_RMS_Current_L2, out Device_18_RMS_Current_L3,
                out Device_18_RMS_Current_1P, out Device_18_Real_Power,
                out Device_18_Alarm_3, out Device_18_Alarm_Description_3, out Device_18_Alarm_2, out Device_18_Alarm_Description_2,
                out Device_18_Alarm_1, out Device_18_Alarm_Description_1);

            BuildDevice(out Device_19_wrappanel, out Device_19_image, out Device_19_type_textbox,
                out Device_19_Load_config_wrappanel, out Device_19_Load_config_combobox, out Device_19_Switching_mode_combobox,
                out Device_19_Burst_timebase_wrappanel, out Device_19_Burst_timebase_slider, out Device_19_Burst_timebase_textbox,
                out Device_19_Control_level_wrappanel, out Device_19_Control_level_slider, out Device_19_Control_level_textbox,
                out Device_19_L1_L2_L3_labels, out Device_19_RMS_Current_L1, out Device_19_RMS_Current_L2, out Device_19_RMS_Current_L3,
                out Device_19_RMS_Current_1P, out Device_19_Real_Power,
                out Device_19_Alarm_3, out Device_19_Alarm_Description_3, out Device_19_Alarm_2, out Device_19_Alarm_Description_2,
                out Device_19_Alarm_1, out Device_19_Alarm_Description_1);

            BuildDevice(out Device_20_wrappanel, out Device_20_image, out Device_20_type_textbox,
                out Device_20_Load_config_wrappanel, out Device_20_Load_config_combobox, out Device_20_Switching_mode_combobox,
                out Device_20_Burst_timebase_wrappanel, out Device_20_Burst_timebase_slider, out Device_20_Burst_timebase_textbox,
                out Device_20_Control_level_wrappanel, out Device_20_Control_level_slider, out Device_20_Control_level_textbox,
                out Device_20_L1_L2_L3_labels, out Device_20_RMS_Current_L1, out Device_20_RMS_Current_L2, out Device_20_RMS_Current_L3,
                out Device_20_RMS_Current_1P, out Device_20_Real_Power,
                out Device_20_Alarm_3, out Device_20_Alarm_Description_3, out Device_20_Alarm_2, out Device_20_Alarm_Description_2,
                out Device_20_Alarm_1, out Device_20_Alarm_Description_1);

            BuildDevice(out Device_21_wrappanel, out Device_21_image, out Device_21_type_textbox,
                out Device_21_Load_config_wrappanel, out Device_21_Load_config_combobox, out Device_21_Switching_mode_combobox,
                out Device_21_Burst_timebase_wrappanel, out Device_21_Burst_timebase_slider, out Device_21_Burst_timebase_textbox,
                out Device_21_Control_level_wrappanel, out Device_21_Control_level_slider, out Device_21_Control_level_textbox,
                out Device_21_L1_L2_L3_labels, out Device_21_RMS_Current_L1, out Device_21_RMS_Current_L2, out Device_21_RMS_Current_L3,
                out Device_21_RMS_Current_1P, out Device_21_Real_Power,
                out Device_21_Alarm_3, out Device_21_Alarm_Description_3, out Device_21_Alarm_2, out Device_21_Alarm_Description_2,
                out Device_21_Alarm_1, out Device_21_Alarm_Description_1);

            BuildDevice(out Device_22_wrappanel, out Device_22_image, out Device_22_type_textbox,
                out Device_22_Load_config_wrappanel, out Device_22_Load_config_combobox, out Device_22_Switching_mode_combobox,
                out Device_22_Burst_timebase_wrappanel, out Device_22_Burst_timebase_slider, out Device_22_Burst_timebase_textbox,
                out Device_22_Control_level_wrappanel, out Device_22_Control_level_slider, out Device_22_Control_level_textbox,
                out Device_22_L1_L2_L3_labels, out Device_22_RMS_Current_L1, out Device_22_RMS_Current_L2, out Device_22_RMS_Current_L3,
                out Device_22_RMS_Current_1P, out Device_22_Real_Power,
                out Device_22_Alarm_3, out Device_22_Alarm_Description_3, out Device_22_Alarm_2, out Device_22_Alarm_Description_2,
                out Device_22_Alarm_1, out Device_22_Alarm_Description_1);

            BuildDevice(out Device_23_wrappanel, out Device_23_image, out Device_23_type_textbox,
                out Device_23_Load_config_wrappanel, out Device_23_Load_config_combobox, out Device_23_Switching_mode_combobox,
                out Device_23_Burst_timebase_wrappanel, out Device_23_Burst_timebase_slider, out Device_23_Burst_timebase_textbox,
                out Device_23_Control_level_wrappanel, out Device_23_Control_level_slider, out Device_23_Control_level_textbox,
                out Device_23_L1_L2_L3_labels, out Device_23_RMS_Current_L1, out Device_23_RMS_Current_L2, out Device_23_RMS_Current_L3,
                out Device_23_RMS_Current_1P, out Device_23_Real_Power,
                out Device_23_Alarm_3, out Device_23_Alarm_Description_3, out Device_23_Alarm_2, out Device_23_Alarm_Description_2,
                out Device_23_Alarm_1, out Device_23_Alarm_Description_1);

            BuildDevice(out Device_24_wrappanel, out Device_24_image, out Device_24_type_textbox,
                out Device_24_Load_config_wrappanel, out Device_24_Load_config_combobox, out Device_24_Switching_mode_combobox,
                out Device_24_Burst_timebase_wrappanel, out Device_24_Burst_timebase_slider, out Device_24_Burst_timebase_textbox,
                out Device_24_Control_level_wrappanel, out Device_24_Control_level_slider, out Device_24_Control_level_textbox,
                out Device_24_L1_L2_L3_labels, out Device_24_RMS_Current_L1, out Device_24_RMS_Current_L2, out Device_24_RMS_Current_L3,
                out Device_24_RMS_Current_1P, out Device_24_Real_Power,
                out Device_24_Alarm_3, out Device_24_Alarm_Description_3, out Device_24_Alarm_2, out Device_24_Alarm_Description_2,
                out Device_24_Alarm_1, out Device_24_Alarm_Description_1);

            BuildDevice(out Device_25_wrappanel, out Device_25_image, out Device_25_type_textbox,
                out Device_25_Load_config_wrappanel, out Device_25_Load_config_combobox, out Device_25_Switching_mode_combobox,
                out Device_25_Burst_timebase_wrappanel, out Device_25_Burst_timebase_slider, out Device_25_Burst_timebase_textbox,
                out Device_25_Control_level_wrappanel, out Device_25_Control_level_slider, out Device_25_Control_level_textbox,
                out Device_25_L1_L2_L3_labels, out Device_25_RMS_Current_L1, out Device_25_RMS_Current_L2, out Device_25_RMS_Current_L3,
                out Device_25_RMS_Current_1P, out Device_25_Real_Power,
                out Device_25_Alarm_3, out Device_25_Alarm_Description_3, out Device_25_Alarm_2, out Device_25_Alarm_Description_2,
                out Device_25_Alarm_1, out Device_25_Alarm_Description_1);

            BuildDevice(out Device_26_wrappanel, out Device_26_image, out Device_26_type_textbox,
                out Device_26_Load_config_wrappanel, out Device_26_Load_config_combobox, out Device_26_Switching_mode_combobox,
                out Device_26_Burst_timebase_wrappanel, out Device_26_Burst_timebase_slider, out Device_26_Burst_timebase_textbox,
                out Device_26_Control_level_wrappanel, out Device_26_Control_level_slider, out Device_26_Control_level_textbox,
                out Device_26_L1_L2_L3_labels, out Device_26_RMS_Current_L1, out Device_26_RMS_Current_L2, out Device_26_RMS_Current_L3,
                out Device_26_RMS_Current_1P, out Device_26_Real_Power,
                out Device_26_Alarm_3, out Device_26_Alarm_Description_3, out Device_26_Alarm_2, out Device_26_Alarm_Description_2,
                out Device_26_Alarm_1, out Device_26_Alarm_Description_1);

            BuildDevice(out Device_27_wrappanel, out Device_27_image, out Device_27_type_textbox,
                out Device_27_Load_config_wrappanel, out Device_27_Load_config_combobox, out Device_27_Switching_mode_combobox,
                out Device_27_Burst_timebase_wrappanel, out Device_27_Burst_timebase_slider, out Device_27_Burst_timebase_textbox,
                out Device_27_Control_level_wrappanel, out Device_27_Control_level_slider, out Device_27_Control_level_textbox,
                out Device_27_L1_L2_L3_labels, out Device_27_RMS_Current_L1, out Device_27_RMS_Current_L2, out Device_27_RMS_Current_L3,
                out Device_27_RMS_Current_1P, out Device_27_Real_Power,
                out Device_27_Alarm_3, out Device_27_Alarm_Description_3, out Device_27_Alarm_2, out Device_27_Alarm_Description_2,
                out Device_27_Alarm_1, out Device_27_Alarm_Description_1);

            BuildDevice(out Device_28_wrappanel, out Device_28_image, out Device_28_type_textbox,
                out Device_28_Load_config_wrappanel, out Device_28_Load_config_combobox, out Device_28_Switching_mode_combobox,
                out Device_28_Burst_timebase_wrappanel, out Device_28_Burst_timebase_slider, out Device_28_Burst_timebase_textbox,
                out Device_28_Control_level_wrappanel, out Device_28_Control_level_slider, out Device_28_Control_level_textbox,
                out Device_28_L1_L2_L3_labels, out Device_28_RMS_Current_L1, out Device_28_RMS_Current_L2, out Device_28_RMS_Current_L3,
                out Device_28_RMS_Current_1P, out Device_28_Real_Power,
                out Device_28_Alarm_3, out Device_28_Alarm_Description_3, out Device_28_Alarm_2, out Device_28_Alarm_Description_2,
                out Device_28_Alarm_1, out Device_28_Alarm_Description_1);

            BuildDevice(out Device_29_wrappanel, out Device_29_image, out Device_29_type_textbox,
                out Device_29_Load_config_wrappanel, out Device_29_Load_config_combobox, out Device_29_Switching_mode_combobox,
                out Device_29_Burst_timebase_wrappanel, out Device_29_Burst_timebase_slider, out Device_29_Burst_timebase_textbox,
                out Device_29_Control_level_wrappanel, out Device_29_Control_level_slider, out Device_29_Control_level_textbox,
                out Device_29_L1_L2_L3_labels, out Device_29_RMS_Current_L1, out Device_29_RMS_Current_L2, out Device_29_RMS_Current_L3,
                out Device_29_RMS_Current_1P, out Device_29_Real_Power,
                out Device_29_Alarm_3, out Device_29_Alarm_Description_3, out Device_29_Alarm_2, out Device_29_Alarm_Description_2,
                out Device_29_Alarm_1, out Device_29_Alarm_Description_1);

            BuildDevice(out Device_30_wrappanel, out Device_30_image, out Device_30_type_textbox,
                out Device_30_Load_config_wrappanel, out Device_30_Load_config_combobox, out Device_30_Switching_mode_combobox,
                out Device_30_Burst_timebase_wrappanel, out Device_30_Burst_timebase_slider, out Device_30_Burst_timebase_textbox,
                out Device_30_Control_level_wrappanel, out Device_30_Control_level_slider, out Device_30_Control_level_textbox,
                out Device_30_L1_L2_L3_labels, out Device_30_RMS_Current_L1, out Device_30_RMS_Current_L2, out Device_30_RMS_Current_L3,
                out Device_30_RMS_Current_1P, out Device_30_Real_Power,
                out Device_30_Alarm_3, out Device_30_Alarm_Description_3, out Device_30_Alarm_2, out Device_30_Alarm_Description_2,
                out Device_30_Alarm_1, out Device_30_Alarm_Description_1);

            BuildDevice(out Device_31_wrappanel, out Device_31_image, out Device_31_type_textbox,
                out Device_31_Load_config_wrappanel, out Device_31_Load_config_combobox, out Device_31_Switching_mode_combobox,
                out Device_31_Burst_timebase_wrappanel, out Device_31_Burst_timebase_slider, out Device_31_Burst_timebase_textbox,
                out Device_31_Control_level_wrappanel, out Device_31_Control_level_slider, out Device_31_Control_level_textbox,
                out Device_31_L1_L2_L3_labels, out Device_31_RMS_Current_L1, out Device_31_RMS_Current_L2, out Device_31_RMS_Current_L3,
                out Device_31_RMS_Current_1P, out Device_31_Real_Power,
                out Device_31_Alarm_3, out Device_31_Alarm_Description_3, out Device_31_Alarm_2, out Device_31_Alarm_Description_2,
                out Device_31_Alarm_1, out Device_31_Alarm_Description_1);

            BuildDevice(out Device_32_wrappanel, out Device_32_image, out Device_32_type_textbox,
                out Device_32_Load_config_wrappanel, out Device_32_Load_config_combobox, out Device_32_Switching_mode_combobox,
                out Device_32_Burst_timebase_wrappanel, out Device_32_Burst_timebase_slider, out Device_32_Burst_timebase_textbox,
                out Device_32_Control_level_wrappanel, out Device_32_Control_level_slider, out Device_32_Control_level_textbox,
                out Device_32_L1_L2_L3_labels, out Device_32_RMS_Current_L1, out Device_32_RMS_Current_L2, out Device_32_RMS_Current_L3,
                out Device_32_RMS_Current_1P, out Device_32_Real_Power,
                out Device_32_Alarm_3, out Device_32_Alarm_Description_3, out Device_32_Alarm_2, out Device_32_Alarm_Description_2,
                out Device_32_Alarm_1, out Device_32_Alarm_Description_1);

            Content = new ScrollViewer { Content = root };
        }

        /// <summary>
        /// Static helper with no dependence on window state. It returns the row with the icon first
        /// and the description second, so the description always sits to the right of the icon.
        /// </summary>
        private static WrapPanel BuildAlarm(out Image icon, out TextBox description)
        {
            var alarm = new WrapPanel();
            icon = new Image();
            description = new TextBox();
            alarm.Children.Add(icon);
            alarm.Children.Add(description);
            return alarm;
        }

        /// <summary>
        /// Builds one device row and appends it to BUS_chain, so devices appear in call order:
        /// BUS_chain.Children[0] is device 1 and [31] is device 32. It is an instance method
        /// because it reads the BUS_chain field, so BUS_chain must be assigned first or the final
        /// Add throws. Every out control has exactly one parent when this returns. Callers that
        /// re-parent one, as device 2 does, must remove it from that parent first.
        /// </summary>
        private void BuildDevice(out WrapPanel wrappanel, out Image image, out TextBox typeTextbox,
            out WrapPanel loadConfigWrappanel, out ComboBox loadConfigCombobox, out ComboBox switchingModeCombobox,
            out WrapPanel burstTimebaseWrappanel, out Slider burstTimebaseSlider, out TextBox burstTimebaseTextbox,
            out WrapPanel controlLevelWrappanel, out Slider controlLevelSlider, out TextBox controlLevelTextbox,
            out WrapPanel l1L2L3Labels, out TextBox rmsCurrentL1, out TextBox rmsCurrentL2, out TextBox rmsCurrentL3,
            out TextBox rmsCurrent1P, out TextBox realPower,
            out WrapPanel alarm3, out TextBox alarmDescription3, out WrapPanel alarm2, out TextBox alarmDescription2,
            out WrapPanel alarm1, out TextBox alarmDescription1)
        {
            wrappanel = new WrapPanel();
            image = new Image();
            typeTextbox = new TextBox();
            wrappanel.Children.Add(image);
            wrappanel.Children.Add(typeTextbox);

            loadConfigWrappanel = new WrapPanel();
            loadConfigCombobox = new ComboBox();
            switchingModeCombobox = new ComboBox();
            loadConfigWrappanel.Children.Add(loadConfigCombobox);
            loadConfigWrappanel.Children.Add(switchingModeCombobox);
            wrappanel.Children.Add(loadConfigWrappanel);

            burstTimebaseWrappanel = new WrapPanel();
            burstTimebaseSlider = new Slider();
            burstTimebaseTextbox = new TextBox();
            burstTimebaseWrappanel.Children.Add(burstTimebaseSlider);
            burstTimebaseWrappanel.Children.Add(burstTimebaseTextbox);
            wrappanel.Children.Add(burstTimebaseWrappanel);

            controlLevelWrappanel = new WrapPanel();
            controlLevelSlider = new Slider();
            controlLevelTextbox = new TextBox();
            controlLevelWrappanel.Children.Add(controlLevelSlider);
            controlLevelWrappanel.Children.Add(controlLevelTextbox);
            wrappanel.Children.Add(controlLevelWrappanel);

            l1L2L3Labels = new WrapPanel();
            rmsCurrentL1 = new TextBox();
            rmsCurrentL2 = new TextBox();
            rmsCurrentL3 = new TextBox();
            l1L2L3Labels.Children.Add(rmsCurrentL1);
            l1L2L3Labels.Children.Add(rmsCurrentL2);
            l1L2L3Labels.Children.Add(rmsCurrentL3);
            wrappanel.Children.Add(l1L2L3Labels);

            // Single-phase current and real power sit directly in the device row, outside the
            // three-phase panel. Hiding l1L2L3Labels therefore leaves these two visible.
            rmsCurrent1P = new TextBox();
            realPower = new TextBox();
            wrappanel.Children.Add(rmsCurrent1P);
            wrappanel.Children.Add(realPower);

            // The device alarm slots are added 3, 2, 1, so slot 3 appears first in each row.
            alarm3 = new WrapPanel();
            alarmDescription3 = new TextBox();
            alarm3.Children.Add(alarmDescription3);
            wrappanel.Children.Add(alarm3);

            alarm2 = new WrapPanel();
            alarmDescription2 = new TextBox();
            alarm2.Children.Add(alarmDescription2);
            wrappanel.Children.Add(alarm2);

            alarm1 = new WrapPanel();
            alarmDescription1 = new TextBox();
            alarm1.Children.Add(alarmDescription1);
            wrappanel.Children.Add(alarm1);

            // This is the only place a row joins the visible chain. A row built without reaching
            // this line exists but is never shown.
            BUS_chain.Children.Add(wrappanel);
        }
    }
}
