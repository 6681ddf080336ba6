/*
 * Describes a fax cover page: its template, recipient fields prefixed Rec, sender fields prefixed
 * Sdr, note, subject, send time and page count. The declared field order forms its unmanaged
 * layout.
 */
namespace SyvaBex.Common.Winfax
{
    public struct FAX_COVERPAGE_INFO
    {
        uint SizeOfStruct;
        string CoverPageName;
        int UseServerCoverPage;
        string RecName;
        string RecFaxNumber;
        string RecCompany;
        string RecStreetAddress;
        string RecCity;
        string RecState;
        string RecZip;
        string RecCountry;
        string RecTitle;
        string RecDepartment;
        string RecOfficeLocation;
        string RecHomePhone;
        string RecOfficePhone;
        string SdrName;
        string SdrFaxNumber;
        string SdrCompany;
        string SdrAddress;
        string SdrTitle;
        string SdrDepartment;
        string SdrOfficeLocation;
        string SdrHomePhone;
        string SdrOfficePhone;
        string Note;
        string Subject;
        /// <summary>
        /// Uses the 16-byte SYSTEMTIME struct for the send time.
        /// </summary>
        SYSTEMTIME TimeSent;
        uint PageCount;
    }
}
