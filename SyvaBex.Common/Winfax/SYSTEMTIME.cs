/*
 * Eight ushort fields, 16 bytes in all, match the Win32 SYSTEMTIME, and their order is the layout.
 */
namespace SyvaBex.Common.Winfax
{
    public struct SYSTEMTIME
    {
        public ushort wYear;
        public ushort wMonth;
        public ushort wDayOfWeek;
        public ushort wDay;
        public ushort wHour;
        public ushort wMinute;
        public ushort wSecond;
        public ushort wMilliseconds;
    }
}
