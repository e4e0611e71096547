/*
 * Supplies the local clock truncated to whole seconds. Both CurrentDateTime and ServerDate rebuild
 * DateTime.Now from its year through second parts, so a time of 10:15:30.742 comes back as
 * 10:15:30.
 */
using System;

namespace DrateFen.BLL
{
    public class ClsGeneral
    {
        private static DateTime _CurrentDate;
        public static DateTime CurrentDateTime
        {
            get
            {
                DateTime now = System.DateTime.Now;
                return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            }
            set { _CurrentDate = value; }
        }
        public static DateTime ServerDate()
        {
            DateTime now = System.DateTime.Now;
            return new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
        }
    }
}
