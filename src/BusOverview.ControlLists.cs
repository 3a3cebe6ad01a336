/*
 * Gathers the window's per-device controls, which the layout declares one by one under numbered
 * names, into lists so that code can reach a device's control by position instead of by field
 * name. Each block appends devices in order 1 to 32, so index 0 holds device 1's control and index
 * 31 holds device 32's. The two alarm blocks add three entries per device instead of one. The
 * constructor runs this method right after starting the window timer, and it performs its Modbus
 * reads only when lists_complete_flag, set as the last step here, equals 1. Its device loop then
 * uses one index j across many of these lists for the device at Modbus unit j + 1, so every block
 * must keep the same device order.
 */
using System.Windows;

namespace DalbeVio
{
    public partial class BusOverview : Window
    {
        /// <summary>
        /// Only appends, so for the lists declared as List it must run once per window. A second
        /// call would leave indexes 0 to 31 unchanged but add another copy of each control after
        /// them, and a list's Count would no longer match the slot count. The order of the blocks
        /// does not matter, since each fills its own list. The order inside each block does matter,
        /// because a control's position is its only link to a device.
        /// </summary>
        private void Add_BusOverview_Object_Lists()
        {
            // Device panels. In the constructor's second loop, myDevices_wrappanel[j] is made
            // visible when device_order[j] is 1, 2 or 3, so position j here must be the panel of
            // the j-th device on the bus. With device_order holding 3 entries, panels 0 to 2 can
            // be shown, and 3 to 31 keep the visibility the layout gives them.
            myDevices_wrappanel.Add(Device_1_wrappanel);
            myDevices_wrappanel.Add(Device_2_wrappanel);
            myDevices_wrappanel.Add(Device_3_wrappanel);
            myDevices_wrappanel.Add(Device_4_wrappanel);
            // With device_order holding {1, 2}, panels 0 and 1 are shown. Index 0 gets the RGx1P
            // picture, and index 1, being the last position, gets the RGC3P last-device picture.
            myDevices_wrappanel.Add(Device_5_wrappanel);
            myDevices_wrappanel.Add(Device_6_wrappanel);
            myDevices_wrappanel.Add(Device_7_wrappanel);
            myDevices_wrappanel.Add(Device_8_wrappanel);
            myDevices_wrappanel.Add(Device_9_wrappanel);
            // Two-digit device numbers start one below their name: Device_10_wrappanel goes to
            // index 9, because the names count from 1 and the list counts from 0.
            myDevices_wrappanel.Add(Device_10_wrappanel);
            myDevices_wrappanel.Add(Device_11_wrappanel);
            myDevices_wrappanel.Add(Device_12_wrappanel);
            myDevices_wrappanel.Add(Device_13_wrappanel);
            myDevices_wrappanel.Add(Device_14_wrappanel);
            myDevices_wrappanel.Add(Device_15_wrappanel);
            // Inserting, dropping or swapping a line here moves every following device onto
            // another panel. Without Device_16_wrappanel, index 15 would hold Device_17_wrappanel,
            // and the sixteenth device on the bus would be shown in the panel named for device 17.
            myDevices_wrappanel.Add(Device_16_wrappanel);
            myDevices_wrappanel.Add(Device_17_wrappanel);
            myDevices_wrappanel.Add(Device_18_wrappanel);
            myDevices_wrappanel.Add(Device_19_wrappanel);
            myDevices_wrappanel.Add(Device_20_wrappanel);
            myDevices_wrappanel.Add(Device_21_wrappanel);
            myDevices_wrappanel.Add(Device_22_wrappanel);
            myDevices_wrappanel.Add(Device_23_wrappanel);
            myDevices_wrappanel.Add(Device_24_wrappanel);
            myDevices_wrappanel.Add(Device_25_wrappanel);
            myDevices_wrappanel.Add(Device_26_wrappanel);
            myDevices_wrappanel.Add(Device_27_wrappanel);
            myDevices_wrappanel.Add(Device_28_wrappanel);
            myDevices_wrappanel.Add(Device_29_wrappanel);
            myDevices_wrappanel.Add(Device_30_wrappanel);
            myDevices_wrappanel.Add(Device_31_wrappanel);
            // Device_32_wrappanel is the last entry, index 31, so the list holds 32 panels.
            // device_order may hold at most 32 entries, or the image loop reads past the end of
            // this list.
            myDevices_wrappanel.Add(Device_32_wrappanel);

            // Device front images. The constructor sets myDevices_image[j].Source to a picture
            // chosen by device_order[j], and the last position, where j equals device_order.Count
            // - 1, gets a separate last-device picture. Image j must therefore belong to the same
            // device as panel j.
            myDevices_image.Add(Device_1_image);
            myDevices_image.Add(Device_2_image);
            myDevices_image.Add(Device_3_image);
            myDevices_image.Add(Device_4_image);
            myDevices_image.Add(Device_5_image);
            myDevices_image.Add(Device_6_image);
            myDevices_image.Add(Device_7_image);
            myDevices_image.Add(Device_8_image);
            myDevices_image.Add(Device_9_image);
            myDevices_image.Add(Device_10_image);
            myDevices_image.Add(Device_11_image);
            // With 12 entries in device_order, Device_12_image at index 11 is the one that gets
            // the last-device picture, because 11 equals device_order.Count - 1. Images 0 to 10
            // get the ordinary pictures.
            myDevices_image.Add(Device_12_image);
            myDevices_image.Add(Device_13_image);
            myDevices_image.Add(Device_14_image);
            myDevices_image.Add(Device_15_image);
            myDevices_image.Add(Device_16_image);
            myDevices_image.Add(Device_17_image);
            myDevices_image.Add(Device_18_image);
            myDevices_image.Add(Device_19_image);
            myDevices_image.Add(Device_20_image);
            myDevices_image.Add(Device_21_image);
            myDevices_image.Add(Device_22_image);
            myDevices_image.Add(Device_23_image);
            myDevices_image.Add(Device_24_image);
            myDevices_image.Add(Device_25_image);
            myDevices_image.Add(Device_26_image);
            myDevices_image.Add(Device_27_image);
            myDevices_image.Add(Device_28_image);
            myDevices_image.Add(Device_29_image);
            myDevices_image.Add(Device_30_image);
            myDevices_image.Add(Device_31_image);
            // Index 31. The constructor never clears a source, so images past the last used
            // position keep whatever the layout gave them.
            myDevices_image.Add(Device_32_image);

            // Alarm description boxes, three per device, ordered by device and then by alarm
            // number. Device n's alarm k, both counted from 1, lands at index 3 * (n - 1) + (k -
            // 1), so device 1 fills indexes 0 to 2 and device 2 starts at 3. Code reading this
            // list must step by 3 per device, not use the plain device index of the single-control
            // blocks.
            myDevices_alarm_descriptions_textbox.Add(Device_1_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_1_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_1_Alarm_Description_3);
            // Device 2's first alarm: 3 * (2 - 1) + (1 - 1) = 3.
            myDevices_alarm_descriptions_textbox.Add(Device_2_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_2_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_2_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_3_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_3_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_3_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_4_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_4_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_4_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_5_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_5_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_5_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_6_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_6_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_6_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_7_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_7_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_7_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_8_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_8_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_8_Alarm_Description_3);
            // Device 9's first alarm goes to 3 * 8 + 0 = 24, and its third alarm goes to 26.
            myDevices_alarm_descriptions_textbox.Add(Device_9_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_9_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_9_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_10_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_10_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_10_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_11_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_11_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_11_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_12_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_12_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_12_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_13_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_13_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_13_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_14_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_14_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_14_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_15_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_15_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_15_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_16_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_16_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_16_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_17_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_17_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_17_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_18_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_18_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_18_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_19_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_19_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_19_Alarm_Description_3);
            // Device 20's first alarm goes to 3 * 19 = 57, so a reader asking for device 20's
            // second alarm must use index 58.
            myDevices_alarm_descriptions_textbox.Add(Device_20_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_20_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_20_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_21_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_21_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_21_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_22_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_22_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_22_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_23_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_23_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_23_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_24_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_24_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_24_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_25_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_25_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_25_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_26_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_26_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_26_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_27_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_27_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_27_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_28_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_28_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_28_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_29_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_29_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_29_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_30_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_30_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_30_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_31_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_31_Alarm_Description_2);
            myDevices_alarm_descriptions_textbox.Add(Device_31_Alarm_Description_3);
            myDevices_alarm_descriptions_textbox.Add(Device_32_Alarm_Description_1);
            myDevices_alarm_descriptions_textbox.Add(Device_32_Alarm_Description_2);
            // Device 32's third alarm is index 3 * 31 + 2 = 95, the last one, so this list holds
            // 96 boxes.
            myDevices_alarm_descriptions_textbox.Add(Device_32_Alarm_Description_3);

            // Alarm panels follow exactly the same three-per-device order as the description
            // boxes, so index i names the same device and alarm in both lists. For example, index
            // 4 is device 2's second alarm in each. Reordering one block without the other would
            // pair a panel with another alarm's description.
            myDevices_alarms_wrappanel.Add(Device_1_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_1_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_1_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_2_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_2_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_2_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_3_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_3_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_3_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_4_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_4_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_4_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_5_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_5_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_5_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_6_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_6_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_6_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_7_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_7_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_7_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_8_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_8_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_8_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_9_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_9_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_9_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_10_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_10_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_10_Alarm_3);
            // Device 11's alarms fill indexes 30 to 32, starting at 3 * 10 = 30 for the first.
            myDevices_alarms_wrappanel.Add(Device_11_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_11_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_11_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_12_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_12_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_12_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_13_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_13_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_13_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_14_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_14_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_14_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_15_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_15_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_15_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_16_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_16_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_16_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_17_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_17_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_17_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_18_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_18_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_18_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_19_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_19_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_19_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_20_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_20_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_20_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_21_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_21_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_21_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_22_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_22_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_22_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_23_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_23_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_23_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_24_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_24_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_24_Alarm_3);
            // Device 25's alarms take indexes 72, 73 and 74.
            myDevices_alarms_wrappanel.Add(Device_25_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_25_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_25_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_26_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_26_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_26_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_27_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_27_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_27_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_28_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_28_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_28_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_29_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_29_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_29_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_30_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_30_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_30_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_31_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_31_Alarm_2);
            myDevices_alarms_wrappanel.Add(Device_31_Alarm_3);
            myDevices_alarms_wrappanel.Add(Device_32_Alarm_1);
            myDevices_alarms_wrappanel.Add(Device_32_Alarm_2);
            // Index 95, the 96th and last alarm panel, matching the last description box.
            myDevices_alarms_wrappanel.Add(Device_32_Alarm_3);

            // Type boxes. The constructor writes devices_type[j] into entry j for each of the
            // first IXDALOR_ip_registers_read[2] devices. With 4 connected devices, boxes 0 to 3
            // get a type string, and boxes 4 to 31 are left as the layout set them.
            myDevices_type_textbox.Add(Device_1_type_textbox);
            myDevices_type_textbox.Add(Device_2_type_textbox);
            myDevices_type_textbox.Add(Device_3_type_textbox);
            myDevices_type_textbox.Add(Device_4_type_textbox);
            myDevices_type_textbox.Add(Device_5_type_textbox);
            myDevices_type_textbox.Add(Device_6_type_textbox);
            myDevices_type_textbox.Add(Device_7_type_textbox);
            myDevices_type_textbox.Add(Device_8_type_textbox);
            myDevices_type_textbox.Add(Device_9_type_textbox);
            myDevices_type_textbox.Add(Device_10_type_textbox);
            myDevices_type_textbox.Add(Device_11_type_textbox);
            myDevices_type_textbox.Add(Device_12_type_textbox);
            myDevices_type_textbox.Add(Device_13_type_textbox);
            myDevices_type_textbox.Add(Device_14_type_textbox);
            myDevices_type_textbox.Add(Device_15_type_textbox);
            // Box j belongs to the device read as Modbus unit j + 1, so Device_16_type_textbox at
            // index 15 shows unit 16's type.
            myDevices_type_textbox.Add(Device_16_type_textbox);
            myDevices_type_textbox.Add(Device_17_type_textbox);
            myDevices_type_textbox.Add(Device_18_type_textbox);
            myDevices_type_textbox.Add(Device_19_type_textbox);
            myDevices_type_textbox.Add(Device_20_type_textbox);
            myDevices_type_textbox.Add(Device_21_type_textbox);
            myDevices_type_textbox.Add(Device_22_type_textbox);
            myDevices_type_textbox.Add(Device_23_type_textbox);
            myDevices_type_textbox.Add(Device_24_type_textbox);
            myDevices_type_textbox.Add(Device_25_type_textbox);
            myDevices_type_textbox.Add(Device_26_type_textbox);
            myDevices_type_textbox.Add(Device_27_type_textbox);
            myDevices_type_textbox.Add(Device_28_type_textbox);
            myDevices_type_textbox.Add(Device_29_type_textbox);
            myDevices_type_textbox.Add(Device_30_type_textbox);
            myDevices_type_textbox.Add(Device_31_type_textbox);
            // The device loop reaches this box, at j = 31 for unit 32, only when the gateway
            // reports 32 connected devices.
            myDevices_type_textbox.Add(Device_32_type_textbox);

            // Switching-mode combo boxes. The constructor clears entry j, adds the mode names that
            // the device's type offers, and then selects one by its text, chosen from holding
            // register 112 of unit j + 1. Selecting by text rather than by position keeps the
            // mapping right. An RGx1P..N list starts with "ON / OFF", so a register value of 1
            // picks position 0 there, while for the other types it picks position 1.
            myDevices_switching_mode_combobox.Add(Device_1_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_2_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_3_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_4_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_5_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_6_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_7_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_8_Switching_mode_combobox);
            // For an RGC3P..N device whose register 112 reads 5, the combo box at that device's
            // index is left showing "Phase Angle", the sixth of its six items.
            myDevices_switching_mode_combobox.Add(Device_9_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_10_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_11_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_12_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_13_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_14_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_15_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_16_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_17_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_18_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_19_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_20_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_21_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_22_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_23_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_24_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_25_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_26_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_27_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_28_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_29_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_30_Switching_mode_combobox);
            myDevices_switching_mode_combobox.Add(Device_31_Switching_mode_combobox);
            // Index 31. Boxes at positions beyond the connected-device count are not cleared or
            // refilled, so they keep the items the layout gave them.
            myDevices_switching_mode_combobox.Add(Device_32_Switching_mode_combobox);

            // Load-configuration panels. The constructor makes entry j visible only for RGC2P..N
            // and RGC3P..N devices and never hides one, so panels of other types keep the layout's
            // visibility.
            myDevices_load_config_wrappanel.Add(Device_1_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_2_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_3_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_4_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_5_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_6_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_7_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_8_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_9_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_10_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_11_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_12_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_13_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_14_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_15_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_16_Load_config_wrappanel);
            // For an RGC2P..N device at unit 17, index 16 holds this panel, which the constructor
            // shows. Register 106 of unit 17 then picks the selection in the matching combo box of
            // the next block.
            myDevices_load_config_wrappanel.Add(Device_17_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_18_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_19_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_20_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_21_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_22_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_23_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_24_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_25_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_26_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_27_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_28_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_29_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_30_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_31_Load_config_wrappanel);
            myDevices_load_config_wrappanel.Add(Device_32_Load_config_wrappanel);

            // Load-configuration combo boxes. The constructor gives each one its items by field
            // name before this method runs. Here they gain a position, so the device loop can set
            // SelectedIndex of entry j from holding register 106 of unit j + 1. A register value
            // of 2 selects the third item.
            myDevices_load_config_combobox.Add(Device_1_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_2_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_3_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_4_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_5_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_6_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_7_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_8_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_9_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_10_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_11_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_12_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_13_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_14_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_15_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_16_Load_config_combobox);
            // Device_17_Load_config_combobox is index 16, the box that receives unit 17's register
            // 106.
            myDevices_load_config_combobox.Add(Device_17_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_18_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_19_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_20_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_21_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_22_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_23_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_24_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_25_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_26_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_27_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_28_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_29_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_30_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_31_Load_config_combobox);
            myDevices_load_config_combobox.Add(Device_32_Load_config_combobox);

            // Burst-timebase panels. Entry j is made visible only when switching-mode register 112
            // of unit j + 1 reads 2. The constructor never collapses one, so for other modes the
            // panel keeps the layout's visibility.
            myDevices_burst_timebase_wrappanel.Add(Device_1_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_2_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_3_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_4_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_5_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_6_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_7_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_8_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_9_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_10_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_11_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_12_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_13_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_14_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_15_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_16_Burst_timebase_wrappanel);
            // A device at unit 17 whose register 112 reads 2 has this panel, index 16, made
            // visible. If its register 113 reads 20, the slider and the text box at index 16 both
            // show 20.
            myDevices_burst_timebase_wrappanel.Add(Device_17_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_18_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_19_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_20_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_21_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_22_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_23_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_24_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_25_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_26_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_27_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_28_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_29_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_30_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_31_Burst_timebase_wrappanel);
            myDevices_burst_timebase_wrappanel.Add(Device_32_Burst_timebase_wrappanel);

            // Burst-timebase sliders. Slider j and text box j in the next block both receive
            // holding register 113 of unit j + 1, the slider as a numeric position and the box as
            // text. Both blocks must keep the same device order, or the two would show values from
            // different devices.
            myDevices_burst_timebase_slider.Add(Device_1_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_2_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_3_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_4_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_5_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_6_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_7_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_8_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_9_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_10_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_11_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_12_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_13_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_14_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_15_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_16_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_17_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_18_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_19_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_20_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_21_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_22_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_23_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_24_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_25_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_26_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_27_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_28_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_29_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_30_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_31_Burst_timebase_slider);
            myDevices_burst_timebase_slider.Add(Device_32_Burst_timebase_slider);

            // The box shows the raw register value with no scaling or unit, so a register holding
            // 50 appears as "50".
            myDevices_burst_timebase_textbox.Add(Device_1_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_2_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_3_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_4_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_5_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_6_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_7_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_8_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_9_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_10_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_11_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_12_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_13_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_14_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_15_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_16_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_17_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_18_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_19_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_20_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_21_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_22_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_23_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_24_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_25_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_26_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_27_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_28_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_29_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_30_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_31_Burst_timebase_textbox);
            myDevices_burst_timebase_textbox.Add(Device_32_Burst_timebase_textbox);

            // Control-level panels. Entry j is collapsed when switching-mode register 112 reads 0
            // and is left untouched for every other mode, so it otherwise stays as the layout set
            // it.
            myDevices_control_level_wrappanel.Add(Device_1_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_2_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_3_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_4_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_5_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_6_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_7_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_8_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_9_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_10_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_11_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_12_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_13_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_14_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_15_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_16_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_17_Control_level_wrappanel);
            // If unit 17 reads mode 0, this panel, index 16, is collapsed, while its slider and
            // box below still receive register 130.
            myDevices_control_level_wrappanel.Add(Device_18_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_19_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_20_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_21_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_22_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_23_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_24_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_25_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_26_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_27_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_28_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_29_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_30_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_31_Control_level_wrappanel);
            myDevices_control_level_wrappanel.Add(Device_32_Control_level_wrappanel);

            // Control-level sliders take holding register 130 of unit j + 1 after conversion to a
            // 16-bit signed value. The text box at the same index in the next block gets the same
            // reading as text.
            myDevices_control_level_slider.Add(Device_1_Control_level_slider);
            myDevices_control_level_slider.Add(Device_2_Control_level_slider);
            myDevices_control_level_slider.Add(Device_3_Control_level_slider);
            myDevices_control_level_slider.Add(Device_4_Control_level_slider);
            myDevices_control_level_slider.Add(Device_5_Control_level_slider);
            myDevices_control_level_slider.Add(Device_6_Control_level_slider);
            myDevices_control_level_slider.Add(Device_7_Control_level_slider);
            myDevices_control_level_slider.Add(Device_8_Control_level_slider);
            myDevices_control_level_slider.Add(Device_9_Control_level_slider);
            myDevices_control_level_slider.Add(Device_10_Control_level_slider);
            myDevices_control_level_slider.Add(Device_11_Control_level_slider);
            myDevices_control_level_slider.Add(Device_12_Control_level_slider);
            myDevices_control_level_slider.Add(Device_13_Control_level_slider);
            myDevices_control_level_slider.Add(Device_14_Control_level_slider);
            myDevices_control_level_slider.Add(Device_15_Control_level_slider);
            myDevices_control_level_slider.Add(Device_16_Control_level_slider);
            myDevices_control_level_slider.Add(Device_17_Control_level_slider);
            myDevices_control_level_slider.Add(Device_18_Control_level_slider);
            myDevices_control_level_slider.Add(Device_19_Control_level_slider);
            myDevices_control_level_slider.Add(Device_20_Control_level_slider);
            myDevices_control_level_slider.Add(Device_21_Control_level_slider);
            myDevices_control_level_slider.Add(Device_22_Control_level_slider);
            myDevices_control_level_slider.Add(Device_23_Control_level_slider);
            myDevices_control_level_slider.Add(Device_24_Control_level_slider);
            myDevices_control_level_slider.Add(Device_25_Control_level_slider);
            myDevices_control_level_slider.Add(Device_26_Control_level_slider);
            myDevices_control_level_slider.Add(Device_27_Control_level_slider);
            myDevices_control_level_slider.Add(Device_28_Control_level_slider);
            myDevices_control_level_slider.Add(Device_29_Control_level_slider);
            myDevices_control_level_slider.Add(Device_30_Control_level_slider);
            myDevices_control_level_slider.Add(Device_31_Control_level_slider);
            myDevices_control_level_slider.Add(Device_32_Control_level_slider);

            // The box shows register 130 unscaled, so 75 appears as "75".
            myDevices_control_level_textbox.Add(Device_1_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_2_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_3_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_4_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_5_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_6_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_7_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_8_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_9_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_10_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_11_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_12_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_13_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_14_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_15_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_16_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_17_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_18_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_19_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_20_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_21_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_22_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_23_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_24_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_25_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_26_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_27_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_28_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_29_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_30_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_31_Control_level_textbox);
            myDevices_control_level_textbox.Add(Device_32_Control_level_textbox);

            // Phase-label panels. The constructor sets entry j's Opacity to 0 for RGx1A..N and
            // RGx1P..N devices and to 1 for RGC2P..N and RGC3P..N devices. Opacity 0 hides the
            // labels but keeps their space in the layout, unlike the Collapsed visibility used for
            // the current boxes in the blocks below, which removes them from layout.
            myDevices_current_labels_wrappanel.Add(Device_1_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_2_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_3_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_4_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_5_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_6_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_7_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_8_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_9_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_10_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_11_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_12_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_13_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_14_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_15_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_16_L1_L2_L3_labels);
            // An RGC3P..N device at unit 17 sets this panel's Opacity to 1 and shows its three
            // phase boxes. An RGx1A..N device there leaves the labels invisible but still taking
            // up space.
            myDevices_current_labels_wrappanel.Add(Device_17_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_18_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_19_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_20_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_21_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_22_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_23_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_24_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_25_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_26_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_27_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_28_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_29_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_30_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_31_L1_L2_L3_labels);
            myDevices_current_labels_wrappanel.Add(Device_32_L1_L2_L3_labels);

            // L1 current boxes. These are visible only for RGC2P..N and RGC3P..N devices. Entry j
            // shows input register 11 of unit j + 1 divided by 100, with two decimals and no unit,
            // so a raw 1234 appears as "12.34". For single-phase types the box is collapsed and
            // not written.
            myDevices_current_L1_textbox.Add(Device_1_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_2_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_3_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_4_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_5_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_6_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_7_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_8_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_9_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_10_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_11_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_12_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_13_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_14_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_15_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_16_RMS_Current_L1);
            // If unit 17 is an RGC2P..N device and its register 11 reads 800, this box, index 16,
            // shows "8.00".
            myDevices_current_L1_textbox.Add(Device_17_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_18_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_19_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_20_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_21_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_22_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_23_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_24_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_25_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_26_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_27_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_28_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_29_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_30_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_31_RMS_Current_L1);
            myDevices_current_L1_textbox.Add(Device_32_RMS_Current_L1);

            // L2 boxes use the same scaling on input register 12, so a raw 5 appears as "0.05".
            myDevices_current_L2_textbox.Add(Device_1_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_2_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_3_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_4_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_5_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_6_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_7_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_8_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_9_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_10_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_11_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_12_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_13_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_14_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_15_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_16_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_17_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_18_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_19_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_20_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_21_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_22_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_23_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_24_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_25_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_26_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_27_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_28_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_29_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_30_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_31_RMS_Current_L2);
            myDevices_current_L2_textbox.Add(Device_32_RMS_Current_L2);

            // L3 boxes use input register 13 with the same scaling. For single-phase types, that
            // same register is read as real power instead and shown in the power block below.
            myDevices_current_L3_textbox.Add(Device_1_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_2_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_3_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_4_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_5_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_6_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_7_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_8_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_9_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_10_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_11_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_12_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_13_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_14_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_15_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_16_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_17_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_18_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_19_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_20_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_21_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_22_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_23_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_24_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_25_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_26_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_27_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_28_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_29_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_30_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_31_RMS_Current_L3);
            myDevices_current_L3_textbox.Add(Device_32_RMS_Current_L3);

            // Single-phase current boxes. These are visible only for RGx1A..N and RGx1P..N
            // devices. Entry j shows input register 11 divided by 100, with two decimals and an "
            // A" suffix, so 250 appears as "2.50 A". Three-phase types collapse this box.
            myDevices_current_1P_textbox.Add(Device_1_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_2_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_3_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_4_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_5_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_6_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_7_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_8_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_9_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_10_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_11_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_12_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_13_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_14_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_15_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_16_RMS_Current_1P);
            // If unit 17 is an RGx1A..N device and its register 11 reads 1575, this box shows
            // "15.75 A".
            myDevices_current_1P_textbox.Add(Device_17_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_18_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_19_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_20_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_21_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_22_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_23_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_24_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_25_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_26_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_27_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_28_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_29_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_30_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_31_RMS_Current_1P);
            myDevices_current_1P_textbox.Add(Device_32_RMS_Current_1P);

            // Real-power boxes are used by all four known types but are fed differently.
            // Single-phase types show input register 13 as read, so 480 gives "480 W". RGC2P..N
            // and RGC3P..N devices show input register 17 times 10, so 48 also gives "480 W".
            myDevices_real_power_textbox.Add(Device_1_Real_Power);
            myDevices_real_power_textbox.Add(Device_2_Real_Power);
            myDevices_real_power_textbox.Add(Device_3_Real_Power);
            myDevices_real_power_textbox.Add(Device_4_Real_Power);
            myDevices_real_power_textbox.Add(Device_5_Real_Power);
            myDevices_real_power_textbox.Add(Device_6_Real_Power);
            myDevices_real_power_textbox.Add(Device_7_Real_Power);
            myDevices_real_power_textbox.Add(Device_8_Real_Power);
            myDevices_real_power_textbox.Add(Device_9_Real_Power);
            myDevices_real_power_textbox.Add(Device_10_Real_Power);
            myDevices_real_power_textbox.Add(Device_11_Real_Power);
            myDevices_real_power_textbox.Add(Device_12_Real_Power);
            myDevices_real_power_textbox.Add(Device_13_Real_Power);
            myDevices_real_power_textbox.Add(Device_14_Real_Power);
            myDevices_real_power_textbox.Add(Device_15_Real_Power);
            myDevices_real_power_textbox.Add(Device_16_Real_Power);
            // If unit 17 is an RGC3P..N device and its register 17 reads 312, this box shows "3120
            // W".
            myDevices_real_power_textbox.Add(Device_17_Real_Power);
            myDevices_real_power_textbox.Add(Device_18_Real_Power);
            myDevices_real_power_textbox.Add(Device_19_Real_Power);
            myDevices_real_power_textbox.Add(Device_20_Real_Power);
            myDevices_real_power_textbox.Add(Device_21_Real_Power);
            myDevices_real_power_textbox.Add(Device_22_Real_Power);
            myDevices_real_power_textbox.Add(Device_23_Real_Power);
            myDevices_real_power_textbox.Add(Device_24_Real_Power);
            myDevices_real_power_textbox.Add(Device_25_Real_Power);
            myDevices_real_power_textbox.Add(Device_26_Real_Power);
            myDevices_real_power_textbox.Add(Device_27_Real_Power);
            myDevices_real_power_textbox.Add(Device_28_Real_Power);
            myDevices_real_power_textbox.Add(Device_29_Real_Power);
            myDevices_real_power_textbox.Add(Device_30_Real_Power);
            myDevices_real_power_textbox.Add(Device_31_Real_Power);
            myDevices_real_power_textbox.Add(Device_32_Real_Power);
    
            // The constructor checks this for 1 before any Modbus read, so the reads, and every
            // index into the lists above, happen only after this method has run to its end.
            lists_complete_flag = 1;
        }
    }
}
