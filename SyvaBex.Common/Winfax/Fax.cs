/*
 * Wraps the Winfax imports. PrepareFax fills a job and a cover page from the fax service's
 * defaults. SendDocument connects to the local fax server, submits a file with a job and closes
 * the connection. Both return false on failure instead of throwing.
 */
using System;
using System.Runtime.InteropServices;

namespace SyvaBex.Common.Winfax
{
    public class Fax : FaxAPI
    {
        public bool SendDocument(string filePath, FAX_JOB_PARAM faxJob, out uint jobId)
        {
            jobId = 0;

            IntPtr hFaxSvr = IntPtr.Zero;
            // A null machine name targets the local server. A zero result means failure, and no
            // handle then needs closing.
            int retVal = FaxConnectFaxServer(null, out hFaxSvr);

            if (retVal == 0)  // check for error
            {
                return false;
            }

            try
            {
                // No cover page is sent. jobId comes from this call and stays 0 if connecting
                // failed.
                retVal = FaxSendDocument(hFaxSvr, filePath, ref faxJob, IntPtr.Zero, out jobId);

                if (retVal == 0)
                {
                    return false;
                }

                return true;
            }
            finally
            {
                FaxClose(hFaxSvr);
            }
        }

        public bool PrepareFax(out FAX_JOB_PARAM faxJob, out FAX_COVERPAGE_INFO faxCoverPage)
        {
            IntPtr jobPtr = IntPtr.Zero;
            IntPtr cpPtr = IntPtr.Zero;
            int retVal = 0;

            try
            {
                // The fax service allocates both buffers. They are copied into managed structs
                // before the finally block frees them, and failure returns empty structs.
                retVal = FaxCompleteJobParams(out jobPtr,
                    out cpPtr);

                if (retVal == 0)
                {
                    faxJob = new FAX_JOB_PARAM();
                    faxCoverPage = new FAX_COVERPAGE_INFO();
                    return false;
                }

                faxJob = (FAX_JOB_PARAM)Marshal.PtrToStructure(jobPtr, typeof(FAX_JOB_PARAM));
                faxCoverPage = (FAX_COVERPAGE_INFO)Marshal.PtrToStructure(cpPtr, typeof(FAX_COVERPAGE_INFO));

                return retVal > 0;
            }
            finally
            {
                if (jobPtr != IntPtr.Zero)
                    FaxFreeBuffer(jobPtr);  // free FAX_JOB_PARAM buffer

                if (cpPtr != IntPtr.Zero)
                    FaxFreeBuffer(cpPtr);  // free FAX_COVEPAGE_INFO buffer
            }
        }
    }
}
