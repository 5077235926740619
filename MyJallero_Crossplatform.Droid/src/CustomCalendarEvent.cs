/*
 * Opens the device's calendar editor pre-filled with one event, for shared Xamarin.Forms code that
 * reaches it through the dependency registration on this line. AddEventToCalendar passes each date
 * and time pair to SplitDateTime, which parses them into the private fields. It then shifts both
 * months to zero-based, turns the fields into two device-local timestamps and sends them with the
 * text values in an edit intent.
 */
[assembly: Xamarin.Forms.Dependency(typeof(MyJallero_Crossplatform.Droid.CustomCalendarEvent))]

namespace MyJallero_Crossplatform.Droid
{
    using System.Collections.Generic;
    using Android.Content;
    using Java.Util;
    using MyJallero_Crossplatform.Data;

    internal class CustomCalendarEvent : ICustomCalendarEvent
    {
        #region Private properties

        /// <summary>
        /// Parsed parts of the start and end moments, written by SplitDateTime and read right after
        /// by AddEventToCalendar, so they mean nothing between calls.
        /// </summary>
        private int startYear;
        private int startMonth;
        private int startDay;

        private int endYear;
        private int endMonth;
        private int endDay;

        private int startHours;
        private int startMinutes;

        private int endHours;
        private int endMinutes;

        #endregion

        #region Interface implementations

        /// <summary>
        /// Each list must hold a date at index 0 and a time at index 1; fewer entries throw before
        /// any intent is built.
        /// </summary>
        public void AddEventToCalendar(string title, string description, string location, List<string> startDateTime, List<string> endDateTime)
        {
            Context context = Xamarin.Forms.Forms.Context;
            Intent calenderIntent = new Intent(Intent.ActionEdit);

            // Both calendars use the device's time zone, so the wall-clock values below are read
            // as device-local time.
            Calendar calenderStartTime = Calendar.GetInstance(TimeZone.Default);
            Calendar calenderEndTime = Calendar.GetInstance(TimeZone.Default);
           
            // Both splits must run before the month shift below, because SplitDateTime overwrites
            // the month fields with one-based values.
            SplitDateTime(startDateTime[0], startDateTime[1], true);
            SplitDateTime(endDateTime[0], endDateTime[1], false);

            // java.util.Calendar numbers months from zero, so a parsed month of 3 becomes 2, which
            // Calendar reads as March.
            this.startMonth = this.startMonth - 1; // Android API problem

            this.endMonth = this.endMonth - 1; // Android API problem

            // Cleared first, as Set leaves the current time's seconds and milliseconds.
            calenderStartTime.Clear();
            calenderStartTime.Set(startYear, startMonth, startDay, startHours, startMinutes);
            // Milliseconds since the Unix epoch, the unit the calendar app takes for beginTime and
            // endTime.
            long startTime = calenderStartTime.TimeInMillis;

            calenderEndTime.Clear();
            calenderEndTime.Set(endYear, endMonth, endDay, endHours, endMinutes);
            long endTime = calenderEndTime.TimeInMillis;

            // Together with ActionEdit, this item type routes the intent to an app that edits
            // calendar events.
            calenderIntent.SetType("vnd.android.cursor.item/event");

            calenderIntent.PutExtra("beginTime", startTime);
            calenderIntent.PutExtra("endTime", endTime);
            calenderIntent.PutExtra("title", title);
            calenderIntent.PutExtra("description", description);
            calenderIntent.PutExtra("eventLocation", location);

            context.StartActivity(calenderIntent);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Expects a date split by '-' into year, month and day and a time split by ':' into hours
        /// and minutes; for 14:30 hours is 14 and minutes 30, and any further part such as seconds
        /// is ignored. Non-numeric parts make int.Parse throw, missing parts throw on indexing, and
        /// the flag picks which set of fields gets the values.
        /// </summary>
        public void SplitDateTime(string date, string time, bool isStartDateTime)
        {
            string[] dateSplitted = date.Split('-');
            int year = int.Parse(dateSplitted[0]);
            int month = int.Parse(dateSplitted[1]);
            int day = int.Parse(dateSplitted[2]);

            string[] timeSplitted = time.Split(':');
            int hours = int.Parse(timeSplitted[0]);
            int minutes = int.Parse(timeSplitted[1]);

            if (isStartDateTime)
            {
                this.startYear = year;
                this.startMonth = month;
                this.startDay = day;

                this.startHours = hours;
                this.startMinutes = minutes;
            }

            else
            {
                this.endYear = year;
                this.endMonth = month;
                this.endDay = day;

                this.endHours = hours;
                this.endMinutes = minutes;
            }
        }

        #endregion
    }
}
