/*
 * Data shapes for events: EventItems holds one event's fields, all as strings, and the nested
 * RootObject pairs a list of them with a status message.
 */
using System.Collections.Generic;

namespace MyJallero_Crossplatform {
    public class EventItems {
        public string Title { get; set; }
        public string EventDescription { get; set; }
        public string EventLocation { get; set; }
        public string EventStartTime { get; set; }
        public string EventEndTime { get; set; }
        public string EventImageUrl { get; set; }
        public string EventURL { get; set; }
        public string CreatedBy { get; set; }

        public string RowKey { get; set; }

        /// <summary>
        /// Wrapper that holds an event list together with its status text.
        /// </summary>
        public class RootObject {
            public List<EventItems> events { get; set; }
            public string statusMessage { get; set; }
        }
    }
}
