/*
 * Runs the main window of a Modbus TCP configuration tool: it connects to a gateway, scans its
 * bus, shows up to 32 device buttons, polls gateway alarms each second and opens detail dialogs.
 * Connect opens a TcpClient, wraps it in an NModbus master, starts the timer, switches the
 * controls to the connected state and calls Set_Bus_Auto, which fills device_order, devices_type
 * and device_current_limit from registers. The timer marshals Set_Alarm_Data onto the UI thread
 * and reverts to the disconnected state on connection errors. Three combo boxes plan a bus by hand
 * within 32 slots, and CreateBUS draws that plan.
 */
#define DEBUG

using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Net.Sockets;
using System.Threading.Tasks;
using NModbus;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;

using System.Timers;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;

namespace DalbeVio
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One factory serves the whole window; each successful Connect builds a new master from
        /// it.
        /// </summary>
        public readonly ModbusFactory factory = new ModbusFactory();
        /// <summary>
        /// Null until a connection succeeds. Set_Bus_Auto and Set_Alarm_Data dereference it
        /// directly, so they need a successful Connect first.
        /// </summary>
        public IModbusMaster? master;
        /// <summary>
        /// Starts as an unconnected TcpClient and is replaced by the connected one in Connect.
        /// Disconnecting disposes whatever this field holds at that moment.
        /// </summary>
        public TcpClient client = new TcpClient();
        /// <summary>
        /// Holds the pending BeginConnect result, so Connect can wait on its handle and then pass
        /// it to EndConnect.
        /// </summary>
        public IAsyncResult? result;
        /// <summary>
        /// Written by the hex parse in Connect with the value of the sixth MAC field, which then
        /// becomes the last number of the host address.
        /// </summary>
        public int IP_address_end = 0;
        /// <summary>
        /// 0 while disconnected and 1 while connected. Change_connection_options sets it, and
        /// Connect reads it to decide whether the button connects or disconnects.
        /// </summary>
        private int Connected_flag = 0;
        /// <summary>
        /// Public, so other windows can set it. The Device_1 to Device_6 click handlers open their
        /// dialog only when it is 1, and then reset it to 0.
        /// </summary>
        public int Device_connected_flag = 0;
        /// <summary>
        /// Static, so the reference is shared across MainWindow instances. Each SetMainWindowTimer
        /// call replaces it with a new timer.
        /// </summary>
        private static System.Timers.Timer? MainWindow_timer;
        /// <summary>
        /// 1 while polling should happen. OnTimedEvent checks it, so a callback that was already
        /// queued when the timer stopped does nothing.
        /// </summary>
        private int Timer_flag = 0;
        /// <summary>
        /// Text taken from the IP address control when the toggle selects IP mode.
        /// </summary>
        public string? IP_address_input = null;
        /// <summary>
        /// One current limit per recognised type combination, appended in scan order by
        /// Set_Bus_Auto and cleared on disconnect.
        /// </summary>
        public List<int> device_current_limit = new List<int>();

        /// <summary>
        /// The largest count each planning combo can still offer once the other two selections are
        /// taken into account, recomputed in the planning handlers.
        /// </summary>
        private int RGx1P_devices;
        private int RGC2P_devices;
        private int RGC3P_devices;
        /// <summary>
        /// Result of the one-register alarm read; only element 0 is used.
        /// </summary>
        private ushort[]? Alarm_read;
        /// <summary>
        /// Number of set bits in the alarm register, counted again from zero on each poll.
        /// </summary>
        private int Alarm_count = 0;
        /// <summary>
        /// Indexed by bit position in the alarm register: bit 0 maps to the first entry, bit 2 to
        /// the third, and so on. Bits 1 and 3 map to empty strings, and the array covers bits 0 to
        /// 11.
        /// </summary>
        private readonly string[] NRG_Alarm_descriptions = new string[] { "IXDALOR Reset", "", "Internal Error", "", "BUS Error", "Device Limit Error", "Device Conflict Error", "Termination Error", "Device Position Error", "Supply out of range Error", "Device Unconfigured Error", "Device Incompatible Error" };

        /// <summary>
        /// Has the same signature as Change_connection_options, so that method can re-invoke itself
        /// through the dispatcher with its bool argument.
        /// </summary>
        private delegate void ParametrizedMethodInvoker(bool mode);

        /// <summary>
        /// Starts in the disconnected layout: the bus controls stay disabled and dimmed until
        /// Change_connection_options(false) enables them, and focus goes to the first MAC field.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();
            Application.Current.MainWindow.WindowState = WindowState.Maximized;
            Set_BUS.IsEnabled = false;
            Set_BUS_order.IsEnabled = false;
            Reset_BUS.IsEnabled = false;
            Combo_RGC2P.IsEnabled = false;
            Combo_RGC3P.IsEnabled = false;
            Combo_RGx1.IsEnabled = false;
            IXDALOR_MBTCP.IsEnabled = false;
            IXDALOR_MBTCP.Opacity = 0.5;
            RGC2P_combo_tag.Opacity = 0.5;
            RGC3P_combo_tag.Opacity = 0.5;
            RGx1_combo_tag.Opacity = 0.5;
            BUS_chain.IsEnabled = false;
            BUS_chain.Opacity = 0.5;
            MAC_address_1.Focus();

            // myDevices[i] is the button for Device_{i+1}. Every method that indexes by bus
            // position relies on this order, so the 32 adds must stay in sequence.
            myDevices.Add(Device_1);
            myDevices.Add(Device_2);
            myDevices.Add(Device_3);
            myDevices.Add(Device_4);
            myDevices.Add(Device_5);
            myDevices.Add(Device_6);
            myDevices.Add(Device_7);
            myDevices.Add(Device_8);
            myDevices.Add(Device_9);
            myDevices.Add(Device_10);
            myDevices.Add(Device_11);
            myDevices.Add(Device_12);
            myDevices.Add(Device_13);
            myDevices.Add(Device_14);
            myDevices.Add(Device_15);
            myDevices.Add(Device_16);
            myDevices.Add(Device_17);
            myDevices.Add(Device_18);
            myDevices.Add(Device_19);
            myDevices.Add(Device_20);
            myDevices.Add(Device_21);
            myDevices.Add(Device_22);
            myDevices.Add(Device_23);
            myDevices.Add(Device_24);
            myDevices.Add(Device_25);
            myDevices.Add(Device_26);
            myDevices.Add(Device_27);
            myDevices.Add(Device_28);
            myDevices.Add(Device_29);
            myDevices.Add(Device_30);
            myDevices.Add(Device_31);
            myDevices.Add(Device_32);

            // Parallel to myDevices: myDevices_image[i] is the image shown in button i.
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
            myDevices_image.Add(Device_32_image);

        }

        #region connection
        /// <summary>
        /// The same entry point as pressing Enter in the last MAC field. Connect itself decides
        /// between connecting and disconnecting.
        /// </summary>
        private void Connect_btn_Click(object sender, RoutedEventArgs e)
        {
            
            Connect();

        }

        //Declare a System Timer with a one second interval, 
        public void SetMainWindowTimer()
        {
            // A System.Timers.Timer raises Elapsed on a thread-pool thread, not on the UI thread,
            // so OnTimedEvent has to go through the dispatcher to touch controls.
            MainWindow_timer = new System.Timers.Timer(1000);
            // Hook up the Elapsed event for the timer. 
            MainWindow_timer.Elapsed += OnTimedEvent;
            // With AutoReset true, the event repeats every 1000 ms until StopMainWindowTimer runs.
            MainWindow_timer.AutoReset = true;
            MainWindow_timer.Enabled = true;
            // Set after enabling, so OnTimedEvent acts on ticks from this point on.
            Timer_flag = 1;
        }

        public void StopMainWindowTimer()
        {
            // Needs SetMainWindowTimer to have run at least once; with MainWindow_timer still null
            // this throws NullReferenceException.
            MainWindow_timer.AutoReset = false;
            // Stop halts further ticks, but a callback already dispatched can still run. Clearing
            // Timer_flag makes OnTimedEvent skip that callback.
            MainWindow_timer.Stop();
            Timer_flag = 0;
        }

        //Event Handler for Elapsed event
        //Print to debug output the current time when the timer's event fires
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Ticks that arrive after StopMainWindowTimer cleared the flag fall through to the
            // empty else.
            if (Timer_flag == 1)
            {
                // Debug.WriteLine calls compile only where DEBUG is defined, and the #define at
                // the top of this file defines it.
                Debug.WriteLine("The Elapsed event was raised at {0:HH:mm:ss.fff}", e.SignalTime);

                // Get access to the dispatcher.
                Dispatcher.Invoke(() =>
                {
                    // Change the content of the controls by directly referring to them.
                    try
                    {
                        // Invoke blocks this timer thread until the UI thread has run the lambda.
                        // Alarm reads therefore run one at a time on the UI thread and wait while
                        // other UI work, such as a whole Connect call, is busy.
                        Set_Alarm_Data();
                    }
                    catch (System.IO.IOException io_ex)
                    {
                        {
                            // Each connection failure path here stops the timer first and then
                            // returns the controls to the disconnected state, which also clears
                            // device_order and device_current_limit.
                            Console.WriteLine("ArgumentNullException: {0}", io_ex);
                            MessageBox.Show("Connection has been lost!" + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. IXDALOR-MBTCP is still switched ON." + Environment.NewLine + "2. The connection to the IXDALOR is still intact.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            StopMainWindowTimer();
                            Change_connection_options(true);
                        }
                    }
                    catch (SocketException SockEx)
                    {
                        {
                            Console.WriteLine("SocketException: {0}", SockEx);
                            MessageBox.Show("Connection has been lost!" + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. IXDALOR-MBTCP is still switched ON." + Environment.NewLine + "2. The connection to the IXDALOR is still intact.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            StopMainWindowTimer();
                            Change_connection_options(true);
                        }
                    }
                    catch (InvalidOperationException invalid_ex)
                    {
                        {
                            // InvalidOperationException reaches this handler from Set_Alarm_Data,
                            // which rethrows it.
                            Console.WriteLine("SlaveException: {0}", invalid_ex);
                            MessageBox.Show("Connection has been lost!" + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. IXDALOR-MBTCP is still switched ON." + Environment.NewLine + "2. The connection to the IXDALOR is still intact.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            StopMainWindowTimer();
                            Change_connection_options(true);
                        }
                    }
                    catch (TaskCanceledException TExc)
                    {
                        {
                            // A cancelled task ends polling the same way but shows no message box.
                            Console.WriteLine("SlaveException: {0}", TExc);
                            StopMainWindowTimer();
                            // Change_connection_options(true) sets Connected_flag to 0, so the
                            // next Connect press builds a new client and master.
                            Change_connection_options(true);
                        }
                    }
                });
            }

            else { }
         }
        #endregion

        /// <summary>
        /// mode true switches to the disconnected layout and mode false to the connected one. The
        /// method can be called from any thread.
        /// </summary>
        public void Change_connection_options(bool mode)
        {
            if (!Dispatcher.CheckAccess())
            {
                // CheckAccess returns true if you're on the dispatcher thread.
                // If not it means you're on a worker thread.
                // If so you need to use the main dispatcher to invoke the update on the UI thread,
                // where the collection was created.
                Dispatcher.Invoke(new ParametrizedMethodInvoker(Change_connection_options), mode);

            }
            else
            {
                if (mode == true)
                {
                    Connection_status_led.Fill = new SolidColorBrush(Colors.Red);
                    Connection_status.Text = "Disconnected";
                    MAC_address_1.IsEnabled = true;
                    MAC_address_2.IsEnabled = true;
                    MAC_address_3.IsEnabled = true;
                    MAC_address_4.IsEnabled = true;
                    MAC_address_5.IsEnabled = true;
                    MAC_address_6.IsEnabled = true;
                    IP_address.IsEnabled = true;
                    Address_Toggle.IsEnabled = true;
                    Connect_btn.Content = "Connect";
                    Set_BUS.IsEnabled = false;
                    Set_BUS_order.IsEnabled = false;
                    Reset_BUS.IsEnabled = false;
                    Combo_RGC2P.IsEnabled = false;
                    Combo_RGC3P.IsEnabled = false;
                    Combo_RGx1.IsEnabled = false;
                    IXDALOR_MBTCP.IsEnabled = false;
                    BUS_chain.IsEnabled = false;
                    IXDALOR_MBTCP.Opacity = 0.5;
                    RGC2P_combo_tag.Opacity = 0.5;
                    RGC3P_combo_tag.Opacity = 0.5;
                    RGx1_combo_tag.Opacity = 0.5;
                    BUS_chain.Opacity = 0.5;
                    Alarm_icon_1.Opacity = 0.3;
                    Alarm_description_1.Opacity = 0.3;
                    Alarm_description_1.Text = "No Alarm";
                    // Runs over device_order.Count. After a scan this is the number of recognised
                    // devices; after a reset or a planning change it is at least 32.
                    for (int i = 0; i < device_order.Count; i++)
                    {
                        myDevices[i].Width = 0;
                        myDevices[i].Visibility = Visibility.Hidden;
                        // Blanks the type that a Device_n_Click handler would pass to its dialog.
                        devices_type[i] = "";

                    }
                    // Emptying device_order and the current limits means a later Reset_BUS pads
                    // device_order back to 32, and a later scan appends both from slot 0.
                    device_order.Clear();
                    device_current_limit.Clear();
                    // Connect reads this flag and treats the next button press as a new
                    // connection.
                    Connected_flag = 0;
                }
                else
                {
                    Connection_status_led.Fill = new SolidColorBrush(Colors.Green);
                    Connection_status.Text = "Connected";
                    MAC_address_1.IsEnabled = false;
                    MAC_address_2.IsEnabled = false;
                    MAC_address_3.IsEnabled = false;
                    MAC_address_4.IsEnabled = false;
                    MAC_address_5.IsEnabled = false;
                    MAC_address_6.IsEnabled = false;
                    IP_address.IsEnabled = false;
                    Address_Toggle.IsEnabled = false;
                    Connect_btn.Content = "Disconnect";
                    Set_BUS.IsEnabled = true;
                    Set_BUS_order.IsEnabled = true;
                    Reset_BUS.IsEnabled = true;
                    Combo_RGC2P.IsEnabled = true;
                    Combo_RGC3P.IsEnabled = true;
                    Combo_RGx1.IsEnabled = true;
                    IXDALOR_MBTCP.IsEnabled = true;
                    BUS_chain.IsEnabled = true;
                    IXDALOR_MBTCP.Opacity = 1;
                    RGC2P_combo_tag.Opacity = 1;
                    RGC3P_combo_tag.Opacity = 1;
                    RGx1_combo_tag.Opacity = 1;
                    BUS_chain.Opacity = 1;
                    // From here on, a press of the connect button takes the disconnect branch in
                    // Connect.
                    Connected_flag = 1;
                }
            }
        }

        #region input_filter + auto-tab
        private void MAC_address_1_KeyDown(object sender, KeyEventArgs e)
        {
            // Accepts the top-row digits, the letters A to F and the keypad digits, and marks any
            // other key as handled. The Key enum keeps each of these groups in one contiguous
            // range, so the comparisons test membership.
            if ((e.Key < Key.D0 || e.Key > Key.D9))
            {
                if (e.Key < Key.A || e.Key > Key.F)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key < Key.A || e.Key > Key.F)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same key filter as the first field.
        /// </summary>
        private void MAC_address_2_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9))
            {
                if (e.Key < Key.A || e.Key > Key.F)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key < Key.A || e.Key > Key.F)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }
        private void MAC_address_3_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9))
            {
                if (e.Key < Key.A || e.Key > Key.F)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key < Key.A || e.Key > Key.F)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void MAC_address_4_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9))
            {
                if (e.Key < Key.A || e.Key > Key.F)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key < Key.A || e.Key > Key.F)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void MAC_address_5_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9))
            {
                if (e.Key < Key.A || e.Key > Key.F)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key < Key.A || e.Key > Key.F)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        private void MAC_address_6_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key < Key.D0 || e.Key > Key.D9))
            {
                if (e.Key < Key.A || e.Key > Key.F)
                {
                    if (e.Key < Key.NumPad0 || e.Key > Key.NumPad9)
                    {
                        if (e.Key < Key.A || e.Key > Key.F)
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two hex digits fill an octet, so focus jumps to the next field. The sixth field has no
        /// such handler; pressing Enter there calls Connect.
        /// </summary>
        private void MAC_address_1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MAC_address_1.Text.Length == 2)
                MAC_address_2.Focus();
        }

        private void MAC_address_2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MAC_address_2.Text.Length == 2)
                MAC_address_3.Focus();
        }

        private void MAC_address_3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MAC_address_3.Text.Length == 2)
                MAC_address_4.Focus();
        }

        private void MAC_address_4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MAC_address_4.Text.Length == 2)
                MAC_address_5.Focus();
        }

        private void MAC_address_5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (MAC_address_5.Text.Length == 2)
                MAC_address_6.Focus();
        }

        /// <summary>
        /// PreviewKeyDown runs before the TextBox handles the key. Marking Right as handled stops
        /// the caret move, so only the focus change happens.
        /// </summary>
        private void MAC_address_1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (MAC_address_1.CaretIndex == MAC_address_1.Text.Length)
            {
                if (e.Key == Key.Right)
                {
                    MAC_address_2.Focus();                  
                    MAC_address_2.SelectAll();
                    e.Handled = true;  
                }
            }
        }

        private void MAC_address_2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // In an empty field, Backspace or Left moves to the previous field. SelectAll selects
            // that field's octet, so typing replaces it, and marking the key handled keeps
            // Backspace from deleting anything there.
            if((MAC_address_2.CaretIndex == 0)&&(MAC_address_2.Text.Length == 0))
            {
                if (e.Key == Key.Back || e.Key == Key.Left)
                {
                    MAC_address_1.Focus();
                    MAC_address_1.SelectAll();
                    e.Handled = true;
                }
            }
            else if(MAC_address_2.CaretIndex == 0)
            {
                // Left at the start of a non-empty field moves back. Backspace in this case is
                // left to the TextBox.
                if (e.Key == Key.Left)
                {
                    MAC_address_1.Focus();
                    MAC_address_1.SelectAll();
                    e.Handled = true;
                }
            }

            // Checked apart from the branches above. In an empty field the caret is both at 0 and
            // at the end, so Left and Backspace go back while Right goes forward.
            if (MAC_address_2.CaretIndex == MAC_address_2.Text.Length)
            {
                if (e.Key == Key.Right)
                {
                    MAC_address_3.Focus();
                    MAC_address_3.SelectAll();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Same navigation as the second field, moving between fields 2 and 4.
        /// </summary>
        private void MAC_address_3_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((MAC_address_3.CaretIndex == 0) && (MAC_address_3.Text.Length == 0))
            {
                if (e.Key == Key.Back || e.Key == Key.Left)
                {
                    MAC_address_2.Focus();
                    MAC_address_2.SelectAll();
                    e.Handled = true;
                }
            }
            else if (MAC_address_3.CaretIndex == 0)
            {
                if (e.Key == Key.Left)
                {
                    MAC_address_2.Focus();
                    MAC_address_2.SelectAll();
                    e.Handled = true;
                }
            }

            if (MAC_address_3.CaretIndex == MAC_address_3.Text.Length)
            {
                if (e.Key == Key.Right)
                {
                    MAC_address_4.Focus();
                    MAC_address_4.SelectAll();
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Same navigation, moving between fields 3 and 5.
        /// </summary>
        private void MAC_address_4_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((MAC_address_4.CaretIndex == 0) && (MAC_address_4.Text.Length == 0))
            {
                if (e.Key == Key.Back || e.Key == Key.Left)
                {
                    MAC_address_3.Focus();
                    MAC_address_3.SelectAll();                    
                    e.Handled = true;
                }
            }
            else if (MAC_address_4.CaretIndex == 0)
            {
                if (e.Key == Key.Left)
                {
                    MAC_address_3.Focus();
                    MAC_address_3.SelectAll();
                    e.Handled = true;
                }
            }

            if (MAC_address_4.CaretIndex == MAC_address_4.Text.Length)
            {
                if (e.Key == Key.Right)
                {
                    MAC_address_5.Focus();
                    MAC_address_5.SelectAll();
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Same navigation, moving between fields 4 and 6.
        /// </summary>
        private void MAC_address_5_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((MAC_address_5.CaretIndex == 0) && (MAC_address_5.Text.Length == 0))
            {
                if (e.Key == Key.Back || e.Key == Key.Left)
                {
                    MAC_address_4.Focus();
                    MAC_address_4.SelectAll();
                    e.Handled = true;
                }
            }
            else if (MAC_address_5.CaretIndex == 0)
            {
                if (e.Key == Key.Left)
                {
                    MAC_address_4.Focus();
                    MAC_address_4.SelectAll();
                    e.Handled = true;
                }
            }

            if (MAC_address_5.CaretIndex == MAC_address_5.Text.Length)
            {
                if (e.Key == Key.Right)
                {
                    MAC_address_6.Focus();
                    MAC_address_6.SelectAll();
                    e.Handled = true;
                }
            }
        }
        private void MAC_address_6_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Unlike the middle fields, Backspace at caret 0 moves back even when this field holds
            // text.
            if (MAC_address_6.CaretIndex == 0)
            {
                if (e.Key == Key.Back || e.Key == Key.Left)
                {
                    MAC_address_5.Focus();
                    MAC_address_5.SelectAll();
                    e.Handled = true;
                }
            }

            // Enter is not marked handled. Connect runs with whatever the six fields hold, and its
            // format check reports incomplete input.
            if (e.Key == Key.Enter)
            {
                Connect();
            }
        }

        #endregion

        #region connection_functions
        /// <summary>
        /// Builds the target host from the MAC fields or the IP field, depending on Address_Toggle.
        /// It then toggles the connection by Connected_flag: 0 connects, and 1 disposes the client
        /// and reverts the UI.
        /// </summary>
        public void Connect()
        {
            // IsChecked is a nullable bool, so an indeterminate toggle (null) takes the IP branch
            // along with true.
            if(Address_Toggle.IsChecked == false)
            {
                //MAC address
                // The sixth field is parsed as base 16, so for example "FF" gives 255. Text that is
                // not hex, or longer than the two digits of an octet, takes the format error below.
                if (MAC_address_1.Text.Length != 0 && MAC_address_2.Text.Length != 0 && MAC_address_3.Text.Length != 0 && MAC_address_4.Text.Length != 0 && MAC_address_5.Text.Length != 0 && MAC_address_6.Text.Length != 0 &&
                    MAC_address_6.Text.Length <= 2 && int.TryParse(MAC_address_6.Text, System.Globalization.NumberStyles.AllowHexSpecifier, null, out IP_address_end))
                {
                    try
                    {
                        if (Connected_flag == 0)
                        {
                            //Establish TCP connection
                            TcpClient new_client = new TcpClient();

                            // Port 502 is the standard Modbus TCP port. The host is the fixed
                            // three-octet prefix plus the decimal value of the sixth field, so
                            // "1A" gives a last octet of 26.
                            result = new_client.BeginConnect("192.168.1." + IP_address_end.ToString(), 502, null, null);
                            // Blocks the UI thread for at most one second. A false result means
                            // the connect attempt had not finished in time, so no master is built
                            // and the pending client is closed.
                            var success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1));
                            if (!success)
                            {
                                //Connection fail
                                MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                                // Closing the client abandons the pending connect. The return
                                // skips the later steps, so Connected_flag stays 0.
                                new_client.Close();
                                return;
                            }

                            // EndConnect completes the attempt and throws SocketException if it
                            // failed; the catch below reports that.
                            new_client.EndConnect(result);
                            client = new_client;

                            // The field client keeps the connection, so disconnecting and the bus
                            // overview act on it. Every later ReadInputRegisters call goes through
                            // this socket.
                            master = factory.CreateMaster(new_client);

                            // Order matters here. The timer starts first,
                            // Change_connection_options(false) sets Connected_flag to 1, and
                            // Set_Bus_Auto then reads the bus on the UI thread. Timer ticks wait
                            // on the dispatcher until Connect returns.
                            SetMainWindowTimer();
                            Change_connection_options(false);
                            Set_Bus_Auto();
                        }
                        else if (Connected_flag == 1)
                        {
                            // Disposes the client field, which holds the open connection.
                            client.Dispose();
                            // The timer exists here because Connected_flag reaches 1 only after
                            // SetMainWindowTimer has run in the connect branch.
                            StopMainWindowTimer();
                            Change_connection_options(true);
                        }
                    }
                    catch (ArgumentNullException ArgEx)
                    {
                        // Each catch logs to the console and shows the same connection dialog.
                        // Connected_flag keeps whatever value it had when the exception was
                        // thrown.
                        Console.WriteLine("ArgumentNullException: {0}", ArgEx);
                        MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    }
                    catch (NullReferenceException null_ex)
                    {
                        Console.WriteLine("ArgumentNullException: {0}", null_ex);
                        MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                    }
                    catch (SocketException SockEx)
                    {
                        {
                            Console.WriteLine("SocketException: {0}", SockEx);
                            MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                }
                else
                {
                    // Reached when any field is empty, or when the sixth field is not one or two
                    // hex digits.
                    MessageBox.Show("Incorrect MAC address format." + Environment.NewLine + Environment.NewLine + "Please check that the correct address has been input in full.", "MAC Address Input Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // Whatever text the IP control returns is passed to BeginConnect as a host name. An
                // empty or null value surfaces as one of the exceptions caught below.
                IP_address_input = IP_address.Value;
                // Same connect and disconnect sequence as the MAC branch, using the typed address
                // as the host.
                try
                {
                    if (Connected_flag == 0)
                    {
                        //Establish TCP connection
                        TcpClient new_client = new TcpClient();

                        result = new_client.BeginConnect(IP_address_input, 502, null, null);
                        // Waits at most one second, as in the MAC branch, and blocks the UI thread
                        // for that time.
                        var success = result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1));
                        if (!success)
                        {
                            //Connection fail
                            MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                            new_client.Close();
                            return;
                        }

                        new_client.EndConnect(result);
                        client = new_client;

                        master = factory.CreateMaster(new_client);

                        SetMainWindowTimer();
                        Change_connection_options(false);
                        Set_Bus_Auto();
                    }
                    else if (Connected_flag == 1)
                    {
                        client.Dispose();
                        // A tick waiting on the dispatcher during this branch runs only after
                        // Connect returns. By then Timer_flag is 0, so the tick does nothing.
                        StopMainWindowTimer();
                        Change_connection_options(true);
                    }
                }
                catch (ArgumentNullException ArgEx)
                {
                    Console.WriteLine("ArgumentNullException: {0}", ArgEx);
                    MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
                catch (NullReferenceException null_ex)
                {
                    Console.WriteLine("ArgumentNullException: {0}", null_ex);
                    MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
                catch (SocketException SockEx)
                {
                    {
                        Console.WriteLine("SocketException: {0}", SockEx);
                        MessageBox.Show("Connection cannot be established." + Environment.NewLine + Environment.NewLine + "Please check if:" + Environment.NewLine + Environment.NewLine + "1. MAC address matches the address on the IXDALOR." + Environment.NewLine + "2. IXDALOR-MBTCP is connected/switched ON.", "Connection Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }

            }
        }

        /// <summary>
        /// Both arrays come from Set_Bus_Auto and are handed to BusOverview. They stay null until a
        /// scan runs.
        /// </summary>
        public ushort[]? Total_devices;
        public ushort[]? Device_types;
        /// <summary>
        /// Reads the device count, then two registers per device, and decodes each pair into four
        /// byte codes. From these it builds device_current_limit, device_order and devices_type,
        /// then shows one button per device_order entry.
        /// </summary>
        private void Set_Bus_Auto()
        {
            // ReadInputRegisters takes the slave address, the start address and a count. Here that
            // is unit 255, register 258, one register holding the device count.
            Total_devices = master.ReadInputRegisters(255, 258, 1);

            Debug.WriteLine("Total connected devices: " + Total_devices[0].ToString());

            // With a count of 0, nothing more is read and no buttons change.
            if (Total_devices[0] > 0)
            {
                int DTY1, DTY2, DTY3, DTY4;
                // Two registers per device, so a count of 3 reads six registers starting at 480.
                Device_types = master.ReadInputRegisters(255, 480, (ushort)(2 * Total_devices[0]));

                int j = 0;
                // Steps two registers at a time. j counts devices and is the index into
                // devices_type.
                for (int i = 0; i < Device_types.Length; i += 2)
                {

                    // Splits the pair into four bytes: the low and high byte of the first
                    // register, then the low and high byte of the second. For registers 0x0804 and
                    // 0x0A04 this gives DTY1 = 4, DTY2 = 8, DTY3 = 4 and DTY4 = 10, which selects
                    // the limit 82 below.
                    DTY1 = (Device_types[i] & 0b11111111);
                    DTY2 = (Device_types[i] & 0b1111111100000000) >> 8;
                    DTY3 = Device_types[i + 1] & 0b11111111;
                    DTY4 = (Device_types[i + 1] & 0b1111111100000000) >> 8;
                    // DTY1 picks the family branch, and the other three bytes pick the limit. A
                    // combination not listed adds no entry to device_current_limit.
                    if (DTY1 == 2 || DTY1 == 3)
                    {
                        if (DTY2 == 2 && DTY3 == 1 && DTY4 == 1)    //RGx1 F MLTKL 18h
                            device_current_limit.Add(33);
                        else if (DTY2 == 8 && DTY3 == 1 && DTY4 == 1)   //RGx1 F MLTM3 38h
                            device_current_limit.Add(33);
                        else if (DTY2 == 8 && DTY3 == 4 && DTY4 == 1)   //RGx1 F MLTM4 38h
                            device_current_limit.Add(47);
                        else if (DTY2 == 8 && DTY3 == 4 && DTY4 == 3)   //RGx1 F MLTM4 MLPM3 38h
                            device_current_limit.Add(64);
                        else if (DTY2 == 8 && DTY3 == 4 && DTY4 == 4)   //RGx1 F MLTM4 MLTM4 38h
                            device_current_limit.Add(93);
                        else if (DTY2 == 2 && DTY3 == 1 && DTY4 == 0)   //RGx1 F PWTLCL1 18h
                            device_current_limit.Add(55);
                        else if (DTY2 == 8 && DTY3 == 1 && DTY4 == 0)   //RGx1 F PWTLCL3 38h
                            device_current_limit.Add(99);
                        else if (DTY2 == 8 && DTY3 == 4 && DTY4 == 0)   //RGx1 F PWTLCL4 38h
                            device_current_limit.Add(99);
                    }
                    else if (DTY1 == 4)
                    {
                        if (DTY2 == 2 && DTY3 == 1 && DTY4 == 5)   //RGC2P F MLTKL PWTLCR2 18h
                            device_current_limit.Add(30);
                        else if (DTY2 == 5 && DTY3 == 4 && DTY4 == 9)   //RGC2P F MLTM4 PWTLCR2 35h
                            device_current_limit.Add(44);
                        else if (DTY2 == 8 && DTY3 == 4 && DTY4 == 10)   //RGC2P F MLTM4 38h
                            device_current_limit.Add(82);
                    }
                    else if (DTY1 == 5)
                    {
                        if (DTY2 == 2 && DTY3 == 1 && DTY4 == 5)   //RGC3P F MLTKL PWTLCR2 18h
                            device_current_limit.Add(22);
                        else if (DTY2 == 5 && DTY3 == 4 && DTY4 == 9)   //RGC3P F MLTM4 PWTLCR2 35h
                            device_current_limit.Add(33);
                        else if (DTY2 == 8 && DTY3 == 4 && DTY4 == 10)   //RGC3P F MLTM4 38h
                            device_current_limit.Add(73);
                    }

                    // i steps by two, so the logged numbers are 1, 3 and 5 for the first three
                    // devices.
                    Debug.WriteLine("Device type " + (i + 1).ToString() + ": " + (Device_types[i] & 0b11111111).ToString());
                    // Type codes 2 and 3 both map to order value 1 but get different devices_type
                    // labels; 4 maps to 2 and 5 maps to 3. Any other code adds nothing to
                    // device_order, while j still advances.
                    if ((Device_types[i] & 0b11111111) == 2)
                    {
                        device_order.Add(1);
                        devices_type[j] = "RGx1A..N";
                    }
                        
                    else if ((Device_types[i] & 0b11111111) == 3)
                    {
                        device_order.Add(1);
                        devices_type[j] = "RGx1P..N";
                    }
                    else if ((Device_types[i] & 0b11111111) == 4)
                    {
                        device_order.Add(2);
                        devices_type[j] = "RGC2P..N";
                    }
                    else if ((Device_types[i] & 0b11111111) == 5)
                    {
                        device_order.Add(3);
                        devices_type[j] = "RGC3P..N";
                    }

                    j++;
                }

                Debug.WriteLine("Device count: " + device_order.Count.ToString());
                // device_order now holds one entry per recognised device in bus order. Each entry
                // gets a visible button, and a Width of NaN restores automatic sizing.
                for (int i = 0; i < device_order.Count; i++)
                {
                    Debug.WriteLine("Device order: " + device_order[i].ToString());
                    Debug.WriteLine("Device type: " + devices_type[i]);
                    switch (device_order[i])
                    {
                        case 1:  //RGx1P
                            myDevices[i].Width = Double.NaN;
                            myDevices[i].Visibility = Visibility.Visible;
                            // The last entry gets the image that ends the chain; the others get
                            // the plain front image.
                            if(i == device_order.Count-1)
                                myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_front_lastdev.png"));
                            else
                                myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_front.png"));
                            // The RGx1 branch adds a right margin of 6 that the other two types do
                            // not have.
                            myDevices_image[i].Margin = new Thickness(-20, 0, 6, 0);
                            break;

                        case 2: //RGC2P
                            myDevices[i].Width = Double.NaN;
                            myDevices[i].Visibility = Visibility.Visible;
                            if (i == device_order.Count - 1)
                                myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_lastdev.png"));
                            else
                                myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front.png"));
                            myDevices_image[i].Margin = new Thickness(-20, 0, 0, 0);
                            break;

                        case 3:  //RGC3P

                            myDevices[i].Width = Double.NaN;
                            myDevices[i].Visibility = Visibility.Visible;
                            if (i == device_order.Count - 1)
                                myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_lastdev.png"));
                            else
                                myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front.png"));
                            myDevices_image[i].Margin = new Thickness(-20, 0, 0, 0);
                            break;
                    }
                }
            }
        }
        #endregion

        #region BUS planning comboboxes
        /// <summary>
        /// Guards against re-entry. Clearing and refilling the other combos raises their
        /// SelectionChanged events, and this flag makes those nested calls return at once.
        /// </summary>
        private bool changing_dropdowns = false;
        public int RGx1A_selected = 0;
        /// <summary>
        /// These fields keep the last seen selection indexes, so a combo's choice can be restored
        /// after its item list is rebuilt.
        /// </summary>
        public int RGx1P_selected = 0;
        public int RGC2P_selected = 0;
        public int RGC3P_selected = 0;
        /// <summary>
        /// Rebuilds the plan after the RGC2P choice changes, then works out how many RGC3P and RGx1
        /// units still fit. Each RGx1, RGC2P and RGC3P unit uses 1, 2 and 3 of the 32 slots
        /// respectively.
        /// </summary>
        private void Combo_RGC2P_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!changing_dropdowns)
            {
                changing_dropdowns = true;

                //Apply ordering
                // After a bus scan device_order holds one entry per scanned unit, so it is padded
                // to the 32 slots first, as Reset_BUS does.
                while (device_order.Count < 32)
                    device_order.Add(0);
                // Every call rewrites all 32 entries, so the plan reflects only the current combo
                // values.
                for (int i = 0; i < 32; i++)
                    device_order[i] = 0;
                int rgx1_count = 0;
                // Math.Max(0, …) treats a combo with no selection (index -1) as zero units. A
                // combo's index equals its item value, since every list starts at 0 and counts
                // upward.
                for (; rgx1_count < Math.Max(0, Combo_RGx1.SelectedIndex); rgx1_count++)
                {
                    // device_order is indexed by unit, not by slot: RGx1 units come first, then
                    // RGC2P, then RGC3P. With 2, 1 and 1 selected, it becomes 1, 1, 2, 3 followed
                    // by zeros.
                    device_order[rgx1_count] = 1;
                    devices_type[rgx1_count] = "RGx1P..N";
                }
                int rgc2p_count = 0;
                for (; rgc2p_count < Math.Max(0, Combo_RGC2P.SelectedIndex); rgc2p_count++)
                {
                    device_order[rgx1_count + rgc2p_count] = 2;
                    devices_type[rgx1_count + rgc2p_count] = "RGC2P..N";
                }
                int rgc3p_count = 0;
                for (; rgc3p_count < Math.Max(0, Combo_RGC3P.SelectedIndex); rgc3p_count++)
                {
                    device_order[rgx1_count + rgc2p_count + rgc3p_count] = 3;
                    devices_type[rgx1_count + rgc2p_count + rgc3p_count] = "RGC3P..N";
                }

                // Saved before the lists are cleared, because Items.Clear resets SelectedIndex to
                // -1.
                RGC3P_selected = Combo_RGC3P.SelectedIndex;
                RGx1P_selected = Combo_RGx1.SelectedIndex;

                //RGC3P devices
                RGC3P_devices = Convert.ToInt32(Math.Floor((32 - Math.Max(0, Combo_RGC2P.SelectedIndex) * 2 - Math.Max(0, Combo_RGx1.SelectedIndex)) / (double)3));//if answer is not a whole number, round down
                // For example, 5 RGC2P and 4 RGx1 leave 32 - 10 - 4 = 18 slots, which allows up to
                // 6 RGC3P units.
                Debug.WriteLine("No. of RGC3P devices = " + RGC3P_devices.ToString());

                // Clearing drops the selection, and the guard flag keeps the resulting
                // SelectionChanged from rebuilding the plan midway.
                Combo_RGC3P.Items.Clear();
                for (int i = 0; i <= RGC3P_devices; i++)
                {
                    // Entries stop at 10 even when more would fit, matching the 0 to 10 list that
                    // Reset_BUS builds.
                    if (i <= 10)
                        Combo_RGC3P.Items.Add(i);
                }

                //Set selected index

                if (RGC3P_selected <= RGC3P_devices)
                    Combo_RGC3P.SelectedIndex = RGC3P_selected;

                //RGx1P devices
                RGx1P_devices = 32 - Math.Max(0, Combo_RGC2P.SelectedIndex) * 2 - Math.Max(0, Combo_RGC3P.SelectedIndex) * 3;
                // Uses the RGC3P index just restored, so RGx1 gets whatever the other two leave:
                // with 5 RGC2P and 2 RGC3P, 32 - 10 - 6 = 16. If the earlier RGC3P choice no
                // longer fits, that combo stays unselected and counts as zero here.
                Debug.WriteLine("No. of RGx1P devices = " + RGx1P_devices.ToString());

                Combo_RGx1.Items.Clear();
                for (int i = 0; i <= RGx1P_devices; i++)
                {
                    // The RGx1 list has no cap beyond the remaining slot count.
                    Combo_RGx1.Items.Add(i);
                }

                //Set selected index

                if (RGx1P_selected <= RGx1P_devices)
                    Combo_RGx1.SelectedIndex = RGx1P_selected;

                // Cleared last, so the next user change is handled again.
                changing_dropdowns = false;
            }
        }
        /// <summary>
        /// Mirrors the RGC2P handler. It rebuilds the plan, then works out the RGC2P maximum from
        /// RGC3P and RGx1, and the RGx1 maximum from the other two.
        /// </summary>
        private void Combo_RGC3P_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!changing_dropdowns)
            {
                changing_dropdowns = true;

                //Apply ordering
                while (device_order.Count < 32)
                    device_order.Add(0);
                for (int i = 0; i < 32; i++)
                    device_order[i] = 0;
                int rgx1_count = 0;
                for (; rgx1_count < Math.Max(0, Combo_RGx1.SelectedIndex); rgx1_count++)
                {
                    device_order[rgx1_count] = 1;
                    devices_type[rgx1_count] = "RGx1P..N";
                }
                int rgc2p_count = 0;
                for (; rgc2p_count < Math.Max(0, Combo_RGC2P.SelectedIndex); rgc2p_count++)
                {
                    device_order[rgx1_count + rgc2p_count] = 2;
                    devices_type[rgx1_count + rgc2p_count] = "RGC2P..N";
                }
                int rgc3p_count = 0;
                for (; rgc3p_count < Math.Max(0, Combo_RGC3P.SelectedIndex); rgc3p_count++)
                {
                    device_order[rgx1_count + rgc2p_count + rgc3p_count] = 3;
                    devices_type[rgx1_count + rgc2p_count + rgc3p_count] = "RGC3P..N";
                }

                RGC2P_selected = Combo_RGC2P.SelectedIndex;
                RGx1P_selected = Combo_RGx1.SelectedIndex;

                //RGC2P devices
                RGC2P_devices = Convert.ToInt32(Math.Floor((32 - Math.Max(0, Combo_RGC3P.SelectedIndex) * 3 - Math.Max(0, Combo_RGx1.SelectedIndex)) / (double)2));//if answer is not a whole number, round down
                // For example, 3 RGC3P and 5 RGx1 leave 32 - 9 - 5 = 18 slots, which allows up to
                // 9 RGC2P units. An odd remainder rounds down.
                Debug.WriteLine("No. of RGC2P devices = " + RGC2P_devices.ToString());

                Combo_RGC2P.Items.Clear();
                for (int i = 0; i <= RGC2P_devices; i++)
                {
                    // Capped at 16 entries, matching the list that Reset_BUS builds.
                    if (i <= 16)
                        Combo_RGC2P.Items.Add(i);
                }

                //Set selected index

                if (RGC2P_selected <= RGC2P_devices)
                    Combo_RGC2P.SelectedIndex = RGC2P_selected;

                //RGx1P devices
                RGx1P_devices = 32 - Math.Max(0, Combo_RGC2P.SelectedIndex) * 2 - Math.Max(0, Combo_RGC3P.SelectedIndex) * 3;
                Debug.WriteLine("No. of RGx1P devices = " + RGx1P_devices.ToString());

                Combo_RGx1.Items.Clear();
                for (int i = 0; i <= RGx1P_devices; i++)
                {
                    Combo_RGx1.Items.Add(i);
                }

                //Set selected index

                if (RGx1P_selected <= RGx1P_devices)
                    Combo_RGx1.SelectedIndex = RGx1P_selected;

                changing_dropdowns = false;
            }
        }
        /// <summary>
        /// Rebuilds the plan after the RGx1 choice changes, then works out the RGC2P and RGC3P
        /// maxima in that order. The RGC3P maximum therefore uses the restored RGC2P selection.
        /// </summary>
        private void Combo_RGx1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!changing_dropdowns)
            {
                changing_dropdowns = true;
                //Apply ordering
                while (device_order.Count < 32)
                    device_order.Add(0);
                for (int i = 0; i < 32; i++)
                    device_order[i] = 0;
                int rgx1_count = 0;
                for (; rgx1_count < Math.Max(0, Combo_RGx1.SelectedIndex); rgx1_count++)
                {
                    device_order[rgx1_count] = 1;
                    devices_type[rgx1_count] = "RGx1P..N";
                }
                int rgc2p_count = 0;
                for (; rgc2p_count < Math.Max(0, Combo_RGC2P.SelectedIndex); rgc2p_count++)
                {
                    device_order[rgx1_count + rgc2p_count] = 2;
                    devices_type[rgx1_count + rgc2p_count] = "RGC2P..N";
                }
                int rgc3p_count = 0;
                for (; rgc3p_count < Math.Max(0, Combo_RGC3P.SelectedIndex); rgc3p_count++)
                {
                    device_order[rgx1_count + rgc2p_count + rgc3p_count] = 3;
                    devices_type[rgx1_count + rgc2p_count + rgc3p_count] = "RGC3P..N";
                }

                RGC2P_selected = Combo_RGC2P.SelectedIndex;
                RGC3P_selected = Combo_RGC3P.SelectedIndex;

                //RGC2P devices
                RGC2P_devices = Convert.ToInt32(Math.Floor((32 - Math.Max(0, Combo_RGC3P.SelectedIndex) * 3 - Math.Max(0, Combo_RGx1.SelectedIndex)) / (double)2));//if answer is not a whole number, round down
                // For example, 0 RGC3P and 10 RGx1 give floor(22 / 2) = 11 RGC2P at most.
                Debug.WriteLine("No. of RGC2P devices = " + RGC2P_devices.ToString());

                Combo_RGC2P.Items.Clear();
                for (int i = 0; i <= RGC2P_devices; i++)
                {
                    if (i <= 16)
                        Combo_RGC2P.Items.Add(i);
                }

                //Set selected index

                if (RGC2P_selected <= RGC2P_devices)
                    Combo_RGC2P.SelectedIndex = RGC2P_selected;

                //RGC3P devices
                RGC3P_devices = Convert.ToInt32(Math.Floor((32 - Math.Max(0, Combo_RGC2P.SelectedIndex) * 2 - Math.Max(0, Combo_RGx1.SelectedIndex)) / (double)3));//if answer is not a whole number, round down
                // With 11 RGC2P kept and 10 RGx1, floor((32 - 22 - 10) / 3) = 0, so the RGC3P list
                // holds only 0.
                Debug.WriteLine("No. of RGC3P devices = " + RGC3P_devices.ToString());

                Combo_RGC3P.Items.Clear();
                for (int i = 0; i <= RGC3P_devices; i++)
                {
                    if (i <= 10)
                        Combo_RGC3P.Items.Add(i);
                }

                //Set selected index              

                if (RGC3P_selected <= RGC3P_devices)
                    Combo_RGC3P.SelectedIndex = RGC3P_selected;

                changing_dropdowns = false;
            }
        }

        /// <summary>
        /// Unlocks the planning combos and refills each with its full range: 0 to 32 RGx1, 0 to 16
        /// RGC2P and 0 to 10 RGC3P. It then hides all 32 buttons and blanks device_order and
        /// devices_type.
        /// </summary>
        private void Reset_BUS_Click(object sender, RoutedEventArgs e)
        {
            Combo_RGx1.IsEnabled = true;
            Combo_RGC2P.IsEnabled = true;
            Combo_RGC3P.IsEnabled = true;
            // Pads device_order to 32 entries so the planning handlers can index every slot. A
            // list already holding scanned units keeps its length. The pad comes before the
            // clears, which raise the combos' SelectionChanged handlers.
            while (device_order.Count < 32)
                device_order.Add(0);
            Combo_RGx1.Items.Clear();
            for (int i = 0; i <= 32; i++)
            {
                Combo_RGx1.Items.Add(i);
            }
            Combo_RGC2P.Items.Clear();
            for (int i = 0; i <= 16; i++)
            {
                Combo_RGC2P.Items.Add(i);
            }
            Combo_RGC3P.Items.Clear();
            for (int i = 0; i <= 10; i++)
            {
                Combo_RGC3P.Items.Add(i);
            }
            // Runs over all 32 slots whatever a scan found, so scanned buttons are hidden too.
            for (int i = 0; i < 32; i++)
            {
                myDevices[i].Width = 0;
                myDevices[i].Visibility = Visibility.Hidden;

                device_order[i] = 0;
                devices_type[i] = "";
            }
        }
        #endregion

        #region Device action
        private void Set_BUS_Click(object sender, RoutedEventArgs e)
        {
            CreateBUS();

        }

        /// <summary>
        /// Draws the plan made by hand. It locks the combos and shows one button for each planned
        /// unit, taking each unit's type from device_order as the planning handlers filled it.
        /// </summary>
        public void CreateBUS()
        {
            Combo_RGx1.IsEnabled = false;
            Combo_RGC2P.IsEnabled = false;
            Combo_RGC3P.IsEnabled = false;
            // The loop bound is the total unit count. With 2, 1 and 1 selected, it shows buttons 0
            // to 3 and gives index 3 the end-of-chain image.
            for (int i = 0; i < Math.Max(0, Combo_RGx1.SelectedIndex) + Math.Max(0, Combo_RGC2P.SelectedIndex) + Math.Max(0, Combo_RGC3P.SelectedIndex); i++)
            {

                // A slot whose device_order value is 0 matches no case, so its button is left as
                // it is.
                switch (device_order[i])
                {
                    case 1:  //RGx1P

                        myDevices[i].Width = Double.NaN;
                        myDevices[i].Visibility = Visibility.Visible;
                        if (i == Math.Max(0, Combo_RGx1.SelectedIndex) + Math.Max(0, Combo_RGC2P.SelectedIndex) + Math.Max(0, Combo_RGC3P.SelectedIndex) - 1)
                            myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_front_lastdev.png"));
                        else
                            myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGx1P_front.png"));
                        myDevices_image[i].Margin = new Thickness(-20, 0, 6, 0);
                        break;

                    case 2: //RGC2P
                        myDevices[i].Width = Double.NaN;
                        myDevices[i].Visibility = Visibility.Visible;
                        if (i == Math.Max(0, Combo_RGx1.SelectedIndex) + Math.Max(0, Combo_RGC2P.SelectedIndex) + Math.Max(0, Combo_RGC3P.SelectedIndex) - 1)
                            myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_lastdev.png"));
                        else
                            myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front.png"));
                        myDevices_image[i].Margin = new Thickness(-20, 0, 0, 0);
                        break;

                    case 3:  //RGC3P
                        myDevices[i].Width = Double.NaN;
                        myDevices[i].Visibility = Visibility.Visible;
                        if (i == Math.Max(0, Combo_RGx1.SelectedIndex) + Math.Max(0, Combo_RGC2P.SelectedIndex) + Math.Max(0, Combo_RGC3P.SelectedIndex) - 1)
                            myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front_lastdev.png"));
                        else
                            myDevices_image[i].Source = new BitmapImage(new Uri("pack://application:,,,/IXDALOR-MBTCP_config_sw;component/resources/RGC3P_front.png"));
                        myDevices_image[i].Margin = new Thickness(-20, 0, 0, 0);
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads one alarm register, counts its set bits and shows the lowest ones as text. With no
        /// bits set, the first line dims to "No Alarm" and the second line is collapsed.
        /// </summary>
        private void Set_Alarm_Data()
        {
            try
            {

                Alarm_read = master.ReadInputRegisters(255, 256, 1);
                // The value is widened to int, so the BitArray holds 32 bits with the top 16
                // clear. Bit i lands at index i.
                BitArray bits = new BitArray(new int[] { Alarm_read[0] });
                bool[] bools = new bool[bits.Count];
                bits.CopyTo(bools, 0);
                // Turns the bits into bytes of 0 or 1, so they can be summed and searched with
                // IndexOf.
                Byte[] bytes = (bools.Select(bit => (byte)(bit ? 1 : 0)).ToArray());
                Alarm_count = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    Alarm_count = Alarm_count + bytes[i];
                }

                // Two or more set bits show the two lowest ones.
                switch (Alarm_count)
                {
                    case 0:
                        Alarm_icon_1.Opacity = 0.3;
                        Alarm_description_1.Opacity = 0.3;
                        Alarm_description_1.Text = "No Alarm";
                        Alarm_icon_2.Visibility = Visibility.Collapsed;
                        Alarm_description_2.Visibility = Visibility.Collapsed;
                        break;

                    case 1:
                        // With one bit set, IndexOf finds its position, which indexes
                        // NRG_Alarm_descriptions directly. A value of 4 sets bit 2 and shows
                        // "Internal Error".
                        int index_1 = bytes.ToList().IndexOf(1);

                        Alarm_icon_1.Opacity = 1;
                        Alarm_description_1.Opacity = 1;
                        Alarm_description_1.Text = NRG_Alarm_descriptions[index_1];
                        Alarm_icon_2.Visibility = Visibility.Collapsed;
                        Alarm_description_2.Visibility = Visibility.Collapsed;
                        break;

                    case 2:
                    default:
                        int index_2 = bytes.ToList().IndexOf(1);
                        // The second search starts just after the first hit. A value of 20 sets
                        // bits 2 and 4 and shows "Internal Error" and "BUS Error".
                        int index_3 = bytes.ToList().IndexOf(1, index_2 + 1);

                        Alarm_icon_1.Opacity = 1;
                        Alarm_description_1.Opacity = 1;
                        Alarm_description_1.Text = NRG_Alarm_descriptions[index_2];

                        Alarm_icon_2.Visibility = Visibility.Visible;
                        Alarm_description_2.Visibility = Visibility.Visible;
                        Alarm_description_2.Text = NRG_Alarm_descriptions[index_3];
                        break;

                }
            }
            catch (InvalidOperationException)
            {
                // Handed on to the timer handler, which reports the lost connection.
                throw;
            }
        }

        #region BUS chain window buttons

        /// <summary>
        /// Opens the bus order dialog after preparing one type combo per planned unit. Each combo
        /// gets a blank entry plus the type names of every family with a nonzero count.
        /// </summary>
        private void Set_BUS_order_Click(object sender, RoutedEventArgs e)
        {
            BusOrderWindow subWindow = new BusOrderWindow();

            // Must run before the loop, because it fills myDevices_type with this new window's 32
            // combo boxes.
            Add_myDevices_types(subWindow);

            for (int i = 0; i < Math.Max(0, Combo_RGx1.SelectedIndex) + Math.Max(0, Combo_RGC2P.SelectedIndex) + Math.Max(0, Combo_RGC3P.SelectedIndex); i++)
            {
                myDevices_type[i].IsEnabled = true;
                myDevices_type[i].Items.Clear();
                myDevices_type[i].Items.Add("");
                // Both RGx1 labels are offered when any RGx1 units are planned, because the single
                // RGx1 planning combo does not tell them apart.
                if (Math.Max(0, Combo_RGx1.SelectedIndex) >= 1)
                {
                    myDevices_type[i].Items.Add("RGx1A..N");
                    myDevices_type[i].Items.Add("RGx1P..N");
                }
                if (Math.Max(0, Combo_RGC2P.SelectedIndex) >= 1)
                {
                    myDevices_type[i].Items.Add("RGC2P..N");
                }
                if (Math.Max(0, Combo_RGC3P.SelectedIndex) >= 1)
                {
                    myDevices_type[i].Items.Add("RGC3P..N");
                }

            }

            //Open subwindow as dialog
            this.Opacity = 0.5;
            // ShowDialog blocks until the dialog closes. This method does not restore the main
            // window's opacity.
            subWindow.ShowDialog();

        }

        //Shut down the application when the main window is closed
        protected override void OnClosed(EventArgs e)
        {
            // Application.Shutdown ends the application even if other windows are still open.
            base.OnClosed(e);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// The buttons, images and type combos all share one index: position i on the bus.
        /// </summary>
        private readonly List<Button> myDevices = new List<Button>();
        private readonly List<Image> myDevices_image = new List<Image>();
        private readonly List<ComboBox> myDevices_type = new List<ComboBox>();
        /// <summary>
        /// Holds 32 type labels by bus position, filled by the scan or the planning handlers and
        /// passed to DeviceData and BusOverview.
        /// </summary>
        public string[] devices_type = new string[32];
        public void Add_myDevices_types(BusOrderWindow subWindow)
        {

            // Cleared first, so each dialog gets only its own combos; afterwards index i is the
            // combo for Device_{i+1}.
            myDevices_type.Clear();
            myDevices_type.Add(subWindow.Device_1_type);
            myDevices_type.Add(subWindow.Device_2_type);
            myDevices_type.Add(subWindow.Device_3_type);
            myDevices_type.Add(subWindow.Device_4_type);
            myDevices_type.Add(subWindow.Device_5_type);
            myDevices_type.Add(subWindow.Device_6_type);
            myDevices_type.Add(subWindow.Device_7_type);
            myDevices_type.Add(subWindow.Device_8_type);
            myDevices_type.Add(subWindow.Device_9_type);
            myDevices_type.Add(subWindow.Device_10_type);
            myDevices_type.Add(subWindow.Device_11_type);
            myDevices_type.Add(subWindow.Device_12_type);
            myDevices_type.Add(subWindow.Device_13_type);
            myDevices_type.Add(subWindow.Device_14_type);
            myDevices_type.Add(subWindow.Device_15_type);
            myDevices_type.Add(subWindow.Device_16_type);
            myDevices_type.Add(subWindow.Device_17_type);
            myDevices_type.Add(subWindow.Device_18_type);
            myDevices_type.Add(subWindow.Device_19_type);
            myDevices_type.Add(subWindow.Device_20_type);
            myDevices_type.Add(subWindow.Device_21_type);
            myDevices_type.Add(subWindow.Device_22_type);
            myDevices_type.Add(subWindow.Device_23_type);
            myDevices_type.Add(subWindow.Device_24_type);
            myDevices_type.Add(subWindow.Device_25_type);
            myDevices_type.Add(subWindow.Device_26_type);
            myDevices_type.Add(subWindow.Device_27_type);
            myDevices_type.Add(subWindow.Device_28_type);
            myDevices_type.Add(subWindow.Device_29_type);
            myDevices_type.Add(subWindow.Device_30_type);
            myDevices_type.Add(subWindow.Device_31_type);
            myDevices_type.Add(subWindow.Device_32_type);
        }

        //All methods in BUS chain window
        private void Device_1_Click(object sender, RoutedEventArgs e)
        {
            // The device number is 1-based while devices_type is 0-based, so device 1 uses index
            // 0. The window is built before the flag check, so its constructor runs even when the
            // dialog does not open.
            DeviceData subWindow = new DeviceData(1, devices_type[0]);
            if (Device_connected_flag == 1)
            {
                this.Opacity = 0.5;
                // Polling stops before the modal dialog opens, and this handler does not restart
                // it afterwards.
                StopMainWindowTimer();
                subWindow.ShowDialog();
            }
            // Reset whether or not the dialog opened, so the next click needs the flag set to 1
            // again.
            Device_connected_flag = 0;
        }
        private void Device_2_Click(object sender, RoutedEventArgs e)
        {
           DeviceData subWindow = new DeviceData(2, devices_type[1]);
            if (Device_connected_flag == 1)
            {
                this.Opacity = 0.5;
                StopMainWindowTimer();
                subWindow.ShowDialog();
            }
            Device_connected_flag = 0;
        }
        private void Device_3_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(3, devices_type[2]);
            if (Device_connected_flag == 1)
            {
                this.Opacity = 0.5;
                StopMainWindowTimer();
                subWindow.ShowDialog();
            }
            Device_connected_flag = 0;
        }
        private void Device_4_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(4, devices_type[3]);
            if (Device_connected_flag == 1)
            {
                this.Opacity = 0.5;
                StopMainWindowTimer();
                subWindow.ShowDialog();
            }
            Device_connected_flag = 0;
        }
        private void Device_5_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(5, devices_type[4]);
            if (Device_connected_flag == 1)
            {
                this.Opacity = 0.5;
                StopMainWindowTimer();
                subWindow.ShowDialog();
            }
            Device_connected_flag = 0;
        }
        private void Device_6_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(6, devices_type[5]);
            if (Device_connected_flag == 1)
            {
                this.Opacity = 0.5;
                StopMainWindowTimer();
                subWindow.ShowDialog();
            }
            Device_connected_flag = 0;
        }
        /// <summary>
        /// From Device_7 on, the handlers open the dialog without checking Device_connected_flag.
        /// </summary>
        private void Device_7_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(7, devices_type[6]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_8_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(8, devices_type[7]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_9_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(9, devices_type[8]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_10_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(10, devices_type[9]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_11_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(11, devices_type[10]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_12_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(12, devices_type[11]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_13_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(13, devices_type[12]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_14_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(14, devices_type[13]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_15_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(15, devices_type[14]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_16_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(16, devices_type[15]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_17_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(17, devices_type[16]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_18_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(18, devices_type[17]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_19_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(19, devices_type[18]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_20_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(20, devices_type[19]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_21_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(21, devices_type[20]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_22_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(22, devices_type[21]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_23_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(23, devices_type[22]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_24_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(24, devices_type[23]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_25_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(25, devices_type[24]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_26_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(26, devices_type[25]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_27_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(27, devices_type[26]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_28_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(28, devices_type[27]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_29_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(29, devices_type[28]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_30_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(30, devices_type[29]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_31_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(31, devices_type[30]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        private void Device_32_Click(object sender, RoutedEventArgs e)
        {
            DeviceData subWindow = new DeviceData(32, devices_type[31]);
            this.Opacity = 0.5;
            StopMainWindowTimer();
            subWindow.ShowDialog();
        }
        #endregion

        #region IXDALOR BUS Overview window buttons

        /// <summary>
        /// Type codes by bus position: 1 for RGx1, 2 for RGC2P, 3 for RGC3P, and 0 for an empty
        /// planned slot. After a scan its length is the recognised device count; after a reset or
        /// planning change it is at least 32.
        /// </summary>
        public List<int> device_order = new List<int>();
        private void IXDALOR_MBTCP_Click(object sender, RoutedEventArgs e)
        {

            // Passes the raw scan arrays and both per-position lists. Total_devices and
            // Device_types keep the values from the last scan.
            BusOverview subWindow = new BusOverview(Total_devices, Device_types, devices_type, device_order);
            //Open subwindow as dialog
            this.Opacity = 0.5;
            // Polling stops while the overview is open, and this handler does not restart it.
            StopMainWindowTimer();
            subWindow.ShowDialog();

        }
        #endregion

        #region IP Address toggle
        /// <summary>
        /// Switches the address input to IP mode: it hides the six MAC boxes with their dashes and
        /// frame and shows the IP control. Connect reads the toggle to pick the matching branch.
        /// </summary>
        private void Address_Toggle_Checked(object sender, RoutedEventArgs e)
        {
            Address_type.Text = "IP Address:";

            MAC_line_1.Visibility = Visibility.Hidden;
            MAC_line_2.Visibility = Visibility.Hidden;
            MAC_box.Visibility = Visibility.Hidden;
            MAC_border.Visibility = Visibility.Hidden;
            IP_border.Visibility = Visibility.Visible;
            MAC_address_1.Visibility = Visibility.Hidden;
            Dash_1.Visibility = Visibility.Hidden;
            MAC_address_2.Visibility = Visibility.Hidden;
            Dash_2.Visibility = Visibility.Hidden;
            MAC_address_3.Visibility = Visibility.Hidden;
            Dash_3.Visibility = Visibility.Hidden;
            MAC_address_4.Visibility = Visibility.Hidden;
            Dash_4.Visibility = Visibility.Hidden;
            MAC_address_5.Visibility = Visibility.Hidden;
            Dash_5.Visibility = Visibility.Hidden;
            MAC_address_6.Visibility = Visibility.Hidden;
            IP_address.Visibility = Visibility.Visible;


        }

        /// <summary>
        /// The reverse of the checked handler: it restores the MAC fields and frame and hides the
        /// IP control.
        /// </summary>
        private void Address_Toggle_Unchecked(object sender, RoutedEventArgs e)
        {
            Address_type.Text = "MAC Address:";

            MAC_line_1.Visibility = Visibility.Visible;
            MAC_line_2.Visibility = Visibility.Visible;
            MAC_box.Visibility = Visibility.Visible;
            MAC_border.Visibility = Visibility.Visible;
            IP_border.Visibility = Visibility.Hidden;         
            MAC_address_1.Visibility = Visibility.Visible;
            Dash_1.Visibility = Visibility.Visible;
            MAC_address_2.Visibility = Visibility.Visible;
            Dash_2.Visibility = Visibility.Visible;
            MAC_address_3.Visibility = Visibility.Visible;
            Dash_3.Visibility = Visibility.Visible;
            MAC_address_4.Visibility = Visibility.Visible;
            Dash_4.Visibility = Visibility.Visible;
            MAC_address_5.Visibility = Visibility.Visible;
            Dash_5.Visibility = Visibility.Visible;
            MAC_address_6.Visibility = Visibility.Visible;
            IP_address.Visibility = Visibility.Hidden;

        }
        #endregion
    }
}
