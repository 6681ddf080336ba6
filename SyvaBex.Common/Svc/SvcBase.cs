/*
 * Windows service base that sends all logging through one overridable method, which writes to the
 * event log under the service name.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace SyvaBex.Common.Svc
{
    public class SvcBase : ServiceBase
    {
	     protected virtual void LogMessage(string message, EventLogEntryType type)
        {
            EventLog.WriteEntry(this.ServiceName, message, type);
        }
        
        protected void LogException(string message, Exception ex)
        {
            // The optional message and each exception's message down the InnerException chain each
            // end with CRLF. For example, "Start failed" with outer "A" and inner "B" gives "Start
            // failed\r\nA\r\nB\r\n".
            string msg = "";
            if (message != null && message != "")
            {
                msg += message + "\r\n";
            }
            while (ex != null)
            {
                msg += ex.Message + "\r\n";
                ex = ex.InnerException;
            }
            this.LogMessage(msg, EventLogEntryType.Error);
        }

        protected void LogInformation(string info)
        {
            this.LogMessage(info, EventLogEntryType.Information);
        }

        protected void LogWarning(string warning)
        {
            this.LogMessage(warning, EventLogEntryType.Warning);
        }
    }
}
