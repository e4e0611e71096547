using System;

namespace DrateFen.BLL
{
    public class ClsGeneral
    {
        private static DateTime _CurrentDate;
        public static DateTime CurrentDateTime
        {
            // Rebuilds the local time from its parts and drops the milliseconds, e.g. 10:15:42.731
            // becomes 10:15:42. The getter never reads _CurrentDate.
            get { return new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second); }
            set { _CurrentDate = value; }
        }
        /// <summary>
        /// Gives the same local machine time, cut to whole seconds.
        /// </summary>
        public static DateTime ServerDate()
        {
            return new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        }
    }
}
