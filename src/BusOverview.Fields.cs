using System.Windows;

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

        /// <summary>
        /// Static, so one timer slot serves every BusOverview instance. Constructing a second
        /// window replaces the reference held by the first, and the first window's Stop then acts
        /// on the newer timer.
        /// </summary>
        private static System.Timers.Timer BUSWindow_timer = null;
    }

    /// <summary>
    /// The load configurations in the order of holding register 106, from 0: the selected index of
    /// a load-configuration combobox is the value written to that register.
    /// </summary>
    public enum LoadType_List
    {
        Star_with_neutral,
        Star_without_neutral,
        Delta,
        Open_delta
    }
}
