using System;

namespace SyvaBex.Common.Winfax
{
    /// <summary>
    /// The field order must match the native FAX_JOB_PARAM exactly. Adding, removing or moving a
    /// member shifts every later offset. The string members use the default struct marshalling for
    /// strings, which is ANSI unless a CharSet is set.
    /// </summary>
    public struct FAX_JOB_PARAM
    {
        /// <summary>
        /// Size in bytes of this structure. 
        /// Fax client applications must set this member to sizeof (FAX_JOB_PARAM). 
        /// Fax service providers must ensure that the structure is of the correct size for which they were compiled.
        /// </summary>
        public UInt32 SizeOfStruct;

        /// <summary>
        /// Pointer to a null-terminated string that contains the recipient's fax number. 
        /// The number may contain any legal fax dialing characters, including numerical digits, 
        /// parentheses, dashes, plus signs, or any combination of these characters.
        /// </summary>
        public string RecipientNumber;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the recipient's name.
        /// </summary>
        public string RecipientName;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the recipient's Transmitting Subscriber Identification (TSID). 
        /// This string specifies the name transmitted with the fax and displayed on the recipient's fax device and printouts.
        /// If no TSID is specified, the recipient's name specified in lpwstrRecipientName is transmitted by default.
        /// </summary>
        public string Tsid;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the Transmitting Subscriber Identification (TSID) of the sender. 
        /// This string specifies the name transmitted with the fax and displayed on the sender's fax device and printouts. 
        /// If no TSID is specified, the sender name is transmitted by default.
        /// </summary>
        public string SenderName;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the sender's company name.
        /// </summary>
        public string SenderCompany;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the name of the sender's department.
        /// </summary>
        public string SenderDept;

        /// <summary>
        /// Pointer to a null-terminated string that specifies billing information for the fax transmission. 
        /// The format of this string is determined by the recipient's fax billing system. 
        /// This member may be set to NULL.
        /// </summary>
        public string BillingCode;

        /// <summary>
        /// A FAX_JOB_SEND_ATTACHMENT_SCHEDULE that specifies whether the fax content is 
        /// to be sent immediately or scheduled for later transmission.
        /// </summary>
        public UInt32 ScheduleAction;

        /// <summary>
        /// Time to transmit the fax. 
        /// This member is used only if dwScheduleAction is set to JSA_SPECIFIC_TIME. 
        /// The time must be adjusted to the sender's local time.
        /// </summary>
        public SYSTEMTIME ScheduleTime;

        /// <summary>
        /// A FAX_JOB_SEND_ATTACHMENT_SCHEDULE that specifies the report delivery options for fax activity and delivery reports.
        /// </summary>
        public UInt32 DeliveryReportType;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the email address to which fax activity and delivery reports should be sent. 
        /// This member may be set to NULL for the JSA_NOW setting of the dwScheduleAction member; 
        /// otherwise, an email address must be specified.
        /// </summary>
        public string DeliveryReportAddress;

        /// <summary>
        /// Pointer to a null-terminated string that specifies the subject of the fax document.
        /// </summary>
        public string DocumentName;

        /// <summary>
        /// Fax call handle returned from a previous successful call to FaxStartPrintJob to initiate the client print process for a fax job. 
        /// This call handle will then be returned to the fax service in the print job queue. 
        /// This member may be set to NULL for the JSA_NOW setting of the dwScheduleAction member.
        /// </summary>
        public IntPtr CallHandle;

        /// <summary>
        /// The native layout expects five inline 32-bit values. Assign an array of exactly 5
        /// elements before marshalling. A different length does not match SizeConst, and the
        /// marshaller rejects it.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt32[] Reserved;
    }
}
