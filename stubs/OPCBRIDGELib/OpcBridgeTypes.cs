// Stand-in for the OPC bridge library (a COM server of the access-control system's maker, which
// is not to be had here): the plain types that PriviNo names. See Subscription.cs and README.md.
using System;
using System.Collections.Generic;

namespace OPCBRIDGELib
{
    /// <summary>
    /// Named by Form1's using alias only; nothing calls it.
    /// </summary>
    public class Application
    {
    }

    public enum denEventState
    {
    }

    public enum denEventCategory
    {
    }

    public enum denEventSeverity
    {
    }

    public class EventGroup
    {
        public EventGroup(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    public class EventGroups : List<EventGroup>
    {
    }

    /// <summary>
    /// One event of the Zalmelin server, as Subscription raises it through OnEvent.
    /// </summary>
    public class EventNotification : IEventNotification
    {
        public int Cookie { get; set; }
        public string Message { get; set; }
        public DateTime Time { get; set; }
        public DateTime ArrivalTime { get; set; }
        public EventGroup Group { get; set; }
        public string Description { get; set; }
        public string Source { get; set; }
        public string Details { get; set; }
        public int Alarm { get; set; }
        public int Active { get; set; }
        public int Acknowledged { get; set; }
        public int Processed { get; set; }
    }
}
