/*
 * Builds the bus overview window's whole visual tree in code: a header row of bus-level controls,
 * a stack of five alarm rows, and a chain of 32 device rows. InitializeComponent runs once and
 * sets up a name scope. It then fills every internal field through the Named helper, so each field
 * and the name registered for it refer to the same element. CreateAlarm and CreateDevice each
 * build one repeated row and hand its inner controls back through out parameters, which
 * InitializeComponent writes straight into the matching fields. Every device input control is
 * tagged with its device number and wired to a handler shared by all 32 rows.
 */
using System.Windows;
using System.Windows.Controls;

namespace DalbeVio
{
    public partial class BusOverview : Window
    {
        /// <summary>
        /// Set to true by the first InitializeComponent call, so a second call returns at once.
        /// Without it, a second call would register each name again in the same scope, and
        /// registering a name twice in one NameScope throws.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Header row controls, added left to right in the order declared here. The button gets no
        /// event handler in this layout code.
        /// </summary>
        internal Button IXDALOR_MBTCP;
        /// <summary>
        /// Only its Checked event is hooked, so unchecking it raises no handler from this wiring.
        /// </summary>
        internal CheckBox Auto_Addressing_Command;
        /// <summary>
        /// The four count text boxes follow the check box in the header, in this order, and carry
        /// no handlers.
        /// </summary>
        internal TextBox Num_Connected_Devices, Correctly_Config_Devices, Incorrectly_Config_Devices, Unconfigured_Devices;
        /// <summary>
        /// Bus-level alarm rows. InitializeComponent builds and stacks them from 5 down to 1, so
        /// Alarm_5 is the top row on screen and Alarm_1 the bottom.
        /// </summary>
        internal WrapPanel Alarm_5, Alarm_4, Alarm_3, Alarm_2, Alarm_1;
        /// <summary>
        /// Each icon is the first child of its alarm row, ahead of the matching description box.
        /// </summary>
        internal Image Alarm_icon_5, Alarm_icon_4, Alarm_icon_3, Alarm_icon_2, Alarm_icon_1;
        /// <summary>
        /// Description boxes of the five bus alarm rows, filled together with the icons by
        /// CreateAlarm.
        /// </summary>
        internal TextBox Alarm_description_5, Alarm_description_4, Alarm_description_3, Alarm_description_2, Alarm_description_1;
        /// <summary>
        /// Vertical StackPanel of device rows, added in order 1 to 32. Right after
        /// InitializeComponent, Children[n - 1] is Device_n_wrappanel.
        /// </summary>
        internal StackPanel BUS_chain;
        /// <summary>
        /// Used for device 2 only. CreateDevice puts Device_2_Control_level_textbox inside this
        /// panel and this panel inside Device_2_Control_level_wrappanel. That text box's Parent is
        /// therefore this StackPanel, while for every other device it is the control level
        /// WrapPanel.
        /// </summary>
        internal StackPanel Device_2_Control_level_textbox_options;

        /// <summary>
        /// Per-device fields, one identical block for each device from 1 to 32. One CreateDevice
        /// call fills a whole block through out parameters. Each element is registered as
        /// Device_&lt;n&gt;_ plus the suffix seen here, so FindName("Device_1_Alarm_3") returns the
        /// same object as the field.
        /// </summary>
        internal WrapPanel Device_1_wrappanel, Device_1_Load_config_wrappanel, Device_1_Burst_timebase_wrappanel, Device_1_Control_level_wrappanel, Device_1_L1_L2_L3_labels, Device_1_Alarm_3, Device_1_Alarm_2, Device_1_Alarm_1;
        /// <summary>
        /// This image is the content of an unnamed button. The button, not the image, raises
        /// Device_1_Click.
        /// </summary>
        internal Image Device_1_image;
        /// <summary>
        /// The type, RMS and power boxes get no handlers. The burst timebase and control level
        /// boxes carry the device number in Tag and get key and focus handlers.
        /// </summary>
        internal TextBox Device_1_type_textbox, Device_1_Burst_timebase_textbox, Device_1_Control_level_textbox, Device_1_RMS_Current_L1, Device_1_RMS_Current_L2, Device_1_RMS_Current_L3, Device_1_RMS_Current_1P, Device_1_Real_Power, Device_1_Alarm_Description_3, Device_1_Alarm_Description_2, Device_1_Alarm_Description_1;
        /// <summary>
        /// Both combo boxes start with no items. Their SelectionChanged handlers are shared by all
        /// devices.
        /// </summary>
        internal ComboBox Device_1_Load_config_combobox, Device_1_Switching_mode_combobox;
        /// <summary>
        /// The burst timebase slider runs 1 to 100 and the control level slider 0 to 100, and both
        /// snap to whole steps. For example, a drag to 37.6 lands on 38.
        /// </summary>
        internal Slider Device_1_Burst_timebase_slider, Device_1_Control_level_slider;

        /// <summary>
        /// Device 2 has the same controls as the others, but its control level text box sits one
        /// level deeper, inside Device_2_Control_level_textbox_options.
        /// </summary>
        internal WrapPanel Device_2_wrappanel, Device_2_Load_config_wrappanel, Device_2_Burst_timebase_wrappanel, Device_2_Control_level_wrappanel, Device_2_L1_L2_L3_labels, Device_2_Alarm_3, Device_2_Alarm_2, Device_2_Alarm_1;
        internal Image Device_2_image;
        internal TextBox Device_2_type_textbox, Device_2_Burst_timebase_textbox, Device_2_Control_level_textbox, Device_2_RMS_Current_L1, Device_2_RMS_Current_L2, Device_2_RMS_Current_L3, Device_2_RMS_Current_1P, Device_2_Real_Power, Device_2_Alarm_Description_3, Device_2_Alarm_Description_2, Device_2_Alarm_Description_1;
        internal ComboBox Device_2_Load_config_combobox, Device_2_Switching_mode_combobox;
        internal Slider Device_2_Burst_timebase_slider, Device_2_Control_level_slider;

        /// <summary>
        /// The blocks for devices 3 to 32 repeat device 1's layout; only the number in the names
        /// changes.
        /// </summary>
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

        /// <summary>
        /// Device 32 is the last row. CreateDevice is called once for each device from 1 to 32, and
        /// no field exists for a 33rd.
        /// </summary>
        internal WrapPanel Device_32_wrappanel, Device_32_Load_config_wrappanel, Device_32_Burst_timebase_wrappanel, Device_32_Control_level_wrappanel, Device_32_L1_L2_L3_labels, Device_32_Alarm_3, Device_32_Alarm_2, Device_32_Alarm_1;
        internal Image Device_32_image;
        internal TextBox Device_32_type_textbox, Device_32_Burst_timebase_textbox, Device_32_Control_level_textbox, Device_32_RMS_Current_L1, Device_32_RMS_Current_L2, Device_32_RMS_Current_L3, Device_32_RMS_Current_1P, Device_32_Real_Power, Device_32_Alarm_Description_3, Device_32_Alarm_Description_2, Device_32_Alarm_Description_1;
        internal ComboBox Device_32_Load_config_combobox, Device_32_Switching_mode_combobox;
        internal Slider Device_32_Burst_timebase_slider, Device_32_Control_level_slider;

