/*
 * Declares a calendar contract: adding an event whose start and end date-times arrive as string
 * lists, and splitting a date and time.
 */
using System.Collections.Generic;

namespace MyJallero_Crossplatform.Data
{
    public interface ICustomCalendarEvent
    {
        void AddEventToCalendar(string title, string description, string location, List<string> startDateTime, List<string> endDateTime);
        void SplitDateTime(string date, string time, bool isStartDateTime);
    }
}
