/*
 * Platform invoke declarations for Winfax.dll. Each call returns nonzero on success, and buffers
 * returned by FaxCompleteJobParams must be released with FaxFreeBuffer. No CharSet is given, so
 * strings marshal as ANSI.
 */
using System;
using System.Runtime.InteropServices;

namespace SyvaBex.Common.Winfax
{
    public class FaxAPI
    {
        [DllImport("Winfax.dll")]
        public static extern int FaxConnectFaxServer(
         string machineName, out IntPtr faxServerHandle);

        [DllImport("Winfax.dll")]
        public static extern int FaxClose(IntPtr faxServerHandle);

        [DllImport("Winfax.dll")]
        public static extern int FaxSendDocument(IntPtr faxServerHandle,
         string filePath, ref FAX_JOB_PARAM job, IntPtr faxCoverPage, out uint jobId);

        [DllImport("Winfax.dll")]
        public static extern int FaxCompleteJobParams(out IntPtr job, out IntPtr cp);

        [DllImport("Winfax.dll")]
        public static extern int FaxFreeBuffer(IntPtr buffer);
    }
}