        /// <summary>
        /// Any setup placed in this constructor after InitializeComponent can rely on every field
        /// being assigned.
        /// </summary>
        public BusOverview()
        {
            // Right after this call, every device row is still collapsed; header and bus alarm
            // rows keep the default Visible.
            InitializeComponent();
        }

        /// <summary>
        /// Sets a fresh NameScope on the window before any Named call, since RegisterName must find
        /// a scope on this element or above it. It then hooks Closed and builds the header, the
        /// alarm rows 5 to 1 and the 32 device rows. Only device 2 receives
        /// Device_2_Control_level_textbox_options; the other devices get null. Finally it puts
        /// header, alarms and BUS_chain into one StackPanel inside a ScrollViewer and sets that as
        /// Content.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            NameScope.SetNameScope(this, new NameScope());
            Closed += Window_Closed;

            var header = new WrapPanel();
            IXDALOR_MBTCP = Named(new Button(), "IXDALOR_MBTCP");
            header.Children.Add(IXDALOR_MBTCP);
            Auto_Addressing_Command = Named(new CheckBox(), "Auto_Addressing_Command");
            Auto_Addressing_Command.Checked += Auto_Addressing_Command_Checked;
            header.Children.Add(Auto_Addressing_Command);
            Num_Connected_Devices = Named(new TextBox(), "Num_Connected_Devices");
            header.Children.Add(Num_Connected_Devices);
            Correctly_Config_Devices = Named(new TextBox(), "Correctly_Config_Devices");
            header.Children.Add(Correctly_Config_Devices);
            Incorrectly_Config_Devices = Named(new TextBox(), "Incorrectly_Config_Devices");
            header.Children.Add(Incorrectly_Config_Devices);
            Unconfigured_Devices = Named(new TextBox(), "Unconfigured_Devices");
            header.Children.Add(Unconfigured_Devices);

            var alarms = new StackPanel();
            alarms.Children.Add(Alarm_5 = CreateAlarm(5, out Alarm_icon_5, out Alarm_description_5));
            alarms.Children.Add(Alarm_4 = CreateAlarm(4, out Alarm_icon_4, out Alarm_description_4));
            alarms.Children.Add(Alarm_3 = CreateAlarm(3, out Alarm_icon_3, out Alarm_description_3));
            alarms.Children.Add(Alarm_2 = CreateAlarm(2, out Alarm_icon_2, out Alarm_description_2));
            alarms.Children.Add(Alarm_1 = CreateAlarm(1, out Alarm_icon_1, out Alarm_description_1));

            BUS_chain = Named(new StackPanel(), "BUS_chain");

            BUS_chain.Children.Add(Device_1_wrappanel = CreateDevice(1, Device_1_Click, null,
                out Device_1_image, out Device_1_type_textbox, out Device_1_Load_config_wrappanel, out Device_1_Load_config_combobox, out Device_1_Switching_mode_combobox,
                out Device_1_Burst_timebase_wrappanel, out Device_1_Burst_timebase_slider, out Device_1_Burst_timebase_textbox,
                out Device_1_Control_level_wrappanel, out Device_1_Control_level_slider, out Device_1_Control_level_textbox,
                out Device_1_L1_L2_L3_labels, out Device_1_RMS_Current_L1, out Device_1_RMS_Current_L2, out Device_1_RMS_Current_L3, out Device_1_RMS_Current_1P, out Device_1_Real_Power,
                out Device_1_Alarm_3, out Device_1_Alarm_Description_3, out Device_1_Alarm_2, out Device_1_Alarm_Description_2, out Device_1_Alarm_1, out Device_1_Alarm_Description_1));

            Device_2_Control_level_textbox_options = Named(new StackPanel(), "Device_2_Control_level_textbox_options");
            BUS_chain.Children.Add(Device_2_wrappanel = CreateDevice(2, Device_2_Click, Device_2_Control_level_textbox_options,
                out Device_2_image, out Device_2_type_textbox, out Device_2_Load_config_wrappanel, out Device_2_Load_config_combobox, out Device_2_Switching_mode_combobox,
                out Device_2_Burst_timebase_wrappanel, out Device_2_Burst_timebase_slider, out Device_2_Burst_timebase_textbox,
                out Device_2_Control_level_wrappanel, out Device_2_Control_level_slider, out Device_2_Control_level_textbox,
                out Device_2_L1_L2_L3_labels, out Device_2_RMS_Current_L1, out Device_2_RMS_Current_L2, out Device_2_RMS_Current_L3, out Device_2_RMS_Current_1P, out Device_2_Real_Power,
                out Device_2_Alarm_3, out Device_2_Alarm_Description_3, out Device_2_Alarm_2, out Device_2_Alarm_Description_2, out Device_2_Alarm_1, out Device_2_Alarm_Description_1));

            BUS_chain.Children.Add(Device_3_wrappanel = CreateDevice(3, Device_3_Click, null,
                out Device_3_image, out Device_3_type_textbox, out Device_3_Load_config_wrappanel, out Device_3_Load_config_combobox, out Device_3_Switching_mode_combobox,
                out Device_3_Burst_timebase_wrappanel, out Device_3_Burst_timebase_slider, out Device_3_Burst_timebase_textbox,
                out Device_3_Control_level_wrappanel, out Device_3_Control_level_slider, out Device_3_Control_level_textbox,
                out Device_3_L1_L2_L3_labels, out Device_3_RMS_Current_L1, out Device_3_RMS_Current_L2, out Device_3_RMS_Current_L3, out Device_3_RMS_Current_1P, out Device_3_Real_Power,
                out Device_3_Alarm_3, out Device_3_Alarm_Description_3, out Device_3_Alarm_2, out Device_3_Alarm_Description_2, out Device_3_Alarm_1, out Device_3_Alarm_Description_1));

            BUS_chain.Children.Add(Device_4_wrappanel = CreateDevice(4, Device_4_Click, null,
                out Device_4_image, out Device_4_type_textbox, out Device_4_Load_config_wrappanel, out Device_4_Load_config_combobox, out Device_4_Switching_mode_combobox,
                out Device_4_Burst_timebase_wrappanel, out Device_4_Burst_timebase_slider, out Device_4_Burst_timebase_textbox,
                out Device_4_Control_level_wrappanel, out Device_4_Control_level_slider, out Device_4_Control_level_textbox,
                out Device_4_L1_L2_L3_labels, out Device_4_RMS_Current_L1, out Device_4_RMS_Current_L2, out Device_4_RMS_Current_L3, out Device_4_RMS_Current_1P, out Device_4_Real_Power,
                out Device_4_Alarm_3, out Device_4_Alarm_Description_3, out Device_4_Alarm_2, out Device_4_Alarm_Description_2, out Device_4_Alarm_1, out Device_4_Alarm_Description_1));

