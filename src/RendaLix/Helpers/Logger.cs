/*
 * Writes each message as a Warning entry with event ID 21001, through one static EventLog on the
 * local machine that all callers share.
 */
using System;
using System.Diagnostics;

namespace RendaLix.Helpers
{
    public class Logger
    {
        static EventLog log = new EventLog("M&E System", Environment.MachineName, "IP Image Grid");

        public static void Log(string message)
        {
            log.WriteEntry(message, EventLogEntryType.Warning, 21001);
        }
    }
}
