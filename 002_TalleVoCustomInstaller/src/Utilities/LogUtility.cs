using System;
using System.Diagnostics;

namespace TalleVo.CustomInstaller.Utilities
{
    /// <summary>
    /// Writes the installer's messages to the Application event log under one event source; the
    /// first argument of each call names the part of the installer the message comes from.
    /// </summary>
    public static class LogUtility
    {
        private const string EventSource = "TalleVo.CustomInstaller";

        public static void WriteErrorEventLog(string origin, string message)
        {
            WriteEventLog(origin, message, EventLogEntryType.Error);
        }

        public static void WriteInformationEventLog(string origin, string message)
        {
            WriteEventLog(origin, message, EventLogEntryType.Information);
        }

        private static void WriteEventLog(string origin, string message, EventLogEntryType entryType)
        {
            // WriteEntry registers the source in the Application log on its first use.
            EventLog.WriteEntry(EventSource, string.Format("{0}: {1}", origin, message), entryType);
        }
    }
}
