using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for BusOverview.xaml
    /// </summary>
    /// 
    public partial class BusOverview : Window
    {
        /// <summary>
        /// Lets only top-row and numpad digit keys through; editing keys such as Backspace, Delete,
        /// Tab and the arrows are blocked too.
        /// </summary>
        private void Control_level_setting_KeyDown(object sender, KeyEventArgs e)
        {
            // Only allow numerals
            if ((e.Key < Key.D0) || (e.Key > Key.D9)) // if key is not a numeral
            {
                if ((e.Key < Key.NumPad0) || (e.Key > Key.NumPad9)) // if key is not a numpad numeral
                {
                    e.Handled = true;    // Disallow the input if not numeral
                }
            }
        }

        private void Burst_timebase_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            byte DeviceNumber = 0;
            TextBox textBox = (TextBox)sender;          // type casting of the sender object
            // The Tag holds the device number, counted from 1, so device 1 maps to index 0.
            DeviceNumber = (byte)Convert.ToInt16(textBox.Tag);
            myDevices_burst_timebase_textbox[DeviceNumber - 1].Clear();
        }


        private void Burst_timebase_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            byte DeviceNumber = 0;
            TextBox textBox = (TextBox)sender;                                  // type casting of the sender object
            DeviceNumber = (byte)Convert.ToInt16(textBox.Tag);
            // Shows the timebase of this box's own device, which its slider holds.
            myDevices_burst_timebase_textbox[DeviceNumber - 1].Text = Convert.ToString(myDevices_burst_timebase_slider[DeviceNumber - 1].Value);
        }

        private void Control_level_setting_GotFocus(object sender, RoutedEventArgs e)
        {
            byte DeviceNumber = 0;
            TextBox textBox = (TextBox)sender;          // type casting of the sender object
            DeviceNumber = (byte)Convert.ToInt16(textBox.Tag);
            myDevices_control_level_textbox[DeviceNumber - 1].Clear();
        }


        private void Control_level_setting_LostFocus(object sender, RoutedEventArgs e)
        {
            byte DeviceNumber;
            TextBox textBox = (TextBox)sender;                                      // type casting of the sender object
            DeviceNumber = (byte)Convert.ToInt16(textBox.Tag);
            // Restores the control level of this box's own device, which its slider holds.
            myDevices_control_level_textbox[DeviceNumber - 1].Text = Convert.ToString(myDevices_control_level_slider[DeviceNumber - 1].Value);
        }
    }    
}
