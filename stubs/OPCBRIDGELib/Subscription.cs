// Stand-in for the OPC bridge library's Subscription (a COM server of the access-control system's
// maker, which is not to be had here). It speaks a plain text protocol over TCP to a stand-in
// Zalmelin server, as README.md describes: a first line "Groups=Doors|Alarms", then one event a
// line of "Name=value" fields joined by '|'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace OPCBRIDGELib
{
    public class Subscription
    {
        private int d_port;
        private TcpClient d_client;
        private StreamReader d_reader;

        public Subscription()
        {
            Groups = new EventGroups();
        }

        public event IEventSink_OnEventEventHandler OnEvent;

        public string Server { get; set; }
        public EventGroups Groups { get; private set; }
        public int MaximumPriority { get; set; }
        public int MinimumPriority { get; set; }
        public int CheckEnabled { get; set; }
        public int CheckInterval { get; set; }
        public int ConnectAttempts { get; set; }
        public int ConnectInterval { get; set; }
        public int NotifyOnFailure { get; set; }

        /// <summary>
        /// Takes the Zalmelin server's TCP port from the "Port=" line of [section] in the ini file.
        /// A relative name is taken from the program's folder.
        /// </summary>
        public void LoadConfiguration(string file, string section)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            bool in_section = false;
            string port = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                if (text.StartsWith("["))
                {
                    in_section = text == "[" + section + "]";
                }
                else if (in_section && text.StartsWith("Port="))
                {
                    port = text.Substring("Port=".Length);
                }
            }
            if (port == null)
            {
                throw new InvalidDataException("No Port in [" + section + "] of " + path);
            }
            d_port = Int32.Parse(port);
        }

        /// <summary>
        /// Connects to the server and returns the groups named on its first line. The connection
        /// is kept for Activate.
        /// </summary>
        public EventGroups GetAvailableGroups()
        {
            d_client = new TcpClient(Server, d_port);
            d_reader = new StreamReader(d_client.GetStream());
            string line = d_reader.ReadLine();
            if (line == null || !line.StartsWith("Groups="))
            {
                throw new InvalidDataException("The server named no groups");
            }
            EventGroups groups = new EventGroups();
            foreach (string name in line.Substring("Groups=".Length).Split('|'))
            {
                groups.Add(new EventGroup(name));
            }
            return groups;
        }

        /// <summary>
        /// Reads the event lines on a background thread until the stream ends or Deactivate.
        /// </summary>
        public void Activate()
        {
            StreamReader reader = d_reader;
            Thread thread = new Thread(() => ReadEvents(reader));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Refresh()
        {
            // The stand-in server keeps no events to send again.
            return;
        }

        public void Deactivate()
        {
            if (d_client != null)
            {
                d_client.Close();
                d_client = null;
            }
        }

        private void ReadEvents(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    EventNotification notification = ToNotification(line);
                    if (notification != null && OnEvent != null)
                    {
                        OnEvent(notification);
                    }
                }
            }
            catch (IOException)
            {
                // Deactivate closed the connection.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Returns null for an event of a group that is not subscribed or of a priority out of
        /// range.
        /// </summary>
        private EventNotification ToNotification(string line)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string field in line.Split('|'))
            {
                int equals = field.IndexOf('=');
                if (equals > 0)
                {
                    fields[field.Substring(0, equals)] = field.Substring(equals + 1);
                }
            }
            EventGroup group = Groups.Find(g => g.Description == Text(fields, "Group"));
            int priority = Number(fields, "Priority");
            if (group == null || priority < MinimumPriority || priority > MaximumPriority)
            {
                return null;
            }
            DateTime time;
            DateTime.TryParseExact(Text(fields, "Time"), "yyyy-MM-dd HH:mm:ss.fff",
                CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
            EventNotification notification = new EventNotification();
            notification.ArrivalTime = DateTime.Now;
            notification.Group = group;
            notification.Time = time;
            notification.Cookie = Number(fields, "Cookie");
            notification.Message = Text(fields, "Message");
            notification.Description = Text(fields, "Description");
            notification.Source = Text(fields, "Source");
            notification.Details = Text(fields, "Details");
            notification.Alarm = Number(fields, "Alarm");
            notification.Active = Number(fields, "Active");
            notification.Acknowledged = Number(fields, "Acknowledged");
            notification.Processed = Number(fields, "Processed");
            return notification;
        }

        private static string Text(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : "";
        }

        private static int Number(Dictionary<string, string> fields, string name)
        {
            int value;
            Int32.TryParse(Text(fields, name), out value);
            return value;
        }
    }
}
