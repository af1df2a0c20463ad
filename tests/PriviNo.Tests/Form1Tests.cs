/*
 * Exercises the main window end to end. Each test gets a fresh Form1, a TCP listener playing the
 * event server and a UDP socket playing the NVR, and xUnit disposes them after the test. Private
 * controls and the subscription are reached by reflection through Field, and Click presses buttons
 * with PerformClick. Connect accepts on a pool thread while Enter fills the boxes and clicks
 * Connect on the test thread. The test then writes event lines to the returned writer and reads
 * what the form forwards to the NVR with Receive or ReceiveEvent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using OPCBRIDGELib;
using PriviNo.Properties;
using Xunit;

// The tests share the Zalmelin server's port, the settings and the log file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriviNo.Tests
{
    /// <summary>
    /// Drives Form1 as a user does. The Zalmelin server is a TcpListener on the port of
    /// newtest.ini, the Cathexis NVR a UdpClient, both on 127.0.0.1.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        private readonly Form1 d_form = new Form1();
        /// <summary>
        /// Subscription.LoadConfiguration takes the server port from the ini file, so this number
        /// must change together with that file.
        /// </summary>
        private readonly TcpListener d_zalmelin = new TcpListener(IPAddress.Loopback, 4100);
        // A port below the ephemeral range. Mono sets SO_REUSEADDR on every socket, so the port
        // picked for a sender could else be the NVR's, and the sender would take its own datagram.
        private readonly UdpClient d_nvr = new UdpClient(new IPEndPoint(IPAddress.Loopback, 4200));
        private readonly string d_nvr_port;

        public Form1Tests()
        {
            // Without a timeout a missing datagram would block Receive forever; with it, Receive
            // throws a SocketException after five seconds and the test fails.
            d_nvr.Client.ReceiveTimeout = 5000;
            // Read back from the bound socket as text because the form's port box takes a string.
            d_nvr_port = ((IPEndPoint)d_nvr.Client.LocalEndPoint).Port.ToString();
            // Started here so the listener is already queued for connections before any test
            // clicks Connect.
            d_zalmelin.Start();
        }

        public void Dispose()
        {
            // Disconnecting before disposal closes the subscription and stops the heartbeat, so no
            // traffic spills into the next test on the same ports.
            if (Field<Button>("disconnectButton").Enabled)
            {
                Click("disconnectButton");
            }
            d_form.Dispose();
            d_zalmelin.Stop();
            d_nvr.Close();
        }

        private T Field<T>(string name)
        {
            // Reads private instance fields by name. A renamed control makes GetField return null,
            // and this line then throws NullReferenceException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d_form);
        }

        private void Click(string button)
        {
            // PerformClick raises Click only when the button can be selected, which needs the form
            // shown and the button enabled.
            Field<Button>(button).PerformClick();
        }

        private void Enter(string port)
        {
            // Shown first so that connectButton can take the click.
            d_form.Show();
            Field<TextBox>("ipTextBox").Text = "127.0.0.1";
            Field<TextBox>("portTextBox").Text = port;
            Field<TextBox>("zalmelinTextBox").Text = "127.0.0.1";
            Click("connectButton");
        }

        /// <summary>
        /// Connects to the NVR listener; the server offers the groups Doors and Alarms.
        /// </summary>
        private StreamWriter Connect()
        {
            // AcceptTcpClient blocks, so it runs on a pool thread. The form's read of the groups
            // line during the click waits until this task has written it.
            Task<StreamWriter> server = Task.Run(() =>
            {
                StreamWriter writer = new StreamWriter(d_zalmelin.AcceptTcpClient().GetStream());
                // Without AutoFlush, event lines would sit in the writer's buffer and ReceiveEvent
                // would time out.
                writer.AutoFlush = true;
                writer.WriteLine("Groups=Doors|Alarms");
                return writer;
            });
            Enter(d_nvr_port);
            // Fails after five seconds if nothing connected, rather than hanging on Result.
            Assert.True(server.Wait(5000));
            return server.Result;
        }

        private string Receive()
        {
            IPEndPoint from = null;
            // Each datagram is one whole message. ASCII decoding turns any byte above 127 into
            // '?'.
            return Encoding.ASCII.GetString(d_nvr.Receive(ref from));
        }

        /// <summary>
        /// Skips the heartbeats, for five seconds at the most.
        /// </summary>
        private string[] ReceiveEvent()
        {
            // The deadline is checked before each read, and each read can block for up to five
            // seconds. A stream of nothing but heartbeats therefore fails after about ten seconds
            // at most.
            DateTime end = DateTime.Now.AddSeconds(5);
            string text;
            do
            {
                Assert.True(DateTime.Now < end, "No event reached the NVR");
                text = Receive();
            }
            while (text == "Heartbeat");
            // An event arrives as one datagram whose lines are joined by Environment.NewLine. In
            // the sorted order the later tests expect, index 3 is Arrival Time and index 4 is
            // Cookie.
            return text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
        }

        [Fact]
        public void StartShowsTheWindowFilledFromTheSettings()
        {
            // Set before Show, because the asserts expect the boxes to take these values when the
            // window opens.
            Settings.Default.d_cathexis_ip = "127.0.0.2";
            Settings.Default.d_cathexis_port = "5000";
            Settings.Default.d_zalmelin_ip = "127.0.0.3";
            d_form.Show();

            Assert.Equal("PriviNo Control", d_form.Text);
            Assert.NotNull(d_form.Icon);
            Assert.Equal("127.0.0.2", Field<TextBox>("ipTextBox").Text);
            Assert.Equal("5000", Field<TextBox>("portTextBox").Text);
            Assert.Equal("127.0.0.3", Field<TextBox>("zalmelinTextBox").Text);
        }

        [Fact]
        public void ConnectSavesLocksAndSubscribesToEveryGroup()
        {
            Connect();
            // Reload rereads the stored settings, so the asserts see what Connect saved and not
            // just the values held in memory.
            Settings.Default.Reload();

            Assert.Equal(d_nvr_port, Settings.Default.d_cathexis_port);
            Assert.Equal("127.0.0.1", Settings.Default.d_zalmelin_ip);
            Assert.False(Field<TextBox>("portTextBox").Enabled);
            Assert.False(Field<Button>("connectButton").Enabled);
            Assert.True(Field<Button>("disconnectButton").Enabled);
            Subscription subscription = Field<Subscription>("oSubscription");
            // Both groups from the server's first line are subscribed, in the order the server
            // named them.
            Assert.Equal(new[] { "Doors", "Alarms" }, subscription.Groups.Select(g => g.Description));
            // With the range 1 to 9, an event whose Priority is missing (parsed as 0) or above 9
            // is dropped by ToNotification.
            Assert.Equal(1, subscription.MinimumPriority);
            Assert.Equal(9, subscription.MaximumPriority);
        }

        [Fact]
        public void ConnectWithPortZeroSavesNothingAndLogsTheWarning()
        {
            Settings.Default.d_cathexis_ip = "127.0.0.2";
            Settings.Default.d_cathexis_port = "5000";
            // Port 0 makes the save fail, so the earlier settings must remain and the boxes stay
            // unlocked.
            Enter("0");

            Assert.Equal("127.0.0.2", Settings.Default.d_cathexis_ip);
            Assert.Equal("5000", Settings.Default.d_cathexis_port);
            Assert.True(Field<TextBox>("ipTextBox").Enabled);
            Assert.False(Field<Button>("disconnectButton").Enabled);
            Assert.EndsWith("Warning : Failed to save ip address and port for cathexis nvr and zalmelin server",
                File.ReadAllLines(LoggerTests.LogPath).Last());
        }

        [Fact]
        public void EventReachesTheNvrAsNameValueLines()
        {
            // Acknowledged is left out of the line, so it arrives as 0, because Number falls back
            // to zero for a missing field.
            Connect().WriteLine("Cookie=7|Group=Doors|Priority=3|Time=2026-12-13 10:00:00.123|Message=Door forced"
                + "|Description=Front door|Source=Reader 1|Details=Badge 42|Alarm=1|Active=1|Processed=1");
            string[] lines = ReceiveEvent();

            // Arrival Time comes from the clock at arrival. Only its format is checked here, and
            // it is then replaced so the rest can be compared exactly.
            Assert.Matches(@"^Arrival Time=\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$", lines[3]);
            lines[3] = "Arrival Time";
            // The expected lines are sorted by name, and Group appears as Event Group.
            Assert.Equal(new[] { "Acknowledged=0", "Active=1", "Alarm=1", "Arrival Time", "Cookie=7",
                "Description=Front door", "Details=Badge 42", "Event Group=Doors", "Message=Door forced",
                "Processed=1", "Source=Reader 1", "Time=2026-12-13 10:00:00.123" }, lines);
        }

        [Fact]
        public void RepeatsAmongTheLast1000CookiesAreDroppedAndCookieZeroIsAlwaysSent()
        {
            StreamWriter zalmelin = Connect();
            // Cookies 1 to 1001 are all new, so each one must arrive. Afterwards the last 1000
            // seen are 2 to 1001.
            for (int cookie = 1; cookie <= 1001; cookie++)
            {
                zalmelin.WriteLine("Cookie=" + cookie + "|Group=Alarms|Priority=1");
                Assert.Equal("Cookie=" + cookie, ReceiveEvent()[4]);
            }
            // Traced: 1001 is still held and dropped, both zeros pass, 1 has fallen out and
            // passes, 500 is still held and dropped, and 1002 is new.
            foreach (int cookie in new[] { 1001, 0, 0, 1, 500, 1002 })
            {
                zalmelin.WriteLine("Cookie=" + cookie + "|Group=Alarms|Priority=1");
            }

            // Exactly four datagrams are read. A dropped cookie that arrived anyway would shift
            // these reads and fail the compare.
            Assert.Equal(new[] { "Cookie=0", "Cookie=0", "Cookie=1", "Cookie=1002" },
                Enumerable.Range(0, 4).Select(i => ReceiveEvent()[4]));
        }

        [Fact]
        public void HeartbeatArrivesOnceASecondAndAReconnectDoesNotDoubleIt()
        {
            Connect();
            Click("disconnectButton");
            // At one heartbeat a second, 3.5 seconds gives about three, so the range is 2 to 4. A
            // doubled timer would give about six or seven.
            Connect();
            Thread.Sleep(3500);

            int heartbeats = 0;
            while (d_nvr.Available > 0)
            {
                // Only heartbeats can come, since no event line was written.
                Assert.Equal("Heartbeat", Receive());
                heartbeats++;
            }
            Assert.InRange(heartbeats, 2, 4);
        }

        [Fact]
        public void DisconnectUnlocksStopsTheHeartbeatAndClosesTheSubscription()
        {
            // The raw stream is kept so the test can watch the form's side of the connection
            // close.
            Stream zalmelin = Connect().BaseStream;
            Click("disconnectButton");

            Assert.True(Field<TextBox>("ipTextBox").Enabled);
            Assert.True(Field<Button>("connectButton").Enabled);
            Assert.False(Field<Button>("disconnectButton").Enabled);
            zalmelin.ReadTimeout = 5000;
            // ReadByte returns -1 at end of stream, which shows the socket was closed. The timeout
            // turns a connection left open into an IOException.
            Assert.Equal(-1, zalmelin.ReadByte());
            // The first wait lets any heartbeat already in flight arrive and be drained. The
            // second wait, longer than one beat, must then bring nothing.
            Thread.Sleep(1200);
            while (d_nvr.Available > 0)
            {
                Receive();
            }
            Thread.Sleep(1500);
            Assert.Equal(0, d_nvr.Available);
        }
    }
}
