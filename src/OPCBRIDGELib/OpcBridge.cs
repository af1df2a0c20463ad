/*
 * Declares COM interop types for an event sink: a callback delegate receiving an
 * EventNotification, and a read-only notification interface whose getters map to server members by
 * dispatch ID, with missing-XML-doc warning 1591 silenced.
 */
#pragma warning disable 1591

namespace OPCBRIDGELib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The scope GUID and type name make this delegate equivalent to identically identified
    /// delegates embedded in other assemblies.
    /// </summary>
    [TypeIdentifier("f38628bd-c890-40fb-9098-110a235f9252", "OPCBRIDGELib.IEventSink_OnEventEventHandler")]
    public delegate void IEventSink_OnEventEventHandler([In, MarshalAs(UnmanagedType.Interface)] EventNotification pNotification);

    /// <summary>
    /// This GUID must equal the server's interface ID, or casting a COM object to this interface
    /// fails.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("8FD8D2AC-0B1A-4E49-B81A-F3619FBBA913")]
    public interface IEventNotification
    {
        // Properties
        int Cookie { [DispId(1)] get; }

        string Message { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        DateTime Time { [DispId(4)] get; }

        DateTime ArrivalTime { [DispId(5)] get; }

        EventGroup Group { [DispId(6)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        string Description { [DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Source { [DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        string Details { [DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        int Alarm { [DispId(10)] get; }

        int Active { [DispId(11)] get; }

        int Acknowledged { [DispId(12)] get; }

        int Processed { [DispId(13)] get; }

    }
}
