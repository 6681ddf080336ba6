/*
 * Managed mirrors of the fax job and cover page structures exchanged with Winfax.dll. Fields
 * marshal in declared order: string fields as string pointers, and uint fields copied as raw
 * 32-bit values rather than read as text. Field order and types must therefore match the native
 * layout exactly.
 */
using System;

namespace SyvaBex.Common.Winfax
{
    public struct FAX_COVERPAGE_INFO
    {
        public uint SizeOfStruct;
        public uint RecipientCompany;
        public uint RecipientCompanyBuffSize;

        public String CoverPageName;

        public uint RecipientFaxNumber;
        public uint RecipientFaxNumberBuffSize;

        public uint RecipientPhone;
        public uint RecipientPhoneBuffSize;

        public uint RecipientEmail;
        public uint RecipientEmailBuffSize;

        public uint SenderName; // zero-terminated string
        public uint SenderCompany; // zero-terminated string
        public uint SenderFaxNumber; // zero-terminated string
        public uint SenderPhone; // zero-terminated string
        public uint SenderEmail; // zero-terminated string
        public uint Subject; // zero-terminated string
        public uint Note; // zero-terminated string

        public SYSTEMTIME StartTime;
        public SYSTEMTIME EndTime;
        public uint JobStatus;
        public String RecipientName;
        public String SenderTSID;

        public uint SenderFaxNumberBuffSize;
    };

    /// <summary>
    /// Passed by reference to FaxSendDocument and filled by Marshal.PtrToStructure in PrepareFax,
    /// so both directions depend on this exact field layout.
    /// </summary>
    public struct FAX_JOB_PARAM
    {
        public uint SizeOfStruct;
        public uint RecipientNumber;
        public string RecipientName;
        public string SenderName;
        public string SenderCompany;
        public string SenderDept;
        public string BillingCode;
        public int ScheduleAction;
        public SYSTEMTIME ScheduleTime;
        public int DeliveryReportType;
        public uint DeliveryReportAddress;
        public uint DocumentName;
        public int Priority;
        public uint RetryTimes;
        public uint RetryDelay;
        public uint Reserved1;
        public uint Reserved2;

    };
}