            BUS_chain.Children.Add(Device_5_wrappanel = CreateDevice(5, Device_5_Click, null,
                out Device_5_image, out Device_5_type_textbox, out Device_5_Load_config_wrappanel, out Device_5_Load_config_combobox, out Device_5_Switching_mode_combobox,
                out Device_5_Burst_timebase_wrappanel, out Device_5_Burst_timebase_slider, out Device_5_Burst_timebase_textbox,
                out Device_5_Control_level_wrappanel, out Device_5_Control_level_slider, out Device_5_Control_level_textbox,
                out Device_5_L1_L2_L3_labels, out Device_5_RMS_Current_L1, out Device_5_RMS_Current_L2, out Device_5_RMS_Current_L3, out Device_5_RMS_Current_1P, out Device_5_Real_Power,
                out Device_5_Alarm_3, out Device_5_Alarm_Description_3, out Device_5_Alarm_2, out Device_5_Alarm_Description_2, out Device_5_Alarm_1, out Device_5_Alarm_Description_1));

            BUS_chain.Children.Add(Device_6_wrappanel = CreateDevice(6, Device_6_Click, null,
                out Device_6_image, out Device_6_type_textbox, out Device_6_Load_config_wrappanel, out Device_6_Load_config_combobox, out Device_6_Switching_mode_combobox,
                out Device_6_Burst_timebase_wrappanel, out Device_6_Burst_timebase_slider, out Device_6_Burst_timebase_textbox,
                out Device_6_Control_level_wrappanel, out Device_6_Control_level_slider, out Device_6_Control_level_textbox,
                out Device_6_L1_L2_L3_labels, out Device_6_RMS_Current_L1, out Device_6_RMS_Current_L2, out Device_6_RMS_Current_L3, out Device_6_RMS_Current_1P, out Device_6_Real_Power,
                out Device_6_Alarm_3, out Device_6_Alarm_Description_3, out Device_6_Alarm_2, out Device_6_Alarm_Description_2, out Device_6_Alarm_1, out Device_6_Alarm_Description_1));

            BUS_chain.Children.Add(Device_7_wrappanel = CreateDevice(7, Device_7_Click, null,
                out Device_7_image, out Device_7_type_textbox, out Device_7_Load_config_wrappanel, out Device_7_Load_config_combobox, out Device_7_Switching_mode_combobox,
                out Device_7_Burst_timebase_wrappanel, out Device_7_Burst_timebase_slider, out Device_7_Burst_timebase_textbox,
                out Device_7_Control_level_wrappanel, out Device_7_Control_level_slider, out Device_7_Control_level_textbox,
                out Device_7_L1_L2_L3_labels, out Device_7_RMS_Current_L1, out Device_7_RMS_Current_L2, out Device_7_RMS_Current_L3, out Device_7_RMS_Current_1P, out Device_7_Real_Power,
                out Device_7_Alarm_3, out Device_7_Alarm_Description_3, out Device_7_Alarm_2, out Device_7_Alarm_Description_2, out Device_7_Alarm_1, out Device_7_Alarm_Description_1));

            BUS_chain.Children.Add(Device_8_wrappanel = CreateDevice(8, Device_8_Click, null,
                out Device_8_image, out Device_8_type_textbox, out Device_8_Load_config_wrappanel, out Device_8_Load_config_combobox, out Device_8_Switching_mode_combobox,
                out Device_8_Burst_timebase_wrappanel, out Device_8_Burst_timebase_slider, out Device_8_Burst_timebase_textbox,
                out Device_8_Control_level_wrappanel, out Device_8_Control_level_slider, out Device_8_Control_level_textbox,
                out Device_8_L1_L2_L3_labels, out Device_8_RMS_Current_L1, out Device_8_RMS_Current_L2, out Device_8_RMS_Current_L3, out Device_8_RMS_Current_1P, out Device_8_Real_Power,
                out Device_8_Alarm_3, out Device_8_Alarm_Description_3, out Device_8_Alarm_2, out Device_8_Alarm_Description_2, out Device_8_Alarm_1, out Device_8_Alarm_Description_1));

            BUS_chain.Children.Add(Device_9_wrappanel = CreateDevice(9, Device_9_Click, null,
                out Device_9_image, out Device_9_type_textbox, out Device_9_Load_config_wrappanel, out Device_9_Load_config_combobox, out Device_9_Switching_mode_combobox,
                out Device_9_Burst_timebase_wrappanel, out Device_9_Burst_timebase_slider, out Device_9_Burst_timebase_textbox,
                out Device_9_Control_level_wrappanel, out Device_9_Control_level_slider, out Device_9_Control_level_textbox,
                out Device_9_L1_L2_L3_labels, out Device_9_RMS_Current_L1, out Device_9_RMS_Current_L2, out Device_9_RMS_Current_L3, out Device_9_RMS_Current_1P, out Device_9_Real_Power,
                out Device_9_Alarm_3, out Device_9_Alarm_Description_3, out Device_9_Alarm_2, out Device_9_Alarm_Description_2, out Device_9_Alarm_1, out Device_9_Alarm_Description_1));

            BUS_chain.Children.Add(Device_10_wrappanel = CreateDevice(10, Device_10_Click, null,
                out Device_10_image, out Device_10_type_textbox, out Device_10_Load_config_wrappanel, out Device_10_Load_config_combobox, out Device_10_Switching_mode_combobox,
                out Device_10_Burst_timebase_wrappanel, out Device_10_Burst_timebase_slider, out Device_10_Burst_timebase_textbox,
                out Device_10_Control_level_wrappanel, out Device_10_Control_level_slider, out Device_10_Control_level_textbox,
                out Device_10_L1_L2_L3_labels, out Device_10_RMS_Current_L1, out Device_10_RMS_Current_L2, out Device_10_RMS_Current_L3, out Device_10_RMS_Current_1P, out Device_10_Real_Power,
                out Device_10_Alarm_3, out Device_10_Alarm_Description_3, out Device_10_Alarm_2, out Device_10_Alarm_Description_2, out Device_10_Alarm_1, out Device_10_Alarm_Description_1));

