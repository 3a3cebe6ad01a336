/*
 * Refreshes the bus overview window on each timer tick and opens per-device windows. When
 * Timer_flag and Device_connected_flag are both 1, OnTimedEvent runs the whole poll on the UI
 * thread. It reads the controller's summary registers at unit 255 and turns its alarm bits into up
 * to five alarm rows. It then reads current, power and alarm registers from devices at unit ids 1
 * upward into per-device controls indexed by position. A communication exception clears the
 * connection flags here and in MainWindow, then closes the window; device buttons close it and
 * open a modal DeviceData window.
 */
using NModbus;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Collections;


namespace DalbeVio
{
    public partial class BusOverview : Window
    {
        #region "Methods"
        #region "OnTimedEvent"
        /// <summary>
        /// Elapsed handler, called on a timer thread. Dispatcher.Invoke makes the timer thread wait
        /// while the UI thread runs the whole poll, so every Modbus read and control update happens
        /// on the UI thread, and the UI is busy for as long as the bus takes to answer.
        /// </summary>
        private void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
            // Timer_flag is checked before anything is queued, so any value other than 1 skips the
            // tick without touching the dispatcher.
            if(Timer_flag == 1)
            {
                // The timestamp is the timer's signal time, which is earlier than the moment the
                // dispatcher runs the poll.
                System.Diagnostics.Debug.WriteLine("The Elapsed event was raised at {0:HH:mm:ss.fff}", e.SignalTime);

                Dispatcher.Invoke(() =>
                {        
                    // Exceptions from the blocking reads are thrown inside this lambda, so they
                    // are caught here on the UI thread; nothing escapes back to the timer thread
                    // through Invoke for the four types handled below.
                    try
                    {
                        //Every OnTimedEvent method, the NRG statuses of each device gets updated

                        if (Device_connected_flag == 1)
                        {
                            // Reads six input registers starting at address 256 from unit 255.
                            // Index 0 is the controller's alarm bitfield decoded below, and
                            // indices 2 to 5 are the device counts shown next. Index 2 also bounds
                            // the per-device loop further down.
                            IXDALOR_ip_registers_read = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters(255, 256, 6);
                            Num_Connected_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[2]);
                            Correctly_Config_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[3]);
                            Incorrectly_Config_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[4]);
                            Unconfigured_Devices.Text = Convert.ToString(IXDALOR_ip_registers_read[5]);

                            //Reading Input Register 256 for IXDALOR faults
                            BitArray bitsAll = new BitArray(new int[] { IXDALOR_ip_registers_read[0] });
                            // The ushort register is widened to an int, so BitArray holds 32 bits
                            // with bit 0 first and the upper 16 are always clear. Each set bit's
                            // position is the index used in NRG_Alarm_descriptions.
                            bool[] bits = new bool[bitsAll.Count];
                            bitsAll.CopyTo(bits, 0);
                            // Converting bools to 0/1 bytes lets the count below be a plain sum
                            // and lets IndexOf(1) find set bits by position.
                            var bits_Alarms_IXDALOR = bits.Select(bit => (byte)(bit ? 1 : 0)).ToArray();

                            #region "Alarm Checking of IXDALOR"
                            //Counting number of Alarms
                            IXDALOR_Alarm_count = 0;
                            // The count is the number of set bits, 0 to 16; it only chooses how
                            // many alarm rows to fill.
                            for(int i = 0; i < bits_Alarms_IXDALOR.Length; i++)
                                IXDALOR_Alarm_count += bits_Alarms_IXDALOR[i];

                            // Zero to four active controller alarms have their own case. Five
                            // or more set bits show the five lowest ones.
                            switch(IXDALOR_Alarm_count)
                            {
                                // No alarms: row 1 stays visible but dimmed to 0.3 with "No
                                // Alarm", and rows 2 to 5 are hidden by opacity 0.
                                case 0:
                                    Alarm_icon_1.Opacity = 0.3;
                                    Alarm_description_1.Opacity = 0.3;
                                    Alarm_description_1.Text = "No Alarm";
                                    Alarm_2.Opacity = 0;
                                    Alarm_3.Opacity = 0;
                                    Alarm_4.Opacity = 0;
                                    Alarm_5.Opacity = 0;
                                    break;

                                case 1: 
                                    // IndexOf(1) returns the lowest set bit. Example: register
                                    // value 0x0008 has only bit 3 set, so row 1 shows
                                    // NRG_Alarm_descriptions[3]. The description list needs an
                                    // entry for every bit position that can be set, up to index
                                    // 15.
                                    int Alarm_index_1 = bits_Alarms_IXDALOR.ToList().IndexOf(1);
                                    Alarm_icon_1.Opacity = 1;
                                    Alarm_description_1.Opacity = 1;
                                    Alarm_description_1.Text = NRG_Alarm_descriptions[Alarm_index_1];
                                    Alarm_2.Opacity = 0;
                                    Alarm_3.Opacity = 0;
                                    Alarm_4.Opacity = 0;
                                    Alarm_5.Opacity = 0;
                                    break;

                                case 2:
                                    int Alarm_index_2_1 = bits_Alarms_IXDALOR.ToList().IndexOf(1);
                                    // Each later search starts one past the previous hit, so the
                                    // rows list set bits in ascending order. Example: value 0x0005
                                    // sets bits 0 and 2, so row 1 shows description 0 and row 2
                                    // shows description 2.
                                    int Alarm_index_2_2 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_2_1 + 1);
                                    Alarm_icon_1.Opacity = 1;
                                    Alarm_description_1.Opacity = 1;
                                    Alarm_description_1.Text = NRG_Alarm_descriptions[Alarm_index_2_1];
                                    Alarm_2.Opacity = 1;
                                    Alarm_description_2.Text = NRG_Alarm_descriptions[Alarm_index_2_2];
                                    Alarm_3.Opacity = 0;
                                    Alarm_4.Opacity = 0;
                                    Alarm_5.Opacity = 0;
                                    break;

                                case 3:
                                    // Same chained search for three bits. Example: 0x0013 sets
                                    // bits 0, 1 and 4, filling rows 1 to 3 with descriptions 0, 1
                                    // and 4.
                                    int Alarm_index_3_1 = bits_Alarms_IXDALOR.ToList().IndexOf(1);
                                    int Alarm_index_3_2 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_3_1 + 1);
                                    int Alarm_index_3_3 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_3_2 + 1);
                                    Alarm_icon_1.Opacity = 1;
                                    Alarm_description_1.Opacity = 1;
                                    Alarm_description_1.Text = NRG_Alarm_descriptions[Alarm_index_3_1];
                                    Alarm_2.Opacity = 1;
                                    Alarm_description_2.Text = NRG_Alarm_descriptions[Alarm_index_3_2];
                                    Alarm_3.Opacity = 1;
                                    Alarm_description_3.Text = NRG_Alarm_descriptions[Alarm_index_3_3];
                                    Alarm_4.Opacity = 0;
                                    Alarm_5.Opacity = 0;
                                    break;

