using System;

namespace SyvaBex.Common {
    /// <summary>
    /// utility class for real time; 
    /// </summary>
    public static class RealDateTime {
        /// <summary>
        /// Date that AdjustDate uses; Start sets it and AdjustDate moves it to Now.
        /// </summary>
        private static DateTime current; //the updated current time
        private static DateTime startDateTime;  //when we called Startup
        private static long startTick;//the tick that was calculated then

        static RealDateTime() { startTick = 0; }
        /// <summary>
        /// Called when application is started; initializations
        /// </summary>
        /// <param name="start"></param>
        public static void Start(DateTime start) {
            startDateTime = start;
            current = start;
            startTick = Environment.TickCount;
        }
        /// <summary>
        /// gets the current real time (i.e. what it looks like)
        /// </summary>
        public static DateTime Now {
            get {
                // Start time plus elapsed ticks. TickCount wraps about every 24.9 days of uptime,
                // which would make this jump.
                return startDateTime.AddMilliseconds(Environment.TickCount - startTick);
            }
        }
        /// <summary>
        /// sets the right time for this datetime specifying only the time
        /// </summary>
        /// <param name="t">a datetime whose the new date to be adjusted</param>
        /// <returns></returns>
        public static DateTime AdjustDate(DateTime t) {
            // Keeps the time of day of t and takes the date from the current real time.
            current = Now;
            return new DateTime(current.Year, current.Month, current.Day, t.Hour, t.Minute, t.Second, t.Millisecond);
        }
        /// <summary>
        /// true if the current date of the system is the same as the calculated date
        /// </summary>
        /// <returns></returns>
        public static bool IsRightDate() {
            DateTime n = Now;
            DateTime sn = DateTime.Now;
            return n.Year == sn.Year && n.Month == sn.Month && n.Day == sn.Day;
        }
        /// <summary>
        /// to translate a date based on now
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DateTime TranslateDate(DateTime dt) {
            if (IsRightDate())
                return dt;
            // Shifts dt by the gap between the tracked time and the system clock, in whichever
            // direction the clock differs.
            if (RealDateTime.Now > DateTime.Now) {
                return dt.Add(Now - DateTime.Now);
            }
            else {
                return dt.Subtract(DateTime.Now - Now);
            }
        }
    }
}