            BUS_chain.Children.Add(Device_11_wrappanel = CreateDevice(11, Device_11_Click, null,
                out Device_11_image, out Device_11_type_textbox, out Device_11_Load_config_wrappanel, out Device_11_Load_config_combobox, out Device_11_Switching_mode_combobox,
                out Device_11_Burst_timebase_wrappanel, out Device_11_Burst_timebase_slider, out Device_11_Burst_timebase_textbox,
                out Device_11_Control_level_wrappanel, out Device_11_Control_level_slider, out Device_11_Control_level_textbox,
                out Device_11_L1_L2_L3_labels, out Device_11_RMS_Current_L1, out Device_11_RMS_Current_L2, out Device_11_RMS_Current_L3, out Device_11_RMS_Current_1P, out Device_11_Real_Power,
                out Device_11_Alarm_3, out Device_11_Alarm_Description_3, out Device_11_Alarm_2, out Device_11_Alarm_Description_2, out Device_11_Alarm_1, out Device_11_Alarm_Description_1));

            BUS_chain.Children.Add(Device_12_wrappanel = CreateDevice(12, Device_12_Click, null,
                out Device_12_image, out Device_12_type_textbox, out Device_12_Load_config_wrappanel, out Device_12_Load_config_combobox, out Device_12_Switching_mode_combobox,
                out Device_12_Burst_timebase_wrappanel, out Device_12_Burst_timebase_slider, out Device_12_Burst_timebase_textbox,
                out Device_12_Control_level_wrappanel, out Device_12_Control_level_slider, out Device_12_Control_level_textbox,
                out Device_12_L1_L2_L3_labels, out Device_12_RMS_Current_L1, out Device_12_RMS_Current_L2, out Device_12_RMS_Current_L3, out Device_12_RMS_Current_1P, out Device_12_Real_Power,
                out Device_12_Alarm_3, out Device_12_Alarm_Description_3, out Device_12_Alarm_2, out Device_12_Alarm_Description_2, out Device_12_Alarm_1, out Device_12_Alarm_Description_1));

            BUS_chain.Children.Add(Device_13_wrappanel = CreateDevice(13, Device_13_Click, null,
                out Device_13_image, out Device_13_type_textbox, out Device_13_Load_config_wrappanel, out Device_13_Load_config_combobox, out Device_13_Switching_mode_combobox,
                out Device_13_Burst_timebase_wrappanel, out Device_13_Burst_timebase_slider, out Device_13_Burst_timebase_textbox,
                out Device_13_Control_level_wrappanel, out Device_13_Control_level_slider, out Device_13_Control_level_textbox,
                out Device_13_L1_L2_L3_labels, out Device_13_RMS_Current_L1, out Device_13_RMS_Current_L2, out Device_13_RMS_Current_L3, out Device_13_RMS_Current_1P, out Device_13_Real_Power,
                out Device_13_Alarm_3, out Device_13_Alarm_Description_3, out Device_13_Alarm_2, out Device_13_Alarm_Description_2, out Device_13_Alarm_1, out Device_13_Alarm_Description_1));

            BUS_chain.Children.Add(Device_14_wrappanel = CreateDevice(14, Device_14_Click, null,
                out Device_14_image, out Device_14_type_textbox, out Device_14_Load_config_wrappanel, out Device_14_Load_config_combobox, out Device_14_Switching_mode_combobox,
                out Device_14_Burst_timebase_wrappanel, out Device_14_Burst_timebase_slider, out Device_14_Burst_timebase_textbox,
                out Device_14_Control_level_wrappanel, out Device_14_Control_level_slider, out Device_14_Control_level_textbox,
                out Device_14_L1_L2_L3_labels, out Device_14_RMS_Current_L1, out Device_14_RMS_Current_L2, out Device_14_RMS_Current_L3, out Device_14_RMS_Current_1P, out Device_14_Real_Power,
                out Device_14_Alarm_3, out Device_14_Alarm_Description_3, out Device_14_Alarm_2, out Device_14_Alarm_Description_2, out Device_14_Alarm_1, out Device_14_Alarm_Description_1));

            BUS_chain.Children.Add(Device_15_wrappanel = CreateDevice(15, Device_15_Click, null,
                out Device_15_image, out Device_15_type_textbox, out Device_15_Load_config_wrappanel, out Device_15_Load_config_combobox, out Device_15_Switching_mode_combobox,
                out Device_15_Burst_timebase_wrappanel, out Device_15_Burst_timebase_slider, out Device_15_Burst_timebase_textbox,
                out Device_15_Control_level_wrappanel, out Device_15_Control_level_slider, out Device_15_Control_level_textbox,
                out Device_15_L1_L2_L3_labels, out Device_15_RMS_Current_L1, out Device_15_RMS_Current_L2, out Device_15_RMS_Current_L3, out Device_15_RMS_Current_1P, out Device_15_Real_Power,
                out Device_15_Alarm_3, out Device_15_Alarm_Description_3, out Device_15_Alarm_2, out Device_15_Alarm_Description_2, out Device_15_Alarm_1, out Device_15_Alarm_Description_1));

            BUS_chain.Children.Add(Device_16_wrappanel = CreateDevice(16, Device_16_Click, null,
                out Device_16_image, out Device_16_type_textbox, out Device_16_Load_config_wrappanel, out Device_16_Load_config_combobox, out Device_16_Switching_mode_combobox,
                out Device_16_Burst_timebase_wrappanel, out Device_16_Burst_timebase_slider, out Device_16_Burst_timebase_textbox,
                out Device_16_Control_level_wrappanel, out Device_16_Control_level_slider, out Device_16_Control_level_textbox,
                out Device_16_L1_L2_L3_labels, out Device_16_RMS_Current_L1, out Device_16_RMS_Current_L2, out Device_16_RMS_Current_L3, out Device_16_RMS_Current_1P, out Device_16_Real_Power,
                out Device_16_Alarm_3, out Device_16_Alarm_Description_3, out Device_16_Alarm_2, out Device_16_Alarm_Description_2, out Device_16_Alarm_1, out Device_16_Alarm_Description_1));

            BUS_chain.Children.Add(Device_17_wrappanel = CreateDevice(17, Device_17_Click, null,
                out Device_17_image, out Device_17_type_textbox, out Device_17_Load_config_wrappanel, out Device_17_Load_config_combobox, out Device_17_Switching_mode_combobox,
                out Device_17_Burst_timebase_wrappanel, out Device_17_Burst_timebase_slider, out Device_17_Burst_timebase_textbox,
                out Device_17_Control_level_wrappanel, out Device_17_Control_level_slider, out Device_17_Control_level_textbox,
                out Device_17_L1_L2_L3_labels, out Device_17_RMS_Current_L1, out Device_17_RMS_Current_L2, out Device_17_RMS_Current_L3, out Device_17_RMS_Current_1P, out Device_17_Real_Power,
                out Device_17_Alarm_3, out Device_17_Alarm_Description_3, out Device_17_Alarm_2, out Device_17_Alarm_Description_2, out Device_17_Alarm_1, out Device_17_Alarm_Description_1));

