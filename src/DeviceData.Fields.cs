/*
 * Holds the state of the DeviceData window: the number of the device it shows, one UInt16 array
 * per group of values, a lower limit for TEACH current and a shared timer. The arrays fall into
 * settings, load and alarm status, alarm thresholds, single-phase values and three-phase values
 * with one array per line L1 to L3. Most hold one element, while switching mode, control level and
 * load configuration hold several. Every array is allocated in its declaration, so none of them
 * starts out null.
 */
using System;
using System.Windows;

namespace DalbeVio
{
    public partial class DeviceData : Window
    {
        /// <summary>
        /// Readonly, so it can be assigned only in its declaration or a constructor and then stays
        /// fixed for the window's lifetime.
        /// </summary>
        private readonly int device_ID;
        /// <summary>
        /// Readonly fixes this array reference, but its five elements can still be written. The
        /// arrays declared without readonly can also have their reference replaced by another array
        /// of any length.
        /// </summary>
        private readonly UInt16[] Switching_mode_read = new UInt16[5];
        private UInt16[] Control_level_read = new UInt16[5];
        private UInt16[] Timebase_setting_read = new UInt16[2];
        private UInt16[] Softstart_time_setting_read = new UInt16[2];
        private UInt16[] Softstart_current_setting_read = new UInt16[1];
        private UInt16[] Softstart_OFFtimeto_setting_read = new UInt16[1];
        private UInt16[] Voltage_compensation_read = new UInt16[1];

        /// <summary>
        /// Eight elements, the largest array here. It is readonly like the switching mode array, so
        /// new values must go into the existing elements.
        /// </summary>
        private readonly UInt16[] Load_configuration_read = new UInt16[8];
        private readonly UInt16[] Alarm_Recovery_Mode_read = new UInt16[1];
        private UInt16[] Alarm_read = new UInt16[2];
        private UInt16[] SSR_Status_read = new UInt16[1];
        
        private UInt16[] Current_alarm_L1_under_read = new UInt16[1];
        private UInt16[] Current_alarm_L1_over_read = new UInt16[1];
        private UInt16[] Current_alarm_L2_under_read = new UInt16[1];
        private UInt16[] Current_alarm_L2_over_read = new UInt16[1];
        private UInt16[] Current_alarm_L3_under_read = new UInt16[1];
        private UInt16[] Current_alarm_L3_over_read = new UInt16[1];
        private UInt16[] Current_alarm_1P_under_read = new UInt16[1];
        private UInt16[] Current_alarm_1P_over_read = new UInt16[1];
        private UInt16[] Voltage_alarm_under_read = new UInt16[1];
        private UInt16[] Voltage_alarm_over_read = new UInt16[1];
        private UInt16[] Frequency_alarm_under_read = new UInt16[1];
        private UInt16[] Frequency_alarm_over_read = new UInt16[1];
        private UInt16[] Over_temp_pre_warning_alarm_read = new UInt16[1];

        private UInt16[] RMS_current_1P_value = new UInt16[1];
        private UInt16[] Hold_current_1P_value = new UInt16[1];
        private UInt16[] Voltage_1P_value = new UInt16[1];
        private UInt16[] Frequency_1P_value = new UInt16[1];
        private UInt16[] Real_power_1P_value = new UInt16[1];
        private UInt16[] Apparent_power_1P_value = new UInt16[1];
        /// <summary>
        /// The single-phase energy value is kept as two separate one-element arrays, a low and a
        /// high part, rather than one two-element array.
        /// </summary>
        private UInt16[] Energy_1P_low_value = new UInt16[1];
        private UInt16[] Energy_1P_high_value = new UInt16[1];
        private UInt16[] SSR_running_hours_1P_value = new UInt16[1];
        private UInt16[] Load_running_hours_1P_value = new UInt16[1];
        private UInt16[] TEACH_current_1P_value = new UInt16[1];
        private UInt16[] TEACH_voltage_1P_value = new UInt16[1];
        private UInt16[] TEACH_load_deviation_1P_value = new UInt16[1];

        private UInt16[] RMS_current_L1_value = new UInt16[1];
        private UInt16[] RMS_current_L2_value = new UInt16[1];
        private UInt16[] RMS_current_L3_value = new UInt16[1];
        private UInt16[] Hold_current_L1_value = new UInt16[1];
        private UInt16[] Hold_current_L2_value = new UInt16[1];
        private UInt16[] Hold_current_L3_value = new UInt16[1];
        private UInt16[] Voltage_L1_value = new UInt16[1];
        private UInt16[] Voltage_L2_value = new UInt16[1];
        private UInt16[] Voltage_L3_value = new UInt16[1];
        private UInt16[] Frequency_value = new UInt16[1];
        private UInt16[] Real_power_value = new UInt16[1];
        private UInt16[] Apparent_power_value = new UInt16[1];
        private UInt16[] Energy_low_value = new UInt16[1];
        private UInt16[] Energy_high_value = new UInt16[1];
        private UInt16[] SSR_running_hours_value = new UInt16[1];
        private UInt16[] Load_running_hours_value = new UInt16[1];
        private UInt16[] TEACH_current_L1_value = new UInt16[1];
        private UInt16[] TEACH_current_L2_value = new UInt16[1];
        private UInt16[] TEACH_current_L3_value = new UInt16[1];
        private UInt16[] TEACH_voltage_L1_value = new UInt16[1];
        private UInt16[] TEACH_voltage_L2_value = new UInt16[1];
        private UInt16[] TEACH_voltage_L3_value = new UInt16[1];
        private UInt16[] TEACH_load_deviation_3P_value = new UInt16[1];

        /// <summary>
        /// A mutable double that starts at 0.01, unlike the register arrays, which hold whole
        /// 16-bit values.
        /// </summary>
        private double TEACH_current_lower_limit = 0.01;

        /// <summary>
        /// Static, so one timer reference is shared by every DeviceData window. It stays null until
        /// something assigns it.
        /// </summary>
        private static System.Timers.Timer? DeviceWindow_timer;
    }
}
