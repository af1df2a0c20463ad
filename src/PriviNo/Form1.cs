/*
 * Forwards notifications from the OPCBRIDGELib Subscription to a UDP endpoint as key=value text,
 * and sends a "Heartbeat" datagram to the same endpoint every second while connected. Form1_Load
 * creates the subscription and fills the three text boxes from saved settings. connectButton_Click
 * validates the boxes into the d_ fields, saves them, starts the timer and calls zalmelinSetup,
 * which activates the subscription. oSubscription_OnEvent and d_heartbeat_timer_Elapsed read those
 * fields on every send, and disconnectButton_Click stops the timer and deactivates the
 * subscription. Send failures go to Logger instead of being shown to the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using PriviNo.Properties;

using EventState = OPCBRIDGELib.denEventState;
using EventCategory = OPCBRIDGELib.denEventCategory;
using EventSeverity = OPCBRIDGELib.denEventSeverity;

using OpcBridge = OPCBRIDGELib.Application;
using OPCBRIDGELib;

namespace PriviNo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each of these is set by connectButton_Click as soon as its own box passes validation,
        /// and both senders read them again for every datagram.
        /// </summary>
        private string d_cathexis_nvr = "";
        private string d_cathexis_port = "";
        private string d_zalmelin_ip = "";
        private Subscription oSubscription;
        /// <summary>
        /// Created on the first successful connect and reused by later connects; stopped, not
        /// discarded, on disconnect.
        /// </summary>
        private System.Timers.Timer d_heartbeat_timer; 

        /// <summary>
        /// Cookies of recently forwarded notifications, oldest first, kept to at most 1000 entries
        /// so that repeats can be dropped.
        /// </summary>
        private List<Int64> d_cookie_list;

        public Form1()
        {
            
            InitializeComponent();
        }

        /// <summary>
        /// Creates the subscription and the cookie history, and shows the addresses saved by the
        /// last successful connect.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            d_cookie_list = new List<Int64>();
            // The subscription has no server yet; zalmelinSetup assigns one only after a connect
            // passes validation.
            oSubscription = new Subscription();
            oSubscription.OnEvent += new IEventSink_OnEventEventHandler(oSubscription_OnEvent);

            // On first run these are the empty default values, so the boxes start blank.
            this.ipTextBox.Text = Settings.Default.d_cathexis_ip;
            this.portTextBox.Text = Settings.Default.d_cathexis_port;
            this.zalmelinTextBox.Text = Settings.Default.d_zalmelin_ip;
        }

        /// <summary>
        /// Points the subscription at d_zalmelin_ip, subscribes it to every group the server
        /// offers, sets its options and activates it; connectButton_Click calls this only after all
        /// three fields are valid.
        /// </summary>
        private void zalmelinSetup()
        {
            Logger.Log("Wrapper startup....");
            oSubscription.Server = d_zalmelin_ip;
            // The assignments below come after this load, so they replace any values the file
            // gives for the same properties.
            oSubscription.LoadConfiguration("newtest.ini", "Subscription");

            EventGroups avail_group = oSubscription.GetAvailableGroups();
            EventGroups sub_group = oSubscription.Groups;

            // Every available group is added, so no group is filtered out at this stage.
            foreach (EventGroup group in avail_group)
            {
                sub_group.Add(group);
            }

            
            oSubscription.MaximumPriority = 9;
            oSubscription.MinimumPriority = 1;
            oSubscription.CheckEnabled = 1;
            oSubscription.CheckInterval = 10;
            oSubscription.ConnectAttempts = 1;
            oSubscription.ConnectInterval = 1;
            oSubscription.NotifyOnFailure = 0;

            oSubscription.Activate();
            oSubscription.Refresh();
        }

        private void oSubscription_OnEvent(IEventNotification pNotification)
        {
            string data = "";
            // A cookie of 0 skips the duplicate check and is never recorded, so such notifications
            // are always forwarded.
            if (pNotification.Cookie != 0)
            {
                foreach (long cookie in d_cookie_list)
                {
                    if (cookie == pNotification.Cookie) return;
                }
                // Example: with 1000 cookies stored, the oldest at index 0 is removed before the
                // new one is added, so the list stays at 1000 and a cookie older than that window
                // would be forwarded again.
                if (d_cookie_list.Count >= 1000)
                {
                    d_cookie_list.RemoveAt(0);
                }
                d_cookie_list.Add(pNotification.Cookie);
            }


            // One "Name=value" line per property, joined by newlines with no trailing newline;
            // both times keep millisecond precision.
            data = "Acknowledged=";
            data += pNotification.Acknowledged.ToString();
            data += System.Environment.NewLine + "Active=";
           
            data += pNotification.Active.ToString();
            data += System.Environment.NewLine + "Alarm=";
            data += pNotification.Alarm.ToString();
            data += System.Environment.NewLine + "Arrival Time=";
            data += pNotification.ArrivalTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
            data += System.Environment.NewLine + "Cookie=";
            data += pNotification.Cookie.ToString();
            data += System.Environment.NewLine + "Description=";
            data += pNotification.Description;
            data += System.Environment.NewLine + "Details=";
            data += pNotification.Details;
            data += System.Environment.NewLine + "Event Group=";
            data += pNotification.Group.Description;
            data += System.Environment.NewLine + "Message=";
            data += pNotification.Message;
            data += System.Environment.NewLine + "Processed=";
            data += pNotification.Processed.ToString();
            data += System.Environment.NewLine + "Source=";
            data += pNotification.Source;
            data += System.Environment.NewLine + "Time=";
            data += pNotification.Time.ToString("yyyy-MM-dd HH:mm:ss.fff");

            // A new client for each notification, closed in finally whether or not the send
            // succeeds.
            UdpClient udpclient = new UdpClient();
            try
            {
                // Connect on a UDP client only fixes the destination for Send; a port string that
                // will not convert, such as an empty one, throws here and ends up as a warning in
                // the log.
                udpclient.Connect(d_cathexis_nvr, Convert.ToInt32(d_cathexis_port));
                // Encoding.ASCII turns any non-ASCII character into '?'.
                Byte[] sendBytes = Encoding.ASCII.GetBytes(data);
                udpclient.Send(sendBytes, sendBytes.Length);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Warning, ex.ToString());
            }
            finally
            {
                udpclient.Close();
            }
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            string ip = this.ipTextBox.Text;
            string port = this.portTextBox.Text;
            string zalmelin_ip = this.zalmelinTextBox.Text;
            // A flag is set only when its field passes; the settings are saved and the connection
            // started only when all three are true.
            int int_port = -1; bool ip_success = false; bool port_success = false; bool zalmelin_success = false;
            IPAddress ip_addr; IPAddress zalmelin_ip_addr;

            if (IPAddress.TryParse(ip, out ip_addr))
            {
                // Only IPv4 is accepted; an IPv6 or any other address family shows the same error
                // as a bad IPv4 value.
                switch (ip_addr.AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        MessageBox.Show("Invalid IPv4 address entered", "IP address error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    case System.Net.Sockets.AddressFamily.InterNetwork:
                        ip_success = true;
                        // Stored at once, so this field changes even if the port or the other
                        // address fails below.
                        d_cathexis_nvr = ip_addr.ToString();
                        break;
                    default:
                        MessageBox.Show("Invalid IPv4 address entered", "IP address error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }
            else
            {
                MessageBox.Show("Invalid IP address entered", "IP address error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (Int32.TryParse(port, out int_port))
            {
                // A port of 0 or below parses, sets no flag and shows no message box; only the
                // warning at the end is logged.
                if (int_port > 0)
                {
                    port_success = true;
                    // The text is stored as typed, not int_port; for example "080" is kept as
                    // "080" and converted to 80 at each send.
                    d_cathexis_port = port;
                }
            }
            else
            {
                MessageBox.Show("Invalid port entered by the user", "Port error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if(IPAddress.TryParse(zalmelin_ip, out zalmelin_ip_addr))
            {
                switch (zalmelin_ip_addr.AddressFamily)
                {
                    case System.Net.Sockets.AddressFamily.InterNetworkV6:
                        MessageBox.Show("Invalid IPv4 address entered", "IP address error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;

                    case System.Net.Sockets.AddressFamily.InterNetwork:
                        zalmelin_success = true;
                        d_zalmelin_ip = zalmelin_ip_addr.ToString();
                        break;
                    default:
                        MessageBox.Show("Invalid IPv4 address entered", "IP address error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }
            else
            {
                MessageBox.Show("Invalid IP address entered", "IP address error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (port_success)
            {
                if (ip_success)
                {
                    if (zalmelin_success)
                    {
                        Settings.Default.d_cathexis_ip = d_cathexis_nvr;
                        Settings.Default.d_cathexis_port = d_cathexis_port;
                        Settings.Default.d_zalmelin_ip = d_zalmelin_ip;
                        Logger.Log(LogLevel.Info, Settings.Default.d_cathexis_ip);
                        Logger.Log(LogLevel.Info, Settings.Default.d_cathexis_port);
                        Logger.Log(LogLevel.Info, Settings.Default.d_zalmelin_ip);
                        Settings.Default.Save();

                        // Interval is 1000 ms; a later connect restarts the same timer instead of
                        // adding a second Elapsed handler.
                        if (d_heartbeat_timer == null)
                        {
                            d_heartbeat_timer = new System.Timers.Timer(1000);
                            d_heartbeat_timer.Elapsed += new ElapsedEventHandler(d_heartbeat_timer_Elapsed);
                            d_heartbeat_timer.Start();
                        }
                        else
                        {
                            d_heartbeat_timer.Start();
                        }
                        // Inputs stay locked until disconnect, so the d_ fields cannot change
                        // while the timer and subscription use them.
                        this.connectButton.Enabled = false;
                        this.ipTextBox.Enabled = false;
                        this.portTextBox.Enabled = false;
                        this.zalmelinTextBox.Enabled = false;
                        this.disconnectButton.Enabled = true;
                        zalmelinSetup();
                        
                        return;
                    }
                }
                
            }

            // Reached whenever any of the three fields fails validation.
            Logger.Log(LogLevel.Warning, "Failed to save ip address and port for cathexis nvr and zalmelin server");
            return;
        }

        /// <summary>
        /// The disconnect button is enabled only by a successful connect, so d_heartbeat_timer is
        /// never null here.
        /// </summary>
        private void disconnectButton_Click(object sender, EventArgs e)
        {
            this.disconnectButton.Enabled = false;
            this.connectButton.Enabled = true;
            this.ipTextBox.Enabled = true;
            this.portTextBox.Enabled = true;
            this.zalmelinTextBox.Enabled = true;
            this.d_heartbeat_timer.Stop();

            oSubscription.Deactivate();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread; this handler touches no
        /// controls, only the d_ fields.
        /// </summary>
        private void d_heartbeat_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            string heartbeat_msg = "Heartbeat";
            UdpClient udpclient = new UdpClient();
            try
            {
                udpclient.Connect(d_cathexis_nvr, Convert.ToInt32(d_cathexis_port));
                Byte[] sendBytes = Encoding.ASCII.GetBytes(heartbeat_msg);
                udpclient.Send(sendBytes, sendBytes.Length);
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.Warning, ex.ToString());
            }
            finally
            {
                udpclient.Close();
            }
        }

        private void logButton_Click(object sender, EventArgs e)
        {
            // The same path Logger writes to; Process.Start opens it with whatever program the
            // system associates with .txt.
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)
                + "\\CathexisPriviNoLog.txt";

            System.Diagnostics.Process.Start(path);
        }
    }
}