            BUS_chain.Children.Add(Device_18_wrappanel = CreateDevice(18, Device_18_Click, null,
                out Device_18_image, out Device_18_type_textbox, out Device_18_Load_config_wrappanel, out Device_18_Load_config_combobox, out Device_18_Switching_mode_combobox,
                out Device_18_Burst_timebase_wrappanel, out Device_18_Burst_timebase_slider, out Device_18_Burst_timebase_textbox,
                out Device_18_Control_level_wrappanel, out Device_18_Control_level_slider, out Device_18_Control_level_textbox,
                out Device_18_L1_L2_L3_labels, out Device_18_RMS_Current_L1, out Device_18_RMS_Current_L2, out Device_18_RMS_Current_L3, out Device_18_RMS_Current_1P, out Device_18_Real_Power,
                out Device_18_Alarm_3, out Device_18_Alarm_Description_3, out Device_18_Alarm_2, out Device_18_Alarm_Description_2, out Device_18_Alarm_1, out Device_18_Alarm_Description_1));

            BUS_chain.Children.Add(Device_19_wrappanel = CreateDevice(19, Device_19_Click, null,
                out Device_19_image, out Device_19_type_textbox, out Device_19_Load_config_wrappanel, out Device_19_Load_config_combobox, out Device_19_Switching_mode_combobox,
                out Device_19_Burst_timebase_wrappanel, out Device_19_Burst_timebase_slider, out Device_19_Burst_timebase_textbox,
                out Device_19_Control_level_wrappanel, out Device_19_Control_level_slider, out Device_19_Control_level_textbox,
                out Device_19_L1_L2_L3_labels, out Device_19_RMS_Current_L1, out Device_19_RMS_Current_L2, out Device_19_RMS_Current_L3, out Device_19_RMS_Current_1P, out Device_19_Real_Power,
                out Device_19_Alarm_3, out Device_19_Alarm_Description_3, out Device_19_Alarm_2, out Device_19_Alarm_Description_2, out Device_19_Alarm_1, out Device_19_Alarm_Description_1));

            BUS_chain.Children.Add(Device_20_wrappanel = CreateDevice(20, Device_20_Click, null,
                out Device_20_image, out Device_20_type_textbox, out Device_20_Load_config_wrappanel, out Device_20_Load_config_combobox, out Device_20_Switching_mode_combobox,
                out Device_20_Burst_timebase_wrappanel, out Device_20_Burst_timebase_slider, out Device_20_Burst_timebase_textbox,
                out Device_20_Control_level_wrappanel, out Device_20_Control_level_slider, out Device_20_Control_level_textbox,
                out Device_20_L1_L2_L3_labels, out Device_20_RMS_Current_L1, out Device_20_RMS_Current_L2, out Device_20_RMS_Current_L3, out Device_20_RMS_Current_1P, out Device_20_Real_Power,
                out Device_20_Alarm_3, out Device_20_Alarm_Description_3, out Device_20_Alarm_2, out Device_20_Alarm_Description_2, out Device_20_Alarm_1, out Device_20_Alarm_Description_1));

            BUS_chain.Children.Add(Device_21_wrappanel = CreateDevice(21, Device_21_Click, null,
                out Device_21_image, out Device_21_type_textbox, out Device_21_Load_config_wrappanel, out Device_21_Load_config_combobox, out Device_21_Switching_mode_combobox,
                out Device_21_Burst_timebase_wrappanel, out Device_21_Burst_timebase_slider, out Device_21_Burst_timebase_textbox,
                out Device_21_Control_level_wrappanel, out Device_21_Control_level_slider, out Device_21_Control_level_textbox,
                out Device_21_L1_L2_L3_labels, out Device_21_RMS_Current_L1, out Device_21_RMS_Current_L2, out Device_21_RMS_Current_L3, out Device_21_RMS_Current_1P, out Device_21_Real_Power,
                out Device_21_Alarm_3, out Device_21_Alarm_Description_3, out Device_21_Alarm_2, out Device_21_Alarm_Description_2, out Device_21_Alarm_1, out Device_21_Alarm_Description_1));

            BUS_chain.Children.Add(Device_22_wrappanel = CreateDevice(22, Device_22_Click, null,
                out Device_22_image, out Device_22_type_textbox, out Device_22_Load_config_wrappanel, out Device_22_Load_config_combobox, out Device_22_Switching_mode_combobox,
                out Device_22_Burst_timebase_wrappanel, out Device_22_Burst_timebase_slider, out Device_22_Burst_timebase_textbox,
                out Device_22_Control_level_wrappanel, out Device_22_Control_level_slider, out Device_22_Control_level_textbox,
                out Device_22_L1_L2_L3_labels, out Device_22_RMS_Current_L1, out Device_22_RMS_Current_L2, out Device_22_RMS_Current_L3, out Device_22_RMS_Current_1P, out Device_22_Real_Power,
                out Device_22_Alarm_3, out Device_22_Alarm_Description_3, out Device_22_Alarm_2, out Device_22_Alarm_Description_2, out Device_22_Alarm_1, out Device_22_Alarm_Description_1));

            BUS_chain.Children.Add(Device_23_wrappanel = CreateDevice(23, Device_23_Click, null,
                out Device_23_image, out Device_23_type_textbox, out Device_23_Load_config_wrappanel, out Device_23_Load_config_combobox, out Device_23_Switching_mode_combobox,
                out Device_23_Burst_timebase_wrappanel, out Device_23_Burst_timebase_slider, out Device_23_Burst_timebase_textbox,
                out Device_23_Control_level_wrappanel, out Device_23_Control_level_slider, out Device_23_Control_level_textbox,
                out Device_23_L1_L2_L3_labels, out Device_23_RMS_Current_L1, out Device_23_RMS_Current_L2, out Device_23_RMS_Current_L3, out Device_23_RMS_Current_1P, out Device_23_Real_Power,
                out Device_23_Alarm_3, out Device_23_Alarm_Description_3, out Device_23_Alarm_2, out Device_23_Alarm_Description_2, out Device_23_Alarm_1, out Device_23_Alarm_Description_1));

            BUS_chain.Children.Add(Device_24_wrappanel = CreateDevice(24, Device_24_Click, null,
                out Device_24_image, out Device_24_type_textbox, out Device_24_Load_config_wrappanel, out Device_24_Load_config_combobox, out Device_24_Switching_mode_combobox,
                out Device_24_Burst_timebase_wrappanel, out Device_24_Burst_timebase_slider, out Device_24_Burst_timebase_textbox,
                out Device_24_Control_level_wrappanel, out Device_24_Control_level_slider, out Device_24_Control_level_textbox,
                out Device_24_L1_L2_L3_labels, out Device_24_RMS_Current_L1, out Device_24_RMS_Current_L2, out Device_24_RMS_Current_L3, out Device_24_RMS_Current_1P, out Device_24_Real_Power,
                out Device_24_Alarm_3, out Device_24_Alarm_Description_3, out Device_24_Alarm_2, out Device_24_Alarm_Description_2, out Device_24_Alarm_1, out Device_24_Alarm_Description_1));