                                case 4:
                                    int Alarm_index_4_1 = bits_Alarms_IXDALOR.ToList().IndexOf(1);
                                    int Alarm_index_4_2 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_4_1 + 1);
                                    int Alarm_index_4_3 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_4_2 + 1);
                                    int Alarm_index_4_4 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_4_3 + 1);
                                    Alarm_icon_1.Opacity = 1;
                                    Alarm_description_1.Opacity = 1;
                                    Alarm_description_1.Text = NRG_Alarm_descriptions[Alarm_index_4_1];
                                    Alarm_2.Opacity = 1;
                                    Alarm_description_2.Text = NRG_Alarm_descriptions[Alarm_index_4_2];
                                    Alarm_3.Opacity = 1;
                                    Alarm_description_3.Text = NRG_Alarm_descriptions[Alarm_index_4_3];
                                    Alarm_4.Opacity = 1;
                                    Alarm_description_4.Text = NRG_Alarm_descriptions[Alarm_index_4_4];
                                    Alarm_5.Opacity = 0;
                                    break;

                                // Counts of five or more land here and fill only rows 1 to 5.
                                // Example: 0x00FF sets bits 0 to 7, so rows show descriptions 0 to
                                // 4 and bits 5 to 7 are not displayed.
                                case 5: 
                                default:
                                    int Alarm_index_5_1 = bits_Alarms_IXDALOR.ToList().IndexOf(1);
                                    int Alarm_index_5_2 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_5_1 + 1);
                                    int Alarm_index_5_3 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_5_2 + 1);
                                    int Alarm_index_5_4 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_5_3 + 1);
                                    int Alarm_index_5_5 = bits_Alarms_IXDALOR.ToList().IndexOf(1, Alarm_index_5_4 + 1);
                                    Alarm_icon_1.Opacity = 1;
                                    Alarm_description_1.Opacity = 1;
                                    Alarm_description_1.Text = NRG_Alarm_descriptions[Alarm_index_5_1];
                                    Alarm_2.Opacity = 1;
                                    Alarm_description_2.Text = NRG_Alarm_descriptions[Alarm_index_5_2];
                                    Alarm_3.Opacity = 1;
                                    Alarm_description_3.Text = NRG_Alarm_descriptions[Alarm_index_5_3];
                                    Alarm_4.Opacity = 1;
                                    Alarm_description_4.Text = NRG_Alarm_descriptions[Alarm_index_5_4];
                                    Alarm_5.Opacity = 1;
                                    Alarm_description_5.Text = NRG_Alarm_descriptions[Alarm_index_5_5];
                                    break;
                            }
                            #endregion

                            //Reading individual device Input Registers 256 on BUS
                            int alarm_slot = 0;
                            // IXDALOR_ip_registers_read[2] is the connected-device count reported by
                            // the controller, and it bounds this loop. Device i is polled at unit
                            // id i + 1, while its type, text boxes and alarm slots are found at
                            // zero-based index i. myDevices_type and the per-device control lists
                            // must hold at least that many entries.
                            for (int i = 0; i < IXDALOR_ip_registers_read[2]; i++)
                            {
                                // Only these four type strings lead to current and power reads.
                                // Any other type skips to the alarm read below and leaves that
                                // device's value text boxes as they were.
                                if (myDevices_type[i] == "RGx1A..N")
                                {
                                    // Register 11 is read as RMS current and register 13 as real
                                    // power, from unit i + 1, one register per request.
                                    RMS_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 11, 1);
                                    Real_power_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 13, 1);
                                    // Current is in raw hundredths of an amp: a raw 1234 shows as
                                    // "12.34 A". Power is shown unscaled: a raw 250 shows as "250
                                    // W".
                                    myDevices_current_1P_textbox[i].Text = ((double)RMS_current_1P_value[0]/100).ToString("0.00") + " A";
                                    myDevices_real_power_textbox[i].Text = Real_power_1P_value[0].ToString("0") + " W";
                                }
                                else if (myDevices_type[i] == "RGx1P..N")
                                {
                                    // Same registers, scaling and text boxes as the branch above.
                                    RMS_current_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 11, 1);
                                    Real_power_1P_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 13, 1);
                                    myDevices_current_1P_textbox[i].Text = ((double)RMS_current_1P_value[0] / 100).ToString("0.00") + " A";
                                    myDevices_real_power_textbox[i].Text = Real_power_1P_value[0].ToString("0") + " W";
                                }
                                else if (myDevices_type[i] == "RGC2P..N")
                                {
                                    // Three-phase types read registers 11, 12 and 13 as the L1, L2
                                    // and L3 currents and register 17 as real power, each in its
                                    // own request to unit i + 1.
                                    RMS_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 11, 1);
                                    RMS_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 12, 1);
                                    RMS_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 13, 1);
                                    Real_power_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 17, 1);
                                    // Phase currents use the same hundredths scale as the
                                    // single-phase branch but carry no unit suffix.
                                    myDevices_current_L1_textbox[i].Text = ((double)RMS_current_L1_value[0] / 100).ToString("0.00");
                                    myDevices_current_L2_textbox[i].Text = ((double)RMS_current_L2_value[0] / 100).ToString("0.00");
                                    myDevices_current_L3_textbox[i].Text = ((double)RMS_current_L3_value[0] / 100).ToString("0.00");
                                    // Power here is in raw tens of watts: a raw 57 shows as "570
                                    // W".
                                    myDevices_real_power_textbox[i].Text = ((double)Real_power_value[0] * 10).ToString("0") + " W";
                                }
                                else if (myDevices_type[i] == "RGC3P..N")
                                {
                                    // Same registers and scaling as the branch above, written to
                                    // the same three-phase text boxes.
                                    RMS_current_L1_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 11, 1);
                                    RMS_current_L2_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 12, 1);
                                    RMS_current_L3_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 13, 1);
                                    Real_power_value = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 17, 1);
                                    myDevices_current_L1_textbox[i].Text = ((double)RMS_current_L1_value[0] / 100).ToString("0.00");
                                    myDevices_current_L2_textbox[i].Text = ((double)RMS_current_L2_value[0] / 100).ToString("0.00");
                                    myDevices_current_L3_textbox[i].Text = ((double)RMS_current_L3_value[0] / 100).ToString("0.00");
                                    myDevices_real_power_textbox[i].Text = ((double)Real_power_value[0] * 10).ToString("0") + " W";
                                }

                                // Every device in the loop, whatever its type string, has register
                                // 6 read as its alarm bitfield.
                                Alarm_read = ((MainWindow)Application.Current.MainWindow).master.ReadInputRegisters((byte)(i + 1), 6, 1);  // Input Register 6 tells us of faults

                                // Decoded the same way as the controller register: 32 bits, lowest
                                // first, with each set bit's position indexing
                                // SSR_Alarm_descriptions.
                                BitArray bitsAll_Alarms_SSR = new BitArray(new int[] { Alarm_read[0] });
                                bool[] bits_SSR = new bool[bitsAll_Alarms_SSR.Count];
                                bitsAll_Alarms_SSR.CopyTo(bits_SSR, 0);
                                var bits_Alarms_SSR = bits_SSR.Select(bit => (byte)(bit ? 1 : 0)).ToArray();

                                #region "Alarm Checking of SSR"
                                //Doing Alarm Check for individual SSRs
                                SSR_Alarm_count = 0;
                                // Number of set bits, 0 to 16, used only to choose how many of the
                                // device's three slots to fill.
                                for (int j = 0; j < bits_Alarms_SSR.Length; j++)
                                    SSR_Alarm_count += bits_Alarms_SSR[j];

                                // Zero to two active alarm bits have their own case. Three or more
                                // set bits show the three lowest ones.
                                switch (SSR_Alarm_count)
                                {
                                    // Each device owns three consecutive slots starting at
                                    // alarm_slot. With no alarms, the first slot is dimmed to 0.3
                                    // with "No Alarm" and the other two are hidden.
                                    case 0:
                                        myDevices_alarms_wrappanel[alarm_slot].Opacity = 0.3;
                                        myDevices_alarm_descriptions_textbox[alarm_slot].Text = "No Alarm";
                                        myDevices_alarms_wrappanel[alarm_slot + 1].Opacity = 0;
                                        myDevices_alarms_wrappanel[alarm_slot + 2].Opacity = 0;
                                        break;

                                    case 1:
                                        // Example: value 0x0002 sets only bit 1, so the device's
                                        // first slot shows SSR_Alarm_descriptions[1]. The list
                                        // needs an entry for every bit position that can be set.
                                        int SSR_alarm_index_1 = bits_Alarms_SSR.ToList().IndexOf(1);
                                        myDevices_alarms_wrappanel[alarm_slot].Opacity = 1;
                                        myDevices_alarm_descriptions_textbox[alarm_slot].Text = SSR_Alarm_descriptions[SSR_alarm_index_1];
                                        myDevices_alarms_wrappanel[alarm_slot + 1].Opacity = 0;
                                        myDevices_alarms_wrappanel[alarm_slot + 2].Opacity = 0;
                                        break;

                                    case 2:
                                        int SSR_alarm_index_2_1 = bits_Alarms_SSR.ToList().IndexOf(1);
                                        // The second search starts past the first hit. Example:
                                        // value 0x0009 sets bits 0 and 3, filling the first two
                                        // slots with descriptions 0 and 3.
                                        int SSR_alarm_index_2_2 = bits_Alarms_SSR.ToList().IndexOf(1, SSR_alarm_index_2_1 + 1);
                                        myDevices_alarms_wrappanel[alarm_slot].Opacity = 1;
                                        myDevices_alarm_descriptions_textbox[alarm_slot].Text = SSR_Alarm_descriptions[SSR_alarm_index_2_1];
                                        myDevices_alarms_wrappanel[alarm_slot + 1].Opacity = 1;
                                        myDevices_alarm_descriptions_textbox[alarm_slot + 1].Text = SSR_Alarm_descriptions[SSR_alarm_index_2_2];
                                        myDevices_alarms_wrappanel[alarm_slot + 2].Opacity = 0;
                                        break;

                                    case 3:
                                    default:
                                        // Three or more set bits fill all three slots with the
                                        // lowest ones. Example: value 0x000F sets bits 0 to 3, so
                                        // the slots show descriptions 0, 1 and 2 and bit 3 is not
                                        // displayed.
                                        int SSR_alarm_index_3_1 = bits_Alarms_SSR.ToList().IndexOf(1);
                                        int SSR_alarm_index_3_2 = bits_Alarms_SSR.ToList().IndexOf(1, SSR_alarm_index_3_1 + 1);
                                        int SSR_alarm_index_3_3 = bits_Alarms_SSR.ToList().IndexOf(1, SSR_alarm_index_3_2 + 1);
                                        myDevices_alarms_wrappanel[alarm_slot].Opacity = 1;
                                        myDevices_alarm_descriptions_textbox[alarm_slot].Text = SSR_Alarm_descriptions[SSR_alarm_index_3_1];
                                        myDevices_alarms_wrappanel[alarm_slot + 1].Opacity = 1;
                                        myDevices_alarm_descriptions_textbox[alarm_slot + 1].Text = SSR_Alarm_descriptions[SSR_alarm_index_3_2];
                                        myDevices_alarms_wrappanel[alarm_slot + 2].Opacity = 1;
                                        myDevices_alarm_descriptions_textbox[alarm_slot + 2].Text = SSR_Alarm_descriptions[SSR_alarm_index_3_3];
                                        break;
                                }
                                // Advances three slots per device, so device index i uses slots 3i
                                // to 3i + 2; the third device (i = 2) uses slots 6, 7 and 8. The
                                // wrap panel and description lists therefore need three entries
                                // per polled device.
                                alarm_slot = alarm_slot + 3;
                                #endregion
                            }
                        }
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        // A failed read on any device ends polling for the whole window. Clearing
                        // Device_connected_flag first means any later tick skips all reads. The
                        // message box is modal, so the window stays open until the user dismisses
                        // it. After that, MainWindow's flag is cleared, its connection options are
                        // re-enabled, and Close runs Window_Closed.
                        Device_connected_flag = 0;
                        StopBUSWindowTimer();
                        Console.WriteLine("SlaveException: {0}", io_ex);
                        MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect." , "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                    catch (SocketException socket_ex)
                    {
                        // Socket failures get the same recovery as the IOException handler above.
                        Device_connected_flag = 0;
                        StopBUSWindowTimer();
                        Console.WriteLine("SlaveException: {0}", socket_ex);
                        MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        // InvalidOperationException gets the same recovery, so the window closes
                        // rather than keep polling.
                        Device_connected_flag = 0;
                        StopBUSWindowTimer();
                        Console.WriteLine("SlaveException: {0}", invalid_ex);
                        MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                    catch (SlaveException slave_ex)
                    {
                        // SlaveException is NModbus's error for an exception response from a
                        // slave. It gets the same recovery as the other failures, so one device
                        // that rejects a read closes the whole overview.
                        Device_connected_flag = 0;
                        StopBUSWindowTimer();
                        Console.WriteLine("SlaveException: {0}", slave_ex);
                        MessageBox.Show("Cannot read data from the end-devices." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        ((MainWindow)Application.Current.MainWindow).Device_connected_flag = 0;
                        ((MainWindow)Application.Current.MainWindow).Change_connection_options(true);
                        Close();
                    }
                });
            }
        }
        #endregion

        #region "Update SSR Alarms"
        public void Update_SSR_Alarms(ushort[] Alarms)
        {

        }
        #endregion

        #region "Checkbox Checked"
        /// <summary>
        /// This runs on the worker thread started by Auto_Addressing_Command_Checked. The register
        /// write itself is queued on the UI thread with BeginInvoke, because both the Modbus master
        /// and the controls are used there; the worker does not wait for it, so it never blocks
        /// the UI thread that is waiting in Join.
        /// </summary>
        public void Set_Auto_Addressing()
        {
            try{     
                // BeginInvoke only queues the lambda and returns, so exceptions from the register
                // write are raised and caught by the inner handlers on the UI thread, not by the
                // outer try.
                Dispatcher.BeginInvoke(() =>
                {
                        try
                        {
                            // Nothing is written unless Auto_Config_Flag[0] is 1; otherwise the
                            // checkbox stays enabled and no message is shown.
                            if (Auto_Config_Flag[0] == 1)
                            {
                                ((MainWindow)Application.Current.MainWindow).master.WriteSingleRegister(255, 1, 3);
                                // Reached only after the write of value 3 to register 1 of unit
                                // 255 returns without an exception. Disabling the checkbox then
                                // keeps it from being checked again in this window.
                                Auto_Addressing_Command.IsEnabled = false;
                                MessageBox.Show("Auto-Addressing Set.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                        catch (System.IO.IOException io_ex)
                        {
                            Console.WriteLine("SlaveException: {0}", io_ex);
                            Auto_Addressing_Command.IsEnabled = false;
                            // In case it fails, user must have set the Auto-addressing using the rotary switch so it is ok to uncheck here
                        }
                        catch (SocketException socket_ex)
                        {
                            // Socket and invalid-operation failures show an error but leave the
                            // checkbox enabled, so the user can check it again after reconnecting;
                            // only the IOException path disables it.
                            Console.WriteLine("SlaveException: {0}", socket_ex);
                            MessageBox.Show("Cannot set Auto-Addressing Command on IXDALOR." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        catch (InvalidOperationException invalid_ex)
                        {
                            Console.WriteLine("SlaveException: {0}", invalid_ex);
                            MessageBox.Show("Cannot set Auto-Addressing Command on IXDALOR." + Environment.NewLine + Environment.NewLine + "Please check that the BUS connection is still intact and reconnect.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                });
            }
            catch (ThreadInterruptedException interrupted_ex)
            {

                 // Handles an interrupt that reaches this thread while it is blocked inside the
                 // outer try. On the UI thread, MainWindow.master is rebuilt from MainWindow's
                 // factory and client.
                 Dispatcher.Invoke(() =>
                 {
                        Console.WriteLine("SlaveException: {0}", interrupted_ex);
                        ((MainWindow)Application.Current.MainWindow).master = ((MainWindow)Application.Current.MainWindow).factory.CreateMaster(((MainWindow)Application.Current.MainWindow).client);
                 });
            }

        }
        #endregion

        #region "Auto Addressing Checkbox Checked"
        /// <summary>
        /// The auto-addressing write is queued from a separate thread. The UI thread waits at most
        /// one second for that thread, and the write itself runs once this handler has returned.
        /// </summary>
        private void Auto_Addressing_Command_Checked(object sender, RoutedEventArgs e)
        {

            // Runs Set_Auto_Addressing on a separate thread while the UI thread waits in Join for
            // up to one second. If the thread is still alive after that, Interrupt raises
            // ThreadInterruptedException in it when it next blocks.
            Thread auto_addressing_thread = new Thread(Set_Auto_Addressing);
            auto_addressing_thread.Start();
            //Wait for thread for 1 second
            if (!auto_addressing_thread.Join(TimeSpan.FromSeconds(1)))
            {
                auto_addressing_thread.Interrupt();
            }
        }
        #endregion
        #endregion

        #region "Window Closed"
        /// <summary>
        /// Runs on every close of this window, including closes from the error handlers and device
        /// buttons. BUSWindow_timer is closed, which releases it. MainWindow then restarts its own
        /// timer through SetMainWindowTimer and is shown again at full opacity.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            //Close the timer
            BUSWindow_timer.Close();

            //Display main window
            ((MainWindow)Application.Current.MainWindow).SetMainWindowTimer();
            ((MainWindow)Application.Current.MainWindow).Show();
            ((MainWindow)Application.Current.MainWindow).Opacity = 1;
        }
        #endregion

        #region "Open Individual Device Screen"
        /// <summary>
        /// Buttons are numbered from 1 like the unit ids polled in OnTimedEvent, while
        /// myDevices_type is zero-based, so button 1 passes index 0. Close raises Window_Closed
        /// before the device window opens. ShowDialog then blocks this handler until the DeviceData
        /// window is closed.
        /// </summary>
        private void Device_1_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(1, myDevices_type[0]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        /// <summary>
        /// Device 2 is unit 2 and myDevices_type[1]; in the poll it is i = 1, with alarm slots 3 to
        /// 5.
        /// </summary>
        private void Device_2_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(2, myDevices_type[1]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_3_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(3, myDevices_type[2]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_4_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(4, myDevices_type[3]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_5_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(5, myDevices_type[4]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_6_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(6, myDevices_type[5]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_7_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(7, myDevices_type[6]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_8_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(8, myDevices_type[7]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_9_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(9, myDevices_type[8]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        /// <summary>
        /// Device 10 is unit 10 and myDevices_type[9], with poll alarm slots 27 to 29. Indexing
        /// myDevices_type throws if fewer than ten types are held.
        /// </summary>
        private void Device_10_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(10, myDevices_type[9]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_11_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(11, myDevices_type[10]);
            Close();
            deviceData.ShowDialog();
        }

        private void Device_12_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(12, myDevices_type[11]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_13_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(13, myDevices_type[12]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_14_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(14, myDevices_type[13]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_15_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(15, myDevices_type[14]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_16_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(16, myDevices_type[15]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }
        /// <summary>
        /// Device 17 is unit 17 and myDevices_type[16], with poll alarm slots 48 to 50.
        /// </summary>
        private void Device_17_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(17, myDevices_type[16]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_18_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(18, myDevices_type[17]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_19_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(19, myDevices_type[18]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_20_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(20, myDevices_type[19]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_21_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(21, myDevices_type[20]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_22_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(22, myDevices_type[21]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_23_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(23, myDevices_type[22]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        /// <summary>
        /// Device 24 is unit 24 and myDevices_type[23], with poll alarm slots 69 to 71.
        /// </summary>
        private void Device_24_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(24, myDevices_type[23]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_25_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(25, myDevices_type[24]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_26_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(26, myDevices_type[25]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_27_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(27, myDevices_type[26]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_28_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(28, myDevices_type[27]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_29_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(29, myDevices_type[28]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        private void Device_30_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(30, myDevices_type[29]);
            Close();
            deviceData.ShowDialog();
        }

        private void Device_31_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(31, myDevices_type[30]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }

        /// <summary>
        /// Device 32 is the highest button: unit 32 and myDevices_type[31], so myDevices_type needs
        /// 32 entries for this button to open. In the poll it uses alarm slots 93 to 95.
        /// </summary>
        private void Device_32_Click(object sender, RoutedEventArgs e)
        {
            DeviceData deviceData = new DeviceData(32, myDevices_type[31]);
            Close();
            StopBUSWindowTimer();
            deviceData.ShowDialog();
        }
        #endregion
    }
}
