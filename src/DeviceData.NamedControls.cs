/*
 * Binds the window's XAML-named elements to this class's fields and attaches the event handlers
 * that the rest of the DeviceData partial class reacts through. ConnectNamedControls looks up each
 * element by name with FindName, casts it to its control type and, for interactive elements,
 * subscribes handlers for selection, slider value, key, focus, check and click events. Numeric
 * entry boxes all get the same four handlers: PreviewKeyDown, KeyDown, GotFocus and LostFocus. The
 * lookups only succeed once the XAML content is loaded into the window's namescope. Each call adds
 * every handler again, so a second call would make each event run its handler twice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;


namespace DalbeVio
{
    public partial class DeviceData : Window
    {
        /// <summary>
        /// Each lookup passes nameof of the field, so the searched name is the field name itself;
        /// renaming a field without renaming its x:Name makes FindName return null. A null result
        /// casts to null without error, and the next += on that field throws
        /// NullReferenceException; an element of another type throws InvalidCastException at the
        /// cast.
        /// </summary>
        private void ConnectNamedControls()
        {
            // Window_Closed is attached before any lookup, so it stays attached even if a later
            // lookup or cast throws partway through this method.
            Closed += Window_Closed;

            // These header elements get no handlers, so a missing name here only leaves a null
            // field; nothing fails until other code uses it.
            Device_name = (TextBlock)FindName(nameof(Device_name));
            Device_image = (Image)FindName(nameof(Device_image));
            Device_type_output = (TextBox)FindName(nameof(Device_type_output));

            // SelectionChanged is raised for changes made from code as well as by the user. A
            // selection already set by the XAML before this method runs happened before the
            // handler was attached, so it does not reach Load_config_combobox_SelectionChanged.
            Load_config_options = (WrapPanel)FindName(nameof(Load_config_options));
            Load_config_combobox = (ComboBox)FindName(nameof(Load_config_combobox));
            Load_config_combobox.SelectionChanged += Load_config_combobox_SelectionChanged;

            // The handler name uses "options" while the field uses "combobox"; both names stand as
            // they are, and only this line links them.
            Switching_mode_combobox = (ComboBox)FindName(nameof(Switching_mode_combobox));
            Switching_mode_combobox.SelectionChanged += Switching_mode_options_SelectionChanged;

            // The burst timebase setting can be edited either by the slider or by the text box
            // beside it. ValueChanged is raised on every change of Value, including assignments
            // from code, so any code that sets this slider's Value also runs
            // Burst_timebase_slider_setting_ValueChanged.
            Burst_timebase_options = (WrapPanel)FindName(nameof(Burst_timebase_options));
            Burst_timebase_slider_setting = (Slider)FindName(nameof(Burst_timebase_slider_setting));
            Burst_timebase_slider_setting.ValueChanged += Burst_timebase_slider_setting_ValueChanged;
            Burst_timebase_setting = (TextBox)FindName(nameof(Burst_timebase_setting));
            // WPF raises the tunnelling PreviewKeyDown before the bubbling KeyDown whatever order
            // the handlers are attached in here. Keys the TextBox handles itself do not reach a
            // plain KeyDown handler, so PreviewKeyDown is where every key can be seen first.
            Burst_timebase_setting.KeyDown += Burst_timebase_setting_KeyDown;
            Burst_timebase_setting.PreviewKeyDown += Burst_timebase_setting_PreviewKeyDown;
            // GotFocus and LostFocus mark the start and end of an edit; a value typed but never
            // confirmed by a key is only seen by the LostFocus handler.
            Burst_timebase_setting.GotFocus += Burst_timebase_setting_GotFocus;
            Burst_timebase_setting.LostFocus += Burst_timebase_setting_LostFocus;

            // Same slider and text box pairing as the burst timebase; the text box sits in its own
            // StackPanel, Control_level_textbox_options, which is stored separately from the outer
            // WrapPanel.
            Control_level_options = (WrapPanel)FindName(nameof(Control_level_options));
            Control_level_slider_setting = (Slider)FindName(nameof(Control_level_slider_setting));
            Control_level_slider_setting.ValueChanged += Control_level_slider_setting_ValueChanged;
            Control_level_textbox_options = (StackPanel)FindName(nameof(Control_level_textbox_options));
            Control_level_setting = (TextBox)FindName(nameof(Control_level_setting));
            Control_level_setting.PreviewKeyDown += Control_level_setting_PreviewKeyDown;
            Control_level_setting.KeyDown += Control_level_setting_KeyDown;
            Control_level_setting.GotFocus += Control_level_setting_GotFocus;
            Control_level_setting.LostFocus += Control_level_setting_LostFocus;

            // These Line shapes get no handlers; only their references are kept for other code in
            // this class.
            VC_line1 = (Line)FindName(nameof(VC_line1));
            VC_line2 = (Line)FindName(nameof(VC_line2));

            Switching_other_options = (WrapPanel)FindName(nameof(Switching_other_options));
            // Checked and Unchecked are separate events, so both are hooked to see each direction
            // of the toggle. Indeterminate is not hooked, so setting IsChecked to null raises
            // neither handler.
            Voltagecompensation_checkbox = (CheckBox)FindName(nameof(Voltagecompensation_checkbox));
            Voltagecompensation_checkbox.Checked += Voltagecompensation_Checked;
            Voltagecompensation_checkbox.Unchecked += Voltagecompensation_Unchecked;
            // Softstart_label is a plain TextBlock stored next to its checkbox; it gets no
            // handler.
            Softstart_label = (TextBlock)FindName(nameof(Softstart_label));
            Softstart_checkbox = (CheckBox)FindName(nameof(Softstart_checkbox));
            Softstart_checkbox.Checked += Softstart_Checked;
            Softstart_checkbox.Unchecked += Softstart_Unchecked;

            // The voltage compensation value box gets the same four handlers as the other numeric
            // entry boxes.
            Voltage_compensation_options = (WrapPanel)FindName(nameof(Voltage_compensation_options));
            Voltage_compensation_setting = (TextBox)FindName(nameof(Voltage_compensation_setting));
            Voltage_compensation_setting.PreviewKeyDown += Voltage_compensation_setting_PreviewKeyDown;
            Voltage_compensation_setting.KeyDown += Voltage_compensation_setting_KeyDown;
            Voltage_compensation_setting.GotFocus += Voltage_compensation_setting_GotFocus;
            Voltage_compensation_setting.LostFocus += Voltage_compensation_setting_LostFocus;

            // Four Line shapes for the soft-start section, stored without handlers like the VC
            // lines above.
            SS_line1 = (Line)FindName(nameof(SS_line1));
            SS_line2 = (Line)FindName(nameof(SS_line2));
            SS_line3 = (Line)FindName(nameof(SS_line3));
            SS_line4 = (Line)FindName(nameof(SS_line4));

            // The three soft-start value boxes below, for time, current and OFF time, each pair a
            // WrapPanel container with a TextBox carrying the four-handler pattern.
            Softstart_time_options = (WrapPanel)FindName(nameof(Softstart_time_options));
            Softstart_time_setting = (TextBox)FindName(nameof(Softstart_time_setting));
            Softstart_time_setting.KeyDown += Softstart_time_setting_KeyDown;
            Softstart_time_setting.PreviewKeyDown += Softstart_time_setting_PreviewKeyDown;
            Softstart_time_setting.GotFocus += Softstart_time_setting_GotFocus;
            Softstart_time_setting.LostFocus += Softstart_time_setting_LostFocus;

            // The soft-start current value box follows the same pattern as the time box above.
            Softstart_current_options = (WrapPanel)FindName(nameof(Softstart_current_options));
            Softstart_current_setting = (TextBox)FindName(nameof(Softstart_current_setting));
            Softstart_current_setting.KeyDown += Softstart_current_setting_KeyDown;
            Softstart_current_setting.PreviewKeyDown += Softstart_current_setting_PreviewKeyDown;
            Softstart_current_setting.GotFocus += Softstart_current_setting_GotFocus;
            Softstart_current_setting.LostFocus += Softstart_current_setting_LostFocus;

            // Last of the soft-start group; the container and text box names share the
            // Softstart_OFFtimeto prefix.
            Softstart_OFFtimeto_options = (WrapPanel)FindName(nameof(Softstart_OFFtimeto_options));
            Softstart_OFFtimeto_setting = (TextBox)FindName(nameof(Softstart_OFFtimeto_setting));
            Softstart_OFFtimeto_setting.KeyDown += Softstart_OFFtimeto_setting_KeyDown;
            Softstart_OFFtimeto_setting.PreviewKeyDown += Softstart_OFFtimeto_setting_PreviewKeyDown;
            Softstart_OFFtimeto_setting.GotFocus += Softstart_OFFtimeto_setting_GotFocus;
            Softstart_OFFtimeto_setting.LostFocus += Softstart_OFFtimeto_setting_LostFocus;

            // Click is raised by mouse release and by keyboard activation of the focused button.
            // The handler names differ from the field names (Device_Factory_Reset goes to
            // Reset_Device_Click), so this line is the only link between them.
            Device_Factory_Reset = (Button)FindName(nameof(Device_Factory_Reset));
            Device_Factory_Reset.Click += Reset_Device_Click;
            Store_Paramters = (Button)FindName(nameof(Store_Paramters));
            Store_Paramters.Click += Store_Paramters_Click;

            // Alarm slot 1 stores only its icon and description, while slots 2 and 3 also store a
            // WrapPanel container; none of the alarm display elements get handlers.
            Alarm_icon_1 = (Image)FindName(nameof(Alarm_icon_1));
            Alarm_description_1 = (TextBox)FindName(nameof(Alarm_description_1));
            Alarm_2 = (WrapPanel)FindName(nameof(Alarm_2));
            Alarm_icon_2 = (Image)FindName(nameof(Alarm_icon_2));
            Alarm_description_2 = (TextBox)FindName(nameof(Alarm_description_2));
            Alarm_3 = (WrapPanel)FindName(nameof(Alarm_3));
            Alarm_icon_3 = (Image)FindName(nameof(Alarm_icon_3));
            Alarm_description_3 = (TextBox)FindName(nameof(Alarm_description_3));

            // Unchecked is attached before Checked here; the order has no effect, since each event
            // only calls its own handler.
            Alarm_Recovery_Toggle = (CheckBox)FindName(nameof(Alarm_Recovery_Toggle));
            Alarm_Recovery_Toggle.Unchecked += Alarm_Recovery_Toggle_Unchecked;
            Alarm_Recovery_Toggle.Checked += Alarm_Recovery_Toggle_Checked;
            // Alarm_Recovery_Mode is a TextBlock stored without a handler, next to the toggle and
            // the Reset_Alarm button.
            Alarm_Recovery_Mode = (TextBlock)FindName(nameof(Alarm_Recovery_Mode));
            Reset_Alarm = (Button)FindName(nameof(Reset_Alarm));
            Reset_Alarm.Click += Reset_Alarm_Click;

            // The measurement boxes below get no handlers. RMS current, hold current and voltage
            // each have L1, L2, L3 and 1P boxes; frequency, power, energy and the two running-hour
            // counters have one box each.
            L1_L2_L3_labels = (WrapPanel)FindName(nameof(L1_L2_L3_labels));
            RMS_Current_L1 = (TextBox)FindName(nameof(RMS_Current_L1));
            RMS_Current_L2 = (TextBox)FindName(nameof(RMS_Current_L2));
            RMS_Current_L3 = (TextBox)FindName(nameof(RMS_Current_L3));
            RMS_Current_1P = (TextBox)FindName(nameof(RMS_Current_1P));
            Hold_Current_L1 = (TextBox)FindName(nameof(Hold_Current_L1));
            Hold_Current_L2 = (TextBox)FindName(nameof(Hold_Current_L2));
            Hold_Current_L3 = (TextBox)FindName(nameof(Hold_Current_L3));
            Hold_Current_1P = (TextBox)FindName(nameof(Hold_Current_1P));
            Voltage_L1 = (TextBox)FindName(nameof(Voltage_L1));
            Voltage_L2 = (TextBox)FindName(nameof(Voltage_L2));
            Voltage_L3 = (TextBox)FindName(nameof(Voltage_L3));
            Voltage_1P = (TextBox)FindName(nameof(Voltage_1P));
            Frequency = (TextBox)FindName(nameof(Frequency));
            Real_Power = (TextBox)FindName(nameof(Real_Power));
            Apparent_Power = (TextBox)FindName(nameof(Apparent_Power));
            Energy = (TextBox)FindName(nameof(Energy));
            SSR_Running_Hours = (TextBox)FindName(nameof(SSR_Running_Hours));
            Load_Running_Hours = (TextBox)FindName(nameof(Load_Running_Hours));

            // Each TEACH current and voltage entry stores a label, a StackPanel container and a
            // TextBox with the four-handler pattern. The L1, L2 and L3 entries have a label field,
            // the 1P entries do not.
            TEACH_Current_L1_label = (TextBlock)FindName(nameof(TEACH_Current_L1_label));
            TEACH_Current_L1_options = (StackPanel)FindName(nameof(TEACH_Current_L1_options));
            TEACH_Current_L1 = (TextBox)FindName(nameof(TEACH_Current_L1));
            TEACH_Current_L1.GotFocus += TEACH_Current_L1_GotFocus;
            TEACH_Current_L1.KeyDown += TEACH_Current_L1_KeyDown;
            TEACH_Current_L1.PreviewKeyDown += TEACH_Current_L1_PreviewKeyDown;
            TEACH_Current_L1.LostFocus += TEACH_Current_L1_LostFocus;

            // The 1P current entry has no label field, only its container and text box; its
            // handlers are attached in a different order, which does not change when WPF raises
            // them.
            TEACH_Current_1P_options = (StackPanel)FindName(nameof(TEACH_Current_1P_options));
            TEACH_Current_1P = (TextBox)FindName(nameof(TEACH_Current_1P));
            TEACH_Current_1P.KeyDown += TEACH_Current_1P_KeyDown;
            TEACH_Current_1P.GotFocus += TEACH_Current_1P_GotFocus;
            TEACH_Current_1P.PreviewKeyDown += TEACH_Current_1P_PreviewKeyDown;
            TEACH_Current_1P.LostFocus += TEACH_Current_1P_LostFocus;

            // The L2 entry has the same label, container and text box trio as L1.
            TEACH_Current_L2_label = (TextBlock)FindName(nameof(TEACH_Current_L2_label));
            TEACH_Current_L2_options = (StackPanel)FindName(nameof(TEACH_Current_L2_options));
            TEACH_Current_L2 = (TextBox)FindName(nameof(TEACH_Current_L2));
            TEACH_Current_L2.GotFocus += TEACH_Current_L2_GotFocus;
            TEACH_Current_L2.KeyDown += TEACH_Current_L2_KeyDown;
            TEACH_Current_L2.PreviewKeyDown += TEACH_Current_L2_PreviewKeyDown;
            TEACH_Current_L2.LostFocus += TEACH_Current_L2_LostFocus;

            // The L3 entry completes the three-phase current set.
            TEACH_Current_L3_label = (TextBlock)FindName(nameof(TEACH_Current_L3_label));
            TEACH_Current_L3_options = (StackPanel)FindName(nameof(TEACH_Current_L3_options));
            TEACH_Current_L3 = (TextBox)FindName(nameof(TEACH_Current_L3));
            TEACH_Current_L3.GotFocus += TEACH_Current_L3_GotFocus;
            TEACH_Current_L3.KeyDown += TEACH_Current_L3_KeyDown;
            TEACH_Current_L3.PreviewKeyDown += TEACH_Current_L3_PreviewKeyDown;
            TEACH_Current_L3.LostFocus += TEACH_Current_L3_LostFocus;

            // The TEACH voltage entries mirror the TEACH current entries: L1, 1P, L2 and L3, with
            // a label field on the phase entries only.
            TEACH_Voltage_L1_label = (TextBlock)FindName(nameof(TEACH_Voltage_L1_label));
            TEACH_Voltage_L1_options = (StackPanel)FindName(nameof(TEACH_Voltage_L1_options));
            TEACH_Voltage_L1 = (TextBox)FindName(nameof(TEACH_Voltage_L1));
            TEACH_Voltage_L1.GotFocus += TEACH_Voltage_L1_GotFocus;
            TEACH_Voltage_L1.KeyDown += TEACH_Voltage_L1_KeyDown;
            TEACH_Voltage_L1.PreviewKeyDown += TEACH_Voltage_L1_PreviewKeyDown;
            TEACH_Voltage_L1.LostFocus += TEACH_Voltage_L1_LostFocus;

            // The 1P voltage entry, like the 1P current entry, has no label field.
            TEACH_Voltage_1P_options = (StackPanel)FindName(nameof(TEACH_Voltage_1P_options));
            TEACH_Voltage_1P = (TextBox)FindName(nameof(TEACH_Voltage_1P));
            TEACH_Voltage_1P.GotFocus += TEACH_Voltage_1P_GotFocus;
            TEACH_Voltage_1P.KeyDown += TEACH_Voltage_1P_KeyDown;
            TEACH_Voltage_1P.PreviewKeyDown += TEACH_Voltage_1P_PreviewKeyDown;
            TEACH_Voltage_1P.LostFocus += TEACH_Voltage_1P_LostFocus;

            TEACH_Voltage_L2_label = (TextBlock)FindName(nameof(TEACH_Voltage_L2_label));
            TEACH_Voltage_L2_options = (StackPanel)FindName(nameof(TEACH_Voltage_L2_options));
            TEACH_Voltage_L2 = (TextBox)FindName(nameof(TEACH_Voltage_L2));
            TEACH_Voltage_L2.GotFocus += TEACH_Voltage_L2_GotFocus;
            TEACH_Voltage_L2.KeyDown += TEACH_Voltage_L2_KeyDown;
            TEACH_Voltage_L2.PreviewKeyDown += TEACH_Voltage_L2_PreviewKeyDown;
            TEACH_Voltage_L2.LostFocus += TEACH_Voltage_L2_LostFocus;

            TEACH_Voltage_L3_label = (TextBlock)FindName(nameof(TEACH_Voltage_L3_label));
            TEACH_Voltage_L3_options = (StackPanel)FindName(nameof(TEACH_Voltage_L3_options));
            TEACH_Voltage_L3 = (TextBox)FindName(nameof(TEACH_Voltage_L3));
            TEACH_Voltage_L3.GotFocus += TEACH_Voltage_L3_GotFocus;
            TEACH_Voltage_L3.KeyDown += TEACH_Voltage_L3_KeyDown;
            TEACH_Voltage_L3.PreviewKeyDown += TEACH_Voltage_L3_PreviewKeyDown;
            TEACH_Voltage_L3.LostFocus += TEACH_Voltage_L3_LostFocus;

            // The load deviation entry has a container and a text box but no label field.
            TEACH_load_deviation_options = (StackPanel)FindName(nameof(TEACH_load_deviation_options));
            TEACH_load_deviation = (TextBox)FindName(nameof(TEACH_load_deviation));
            TEACH_load_deviation.GotFocus += TEACH_load_deviation_GotFocus;
            TEACH_load_deviation.KeyDown += TEACH_load_deviation_KeyDown;
            TEACH_load_deviation.PreviewKeyDown += TEACH_load_deviation_PreviewKeyDown;
            TEACH_load_deviation.LostFocus += TEACH_load_deviation_LostFocus;

            // Only the TEACH button gets a handler; the two Ellipse indicators are stored without
            // events so other code in this class can change how they look.
            TEACH = (Button)FindName(nameof(TEACH));
            TEACH.Click += TEACH_Click;
            TEACH_busy_LED = (Ellipse)FindName(nameof(TEACH_busy_LED));
            TEACH_successful_LED = (Ellipse)FindName(nameof(TEACH_successful_LED));

            // The limit boxes below each pair a StackPanel container with a TextBox carrying the
            // four-handler pattern. L1 and 1P have under and over boxes with labels held outside
            // any per-phase WrapPanel.
            Under_Over_labels = (WrapPanel)FindName(nameof(Under_Over_labels));
            Current_limit_L1_label = (TextBlock)FindName(nameof(Current_limit_L1_label));
            Current_limit_1P_label = (TextBlock)FindName(nameof(Current_limit_1P_label));

            Current_limit_L1_under_options = (StackPanel)FindName(nameof(Current_limit_L1_under_options));
            Current_limit_L1_under = (TextBox)FindName(nameof(Current_limit_L1_under));
            Current_limit_L1_under.GotFocus += Current_limit_L1_under_GotFocus;
            Current_limit_L1_under.KeyDown += Current_limit_L1_under_KeyDown;
            Current_limit_L1_under.PreviewKeyDown += Current_limit_L1_under_PreviewKeyDown;
            Current_limit_L1_under.LostFocus += Current_limit_L1_under_LostFocus;

            Current_limit_L1_over_options = (StackPanel)FindName(nameof(Current_limit_L1_over_options));
            Current_limit_L1_over = (TextBox)FindName(nameof(Current_limit_L1_over));
            Current_limit_L1_over.GotFocus += Current_limit_L1_over_GotFocus;
            Current_limit_L1_over.KeyDown += Current_limit_L1_over_KeyDown;
            Current_limit_L1_over.PreviewKeyDown += Current_limit_L1_over_PreviewKeyDown;
            Current_limit_L1_over.LostFocus += Current_limit_L1_over_LostFocus;

            Current_limit_1P_under_options = (StackPanel)FindName(nameof(Current_limit_1P_under_options));
            Current_limit_1P_under = (TextBox)FindName(nameof(Current_limit_1P_under));
            Current_limit_1P_under.GotFocus += Current_limit_1P_under_GotFocus;
            Current_limit_1P_under.KeyDown += Current_limit_1P_under_KeyDown;
            Current_limit_1P_under.PreviewKeyDown += Current_limit_1P_under_PreviewKeyDown;
            Current_limit_1P_under.LostFocus += Current_limit_1P_under_LostFocus;

            Current_limit_1P_over_options = (StackPanel)FindName(nameof(Current_limit_1P_over_options));
            Current_limit_1P_over = (TextBox)FindName(nameof(Current_limit_1P_over));
            Current_limit_1P_over.GotFocus += Current_limit_1P_over_GotFocus;
            Current_limit_1P_over.KeyDown += Current_limit_1P_over_KeyDown;
            Current_limit_1P_over.PreviewKeyDown += Current_limit_1P_over_PreviewKeyDown;
            Current_limit_1P_over.LostFocus += Current_limit_1P_over_LostFocus;

            // Unlike L1 and 1P, the L2 limits also store a WrapPanel container for the whole phase
            // row together with its label.
            Current_limit_L2_options = (WrapPanel)FindName(nameof(Current_limit_L2_options));
            Current_limit_L2_label = (TextBlock)FindName(nameof(Current_limit_L2_label));
            Current_limit_L2_under_options = (StackPanel)FindName(nameof(Current_limit_L2_under_options));
            Current_limit_L2_under = (TextBox)FindName(nameof(Current_limit_L2_under));
            Current_limit_L2_under.GotFocus += Current_limit_L2_under_GotFocus;
            Current_limit_L2_under.KeyDown += Current_limit_L2_under_KeyDown;
            Current_limit_L2_under.PreviewKeyDown += Current_limit_L2_under_PreviewKeyDown;
            Current_limit_L2_under.LostFocus += Current_limit_L2_under_LostFocus;

            Current_limit_L2_over_options = (StackPanel)FindName(nameof(Current_limit_L2_over_options));
            Current_limit_L2_over = (TextBox)FindName(nameof(Current_limit_L2_over));
            Current_limit_L2_over.GotFocus += Current_limit_L2_over_GotFocus;
            Current_limit_L2_over.KeyDown += Current_limit_L2_over_KeyDown;
            Current_limit_L2_over.PreviewKeyDown += Current_limit_L2_over_PreviewKeyDown;
            Current_limit_L2_over.LostFocus += Current_limit_L2_over_LostFocus;

            // The L3 limits repeat the L2 layout: a WrapPanel for the row, a label, and under and
            // over boxes each in its own StackPanel.
            Current_limit_L3_options = (WrapPanel)FindName(nameof(Current_limit_L3_options));
            Current_limit_L3_label = (TextBlock)FindName(nameof(Current_limit_L3_label));
            Current_limit_L3_under_options = (StackPanel)FindName(nameof(Current_limit_L3_under_options));
            Current_limit_L3_under = (TextBox)FindName(nameof(Current_limit_L3_under));
            Current_limit_L3_under.GotFocus += Current_limit_L3_under_GotFocus;
            Current_limit_L3_under.KeyDown += Current_limit_L3_under_KeyDown;
            Current_limit_L3_under.PreviewKeyDown += Current_limit_L3_under_PreviewKeyDown;
            Current_limit_L3_under.LostFocus += Current_limit_L3_under_LostFocus;

            Current_limit_L3_over_options = (StackPanel)FindName(nameof(Current_limit_L3_over_options));
            Current_limit_L3_over = (TextBox)FindName(nameof(Current_limit_L3_over));
            Current_limit_L3_over.GotFocus += Current_limit_L3_over_GotFocus;
            Current_limit_L3_over.KeyDown += Current_limit_L3_over_KeyDown;
            Current_limit_L3_over.PreviewKeyDown += Current_limit_L3_over_PreviewKeyDown;
            Current_limit_L3_over.LostFocus += Current_limit_L3_over_LostFocus;

            // The voltage and frequency limits each have a single under and over box, with no
            // per-phase split and no label field.
            Voltage_limit_under_options = (StackPanel)FindName(nameof(Voltage_limit_under_options));
            Voltage_limit_under = (TextBox)FindName(nameof(Voltage_limit_under));
            Voltage_limit_under.GotFocus += Voltage_limit_under_GotFocus;
            Voltage_limit_under.KeyDown += Voltage_limit_under_KeyDown;
            Voltage_limit_under.PreviewKeyDown += Voltage_limit_under_PreviewKeyDown;
            Voltage_limit_under.LostFocus += Voltage_limit_under_LostFocus;

            Voltage_limit_over_options = (StackPanel)FindName(nameof(Voltage_limit_over_options));
            Voltage_limit_over = (TextBox)FindName(nameof(Voltage_limit_over));
            Voltage_limit_over.GotFocus += Voltage_limit_over_GotFocus;
            Voltage_limit_over.KeyDown += Voltage_limit_over_KeyDown;
            Voltage_limit_over.PreviewKeyDown += Voltage_limit_over_PreviewKeyDown;
            Voltage_limit_over.LostFocus += Voltage_limit_over_LostFocus;

            // The frequency limit pair uses the same container and handler pattern as the voltage
            // limit pair above.
            Frequency_limit_under_options = (StackPanel)FindName(nameof(Frequency_limit_under_options));
            Frequency_limit_under = (TextBox)FindName(nameof(Frequency_limit_under));
            Frequency_limit_under.GotFocus += Frequency_limit_under_GotFocus;
            Frequency_limit_under.KeyDown += Frequency_limit_under_KeyDown;
            Frequency_limit_under.PreviewKeyDown += Frequency_limit_under_PreviewKeyDown;
            Frequency_limit_under.LostFocus += Frequency_limit_under_LostFocus;

            Frequency_limit_over_options = (StackPanel)FindName(nameof(Frequency_limit_over_options));
            Frequency_limit_over = (TextBox)FindName(nameof(Frequency_limit_over));
            Frequency_limit_over.GotFocus += Frequency_limit_over_GotFocus;
            Frequency_limit_over.KeyDown += Frequency_limit_over_KeyDown;
            Frequency_limit_over.PreviewKeyDown += Frequency_limit_over_PreviewKeyDown;
            Frequency_limit_over.LostFocus += Frequency_limit_over_LostFocus;

            // The over-temperature pre-warning box is the last entry and gets the same four
            // handlers as every other numeric box.
            Over_temp_pre_warn_options = (StackPanel)FindName(nameof(Over_temp_pre_warn_options));
            Over_temp_pre_warn = (TextBox)FindName(nameof(Over_temp_pre_warn));
            Over_temp_pre_warn.GotFocus += Over_temp_pre_warn_GotFocus;
            Over_temp_pre_warn.KeyDown += Over_temp_pre_warn_KeyDown;
            Over_temp_pre_warn.PreviewKeyDown += Over_temp_pre_warn_PreviewKeyDown;
            Over_temp_pre_warn.LostFocus += Over_temp_pre_warn_LostFocus;
        }
    }
}