            BUS_chain.Children.Add(Device_25_wrappanel = CreateDevice(25, Device_25_Click, null,
                out Device_25_image, out Device_25_type_textbox, out Device_25_Load_config_wrappanel, out Device_25_Load_config_combobox, out Device_25_Switching_mode_combobox,
                out Device_25_Burst_timebase_wrappanel, out Device_25_Burst_timebase_slider, out Device_25_Burst_timebase_textbox,
                out Device_25_Control_level_wrappanel, out Device_25_Control_level_slider, out Device_25_Control_level_textbox,
                out Device_25_L1_L2_L3_labels, out Device_25_RMS_Current_L1, out Device_25_RMS_Current_L2, out Device_25_RMS_Current_L3, out Device_25_RMS_Current_1P, out Device_25_Real_Power,
                out Device_25_Alarm_3, out Device_25_Alarm_Description_3, out Device_25_Alarm_2, out Device_25_Alarm_Description_2, out Device_25_Alarm_1, out Device_25_Alarm_Description_1));

            BUS_chain.Children.Add(Device_26_wrappanel = CreateDevice(26, Device_26_Click, null,
                out Device_26_image, out Device_26_type_textbox, out Device_26_Load_config_wrappanel, out Device_26_Load_config_combobox, out Device_26_Switching_mode_combobox,
                out Device_26_Burst_timebase_wrappanel, out Device_26_Burst_timebase_slider, out Device_26_Burst_timebase_textbox,
                out Device_26_Control_level_wrappanel, out Device_26_Control_level_slider, out Device_26_Control_level_textbox,
                out Device_26_L1_L2_L3_labels, out Device_26_RMS_Current_L1, out Device_26_RMS_Current_L2, out Device_26_RMS_Current_L3, out Device_26_RMS_Current_1P, out Device_26_Real_Power,
                out Device_26_Alarm_3, out Device_26_Alarm_Description_3, out Device_26_Alarm_2, out Device_26_Alarm_Description_2, out Device_26_Alarm_1, out Device_26_Alarm_Description_1));

            BUS_chain.Children.Add(Device_27_wrappanel = CreateDevice(27, Device_27_Click, null,
                out Device_27_image, out Device_27_type_textbox, out Device_27_Load_config_wrappanel, out Device_27_Load_config_combobox, out Device_27_Switching_mode_combobox,
                out Device_27_Burst_timebase_wrappanel, out Device_27_Burst_timebase_slider, out Device_27_Burst_timebase_textbox,
                out Device_27_Control_level_wrappanel, out Device_27_Control_level_slider, out Device_27_Control_level_textbox,
                out Device_27_L1_L2_L3_labels, out Device_27_RMS_Current_L1, out Device_27_RMS_Current_L2, out Device_27_RMS_Current_L3, out Device_27_RMS_Current_1P, out Device_27_Real_Power,
                out Device_27_Alarm_3, out Device_27_Alarm_Description_3, out Device_27_Alarm_2, out Device_27_Alarm_Description_2, out Device_27_Alarm_1, out Device_27_Alarm_Description_1));

            BUS_chain.Children.Add(Device_28_wrappanel = CreateDevice(28, Device_28_Click, null,
                out Device_28_image, out Device_28_type_textbox, out Device_28_Load_config_wrappanel, out Device_28_Load_config_combobox, out Device_28_Switching_mode_combobox,
                out Device_28_Burst_timebase_wrappanel, out Device_28_Burst_timebase_slider, out Device_28_Burst_timebase_textbox,
                out Device_28_Control_level_wrappanel, out Device_28_Control_level_slider, out Device_28_Control_level_textbox,
                out Device_28_L1_L2_L3_labels, out Device_28_RMS_Current_L1, out Device_28_RMS_Current_L2, out Device_28_RMS_Current_L3, out Device_28_RMS_Current_1P, out Device_28_Real_Power,
                out Device_28_Alarm_3, out Device_28_Alarm_Description_3, out Device_28_Alarm_2, out Device_28_Alarm_Description_2, out Device_28_Alarm_1, out Device_28_Alarm_Description_1));

            BUS_chain.Children.Add(Device_29_wrappanel = CreateDevice(29, Device_29_Click, null,
                out Device_29_image, out Device_29_type_textbox, out Device_29_Load_config_wrappanel, out Device_29_Load_config_combobox, out Device_29_Switching_mode_combobox,
                out Device_29_Burst_timebase_wrappanel, out Device_29_Burst_timebase_slider, out Device_29_Burst_timebase_textbox,
                out Device_29_Control_level_wrappanel, out Device_29_Control_level_slider, out Device_29_Control_level_textbox,
                out Device_29_L1_L2_L3_labels, out Device_29_RMS_Current_L1, out Device_29_RMS_Current_L2, out Device_29_RMS_Current_L3, out Device_29_RMS_Current_1P, out Device_29_Real_Power,
                out Device_29_Alarm_3, out Device_29_Alarm_Description_3, out Device_29_Alarm_2, out Device_29_Alarm_Description_2, out Device_29_Alarm_1, out Device_29_Alarm_Description_1));

            BUS_chain.Children.Add(Device_30_wrappanel = CreateDevice(30, Device_30_Click, null,
                out Device_30_image, out Device_30_type_textbox, out Device_30_Load_config_wrappanel, out Device_30_Load_config_combobox, out Device_30_Switching_mode_combobox,
                out Device_30_Burst_timebase_wrappanel, out Device_30_Burst_timebase_slider, out Device_30_Burst_timebase_textbox,
                out Device_30_Control_level_wrappanel, out Device_30_Control_level_slider, out Device_30_Control_level_textbox,
                out Device_30_L1_L2_L3_labels, out Device_30_RMS_Current_L1, out Device_30_RMS_Current_L2, out Device_30_RMS_Current_L3, out Device_30_RMS_Current_1P, out Device_30_Real_Power,
                out Device_30_Alarm_3, out Device_30_Alarm_Description_3, out Device_30_Alarm_2, out Device_30_Alarm_Description_2, out Device_30_Alarm_1, out Device_30_Alarm_Description_1));

            BUS_chain.Children.Add(Device_31_wrappanel = CreateDevice(31, Device_31_Click, null,
                out Device_31_image, out Device_31_type_textbox, out Device_31_Load_config_wrappanel, out Device_31_Load_config_combobox, out Device_31_Switching_mode_combobox,
                out Device_31_Burst_timebase_wrappanel, out Device_31_Burst_timebase_slider, out Device_31_Burst_timebase_textbox,
                out Device_31_Control_level_wrappanel, out Device_31_Control_level_slider, out Device_31_Control_level_textbox,
                out Device_31_L1_L2_L3_labels, out Device_31_RMS_Current_L1, out Device_31_RMS_Current_L2, out Device_31_RMS_Current_L3, out Device_31_RMS_Current_1P, out Device_31_Real_Power,
                out Device_31_Alarm_3, out Device_31_Alarm_Description_3, out Device_31_Alarm_2, out Device_31_Alarm_Description_2, out Device_31_Alarm_1, out Device_31_Alarm_Description_1));

            BUS_chain.Children.Add(Device_32_wrappanel = CreateDevice(32, Device_32_Click, null,
                out Device_32_image, out Device_32_type_textbox, out Device_32_Load_config_wrappanel, out Device_32_Load_config_combobox, out Device_32_Switching_mode_combobox,
                out Device_32_Burst_timebase_wrappanel, out Device_32_Burst_timebase_slider, out Device_32_Burst_timebase_textbox,
                out Device_32_Control_level_wrappanel, out Device_32_Control_level_slider, out Device_32_Control_level_textbox,
                out Device_32_L1_L2_L3_labels, out Device_32_RMS_Current_L1, out Device_32_RMS_Current_L2, out Device_32_RMS_Current_L3, out Device_32_RMS_Current_1P, out Device_32_Real_Power,
                out Device_32_Alarm_3, out Device_32_Alarm_Description_3, out Device_32_Alarm_2, out Device_32_Alarm_Description_2, out Device_32_Alarm_1, out Device_32_Alarm_Description_1));

            var root = new StackPanel();
            root.Children.Add(header);
            root.Children.Add(alarms);
            root.Children.Add(BUS_chain);
            Content = new ScrollViewer { Content = root };
        }

        /// <summary>
        /// Lets construction, naming, registration and field assignment fit in one expression by
        /// returning the element it was given. The name must be a valid identifier and unique in
        /// the window's scope, or WPF throws. For example, calling CreateDevice(3, …) twice would
        /// fail on the second registration of Device_3_wrappanel.
        /// </summary>
        private T Named<T>(T element, string name) where T : FrameworkElement
        {
            // Setting Name is separate from registering it: RegisterName alone leaves the
            // element's Name property empty, and Name alone puts nothing in this scope.
            element.Name = name;
            // Resolves to the NameScope that InitializeComponent set on the window, which is what
            // later FindName calls search.
            RegisterName(name, element);
            return element;
        }

        /// <summary>
        /// Builds one bus alarm row: a named WrapPanel holding a named Image and then a named
        /// TextBox. Each name ends in the number, so 4 gives Alarm_4, Alarm_icon_4 and
        /// Alarm_description_4. The icon and text box come back through out parameters and the
        /// panel as the result, so one call fills three fields.
        /// </summary>
        private WrapPanel CreateAlarm(int number, out Image icon, out TextBox description)
        {
            // The built names match the field names, so FindName("Alarm_" + n) and the field
            // Alarm_n reach the same panel.
            var alarm = Named(new WrapPanel(), "Alarm_" + number);
            icon = Named(new Image(), "Alarm_icon_" + number);
            // The icon is added before the description, so on screen it sits to the left of the
            // text.
            alarm.Children.Add(icon);
            description = Named(new TextBox(), "Alarm_description_" + number);
            alarm.Children.Add(description);
            return alarm;
        }

        /// <summary>
        /// Builds one device row and returns its outer WrapPanel, handing each inner control back
        /// through out parameters. click is attached to the row's button. A non-null
        /// controlLevelOptions becomes an extra layer between the control level panel and its text
        /// box. Row child order: button, type box, load config panel, switching mode box, burst
        /// panel, control level panel, labels panel, then the L1, L2, L3, 1P and power boxes, then
        /// alarm panels 3, 2 and 1.
        /// </summary>
        private WrapPanel CreateDevice(int number, RoutedEventHandler click, StackPanel controlLevelOptions,
            out Image image, out TextBox typeTextbox,
            out WrapPanel loadConfigWrappanel, out ComboBox loadConfigCombobox, out ComboBox switchingModeCombobox,
            out WrapPanel burstTimebaseWrappanel, out Slider burstTimebaseSlider, out TextBox burstTimebaseTextbox,
            out WrapPanel controlLevelWrappanel, out Slider controlLevelSlider, out TextBox controlLevelTextbox,
            out WrapPanel labels, out TextBox rmsCurrentL1, out TextBox rmsCurrentL2, out TextBox rmsCurrentL3, out TextBox rmsCurrent1P, out TextBox realPower,
            out WrapPanel alarm3, out TextBox alarmDescription3, out WrapPanel alarm2, out TextBox alarmDescription2, out WrapPanel alarm1, out TextBox alarmDescription1)
        {
            // Prefix for every name in the row. Number 12 gives Device_12_, so names such as
            // Device_12_Real_Power and Device_12_Control_level_slider.
            string prefix = "Device_" + number + "_";
            // Outer row panel; the caller stores it in Device_<n>_wrappanel and adds it to
            // BUS_chain.
            var wrappanel = Named(new WrapPanel(), prefix + "wrappanel");
            // Rows start collapsed: the constructor shows the ones that device_order names.
            wrappanel.Visibility = Visibility.Collapsed;

            // The button has no name and no field. It can be reached only as the row's first child
            // or as the logical parent of the image.
            var button = new Button();
            button.Click += click;
            // The image becomes the button's content, so clicking anywhere on the picture raises
            // click.
            image = Named(new Image(), prefix + "image");
            button.Content = image;
            wrappanel.Children.Add(button);

            // Second child of the row; no handler is attached to it here.
            typeTextbox = Named(new TextBox(), prefix + "type_textbox");
            wrappanel.Children.Add(typeTextbox);

            // The load configuration panel starts collapsed and is shown only for the three-phase
            // types. The switching mode combo box sits beside it in the row, so every type keeps
            // it. Each input control carries the device number in Tag, where its handler reads
            // the unit address.
            loadConfigWrappanel = Named(new WrapPanel(), prefix + "Load_config_wrappanel");
            loadConfigWrappanel.Visibility = Visibility.Collapsed;
            loadConfigCombobox = Named(new ComboBox(), prefix + "Load_config_combobox");
            // Tag holds the device number as a boxed int, so a handler reads it back with an (int)
            // cast.
            loadConfigCombobox.Tag = number;
            loadConfigCombobox.SelectionChanged += Load_config_combobox_SelectionChanged;
            loadConfigWrappanel.Children.Add(loadConfigCombobox);
            wrappanel.Children.Add(loadConfigWrappanel);
            // Added to the row after the load config panel. While that panel is collapsed it takes
            // no space, so this box moves up next to the type box.
            switchingModeCombobox = Named(new ComboBox(), prefix + "Switching_mode_combobox");
            switchingModeCombobox.Tag = number;
            // One SelectionChanged handler serves the switching mode box of every device; rows
            // differ only by Tag.
            switchingModeCombobox.SelectionChanged += Switching_mode_options_SelectionChanged;
            wrappanel.Children.Add(switchingModeCombobox);

            // Like the load config panel, this panel starts collapsed. The control level panel
            // does not; it keeps the default Visible.
            burstTimebaseWrappanel = Named(new WrapPanel(), prefix + "Burst_timebase_wrappanel");
            burstTimebaseWrappanel.Visibility = Visibility.Collapsed;
            // The minimum of 1 means the slider can never produce 0 for the burst timebase. With
            // ticks every 1 from 1, any dragged value is rounded to a whole number between 1 and
            // 100.
            burstTimebaseSlider = Named(new Slider { Minimum = 1, Maximum = 100, TickFrequency = 1, IsSnapToTickEnabled = true, Tag = number }, prefix + "Burst_timebase_slider");
            burstTimebaseSlider.ValueChanged += Burst_timebase_slider_setting_ValueChanged;
            burstTimebaseWrappanel.Children.Add(burstTimebaseSlider);
            // The text box carries the same Tag as the slider, so the two handlers of one device
            // can tell which row they belong to.
            burstTimebaseTextbox = Named(new TextBox { Tag = number }, prefix + "Burst_timebase_textbox");
            burstTimebaseTextbox.KeyDown += Burst_timebase_setting_KeyDown;
            // PreviewKeyDown tunnels and fires before KeyDown whatever the order of these hook
            // lines; a key marked Handled there does not reach the KeyDown handler.
            burstTimebaseTextbox.PreviewKeyDown += Burst_timebase_setting_PreviewKeyDown;
            // GotFocus and LostFocus are routed events, so these handlers also see focus moving
            // inside the text box's own template.
            burstTimebaseTextbox.GotFocus += Burst_timebase_setting_GotFocus;
            burstTimebaseTextbox.LostFocus += Burst_timebase_setting_LostFocus;
            burstTimebaseWrappanel.Children.Add(burstTimebaseTextbox);
            wrappanel.Children.Add(burstTimebaseWrappanel);

            // This panel stays at the default Visible, so it shows as soon as its row is made
            // visible.
            controlLevelWrappanel = Named(new WrapPanel(), prefix + "Control_level_wrappanel");
            // Unlike the burst timebase slider, this one includes 0, so the control level can be
            // set anywhere from 0 to 100 in whole steps.
            controlLevelSlider = Named(new Slider { Minimum = 0, Maximum = 100, TickFrequency = 1, IsSnapToTickEnabled = true, Tag = number }, prefix + "Control_level_slider");
            controlLevelSlider.ValueChanged += Control_level_slider_setting_ValueChanged;
            controlLevelWrappanel.Children.Add(controlLevelSlider);
            controlLevelTextbox = Named(new TextBox { Tag = number }, prefix + "Control_level_textbox");
            // These are the same four hooks as on the burst text box, with separate handlers for
            // control level.
            controlLevelTextbox.PreviewKeyDown += Control_level_setting_PreviewKeyDown;
            controlLevelTextbox.KeyDown += Control_level_setting_KeyDown;
            controlLevelTextbox.GotFocus += Control_level_setting_GotFocus;
            controlLevelTextbox.LostFocus += Control_level_setting_LostFocus;
            // Only device 2 passes a panel. For it, the text box goes into that StackPanel, which
            // then joins the control level panel after the slider; every other device adds the
            // text box directly.
            if (controlLevelOptions != null)
            {
                // The text box is added to the options panel before that panel enters the row, so
                // the options panel carries its child from the start.
                controlLevelOptions.Children.Add(controlLevelTextbox);
                controlLevelWrappanel.Children.Add(controlLevelOptions);
            }
            else
            {
                // Same position as the device 2 layout, right after the slider, but one level
                // shallower.
                controlLevelWrappanel.Children.Add(controlLevelTextbox);
            }
            // The control level panel follows the burst panel in the row, so a collapsed burst
            // panel leaves no gap before it.
            wrappanel.Children.Add(controlLevelWrappanel);

            // Created empty; nothing is added to the labels panel here.
            labels = Named(new WrapPanel(), prefix + "L1_L2_L3_labels");
            wrappanel.Children.Add(labels);
            // Read-out boxes in row order L1, L2, L3, 1P, then real power. None of them has a
            // handler.
            rmsCurrentL1 = Named(new TextBox(), prefix + "RMS_Current_L1");
            wrappanel.Children.Add(rmsCurrentL1);
            rmsCurrentL2 = Named(new TextBox(), prefix + "RMS_Current_L2");
            wrappanel.Children.Add(rmsCurrentL2);
            rmsCurrentL3 = Named(new TextBox(), prefix + "RMS_Current_L3");
            wrappanel.Children.Add(rmsCurrentL3);
            rmsCurrent1P = Named(new TextBox(), prefix + "RMS_Current_1P");
            wrappanel.Children.Add(rmsCurrent1P);
            // The power box is the last control before the per-device alarm panels.
            realPower = Named(new TextBox(), prefix + "Real_Power");
            wrappanel.Children.Add(realPower);

            // Per-device alarm panels hold only a description box, with no icon, unlike the bus
            // alarm rows. They are added 3, 2, 1, so Alarm_3 comes first in the row, just as the
            // bus alarms stack from 5 down.
            alarm3 = Named(new WrapPanel(), prefix + "Alarm_3");
            alarmDescription3 = Named(new TextBox(), prefix + "Alarm_Description_3");
            alarm3.Children.Add(alarmDescription3);
            wrappanel.Children.Add(alarm3);
            alarm2 = Named(new WrapPanel(), prefix + "Alarm_2");
            alarmDescription2 = Named(new TextBox(), prefix + "Alarm_Description_2");
            alarm2.Children.Add(alarmDescription2);
            wrappanel.Children.Add(alarm2);
            // Alarm 1 is the last child of the row.
            alarm1 = Named(new WrapPanel(), prefix + "Alarm_1");
            alarmDescription1 = Named(new TextBox(), prefix + "Alarm_Description_1");
            alarm1.Children.Add(alarmDescription1);
            wrappanel.Children.Add(alarm1);

            // Every out parameter has been assigned by this point, as C# requires before a method
            // with out parameters returns.
            return wrappanel;
        }
    }
}
