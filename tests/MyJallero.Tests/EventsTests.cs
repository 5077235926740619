/*
 * Each test runs the local events service (EventsApi.Program) on a free loopback port and points
 * the app's web-service address at it. xUnit builds a new instance of this class for every test,
 * so each test gets its own port and data file, and Dispose closes the listener and deletes the
 * file. OpenEvents writes the given events as JSON to that file, restarts the phone, taps Social
 * then Events, and waits until the list fills or an alert shows. The assertions that follow
 * therefore see the page only after its request has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MyJallero_Crossplatform;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Droid;
using MyJallero_Crossplatform.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace MyJallero.Tests
{
    public class EventsTests : IDisposable
    {
        readonly string dataFile = Path.GetTempFileName();
        readonly HttpListener service;
        readonly int port;

        public EventsTests()
        {
            // Binding port 0 lets the OS pick an unused port; the probe is stopped at once so that
            // HttpListener can take that port number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            service = EventsApi.Program.Start(port, dataFile);
            // Whatever query is appended after the "?" must carry SearchStartDate and
            // SearchEndDate as yyyy-MM-dd, or the service answers 400 with no events.
            ProjectVariables.URL_WEB_SERVICE = "http://127.0.0.1:" + port + "/api/event/get?";
        }

        public void Dispose()
        {
            // Closing the listener makes the pending GetContext throw, which ends the service's
            // background thread.
            service.Close();
            File.Delete(dataFile);
        }

        /// <summary>
        /// The offset is written as a literal +00:00 even though DateTime.Today is local, so the
        /// wall-clock time is labelled UTC. The service reads only the first ten characters:
        /// "2027-03-14T19:00:00+00:00" is filtered as 2027-03-14.
        /// </summary>
        static EventItems Event(string rowKey, DateTime start, DateTime end) => new EventItems
        {
            Title = rowKey, EventDescription = "About " + rowKey, EventLocation = "Canteen", RowKey = rowKey,
            EventStartTime = start.ToString("yyyy-MM-ddTHH:mm:ss+00:00"), EventEndTime = end.ToString("yyyy-MM-ddTHH:mm:ss+00:00"),
        };

        EventsPage OpenEvents(bool tablet, params EventItems[] events)
        {
            // The service rereads this file on every request, so writing it before Phone.Start is
            // enough to change what the next request returns.
            File.WriteAllText(dataFile, JsonConvert.SerializeObject(events));
            Phone.Start(tablet);
            Phone.Tap("btnSocialStack");
            var page = Assert.IsType<EventsPage>(Phone.Tap("btnEventStack"));
            var list = page.FindByName<ListView>(tablet ? "listView_Large" : "listView_Normal");
            // WaitFor runs the main looper in 50 ms steps, at most 200 times, until the list has a
            // source or an alert was raised; otherwise it fails the test.
            Phone.WaitFor(() => list.ItemsSource != null || Phone.Alerts.Count > 0);
            return page;
        }

        /// <summary>
        /// This always reads the phone-sized list, so it only fits tests that started without a
        /// tablet display.
        /// </summary>
        static List<EventItems> Listed(EventsPage page) =>
            (List<EventItems>)page.FindByName<ListView>("listView_Normal").ItemsSource;

        [Fact]
        public void UpcomingEventsAreListedAndOpenTheirDetails()
        {
            var today = DateTime.Today;
            // One event ended yesterday, one started yesterday and ends tonight, and one is ten
            // days ahead. Only the last two, in that order, must be listed.
            var page = OpenEvents(false,
                Event("Ended Yesterday", today.AddDays(-2), today.AddDays(-1).AddHours(18)),
                Event("Ends Later Today", today.AddDays(-1), today.AddHours(23)),
                Event("Quiz Night", today.AddDays(10).AddHours(19), today.AddDays(10).AddHours(22)));

            Assert.Equal(new[] { "Ends Later Today", "Quiz Night" }, Listed(page).Select(e => e.Title));
            Assert.False(page.FindByName<Label>("lblLoading").IsVisible);

            var list = page.FindByName<ListView>("listView_Normal");
            // Setting SelectedItem stands in for tapping a row. RowKey "Quiz Night" must appear
            // URL-encoded as Quiz%20Night at the end of the details address.
            list.SelectedItem = Listed(page)[1];
            var details = Assert.IsType<EventsWebviewPage>(Phone.Screen);
            Assert.EndsWith("/EventAdmin/Details/Quiz%20Night", Phone.Address(details));

            // Back on the list, the same event opens again.
            ((MainActivity)Forms.Context).OnBackPressed();
            Assert.Same(page, Phone.Screen);
            list.SelectedItem = Listed(page)[1];
            Assert.IsType<EventsWebviewPage>(Phone.Screen);
        }

        [Fact]
        public void NoEventsAndAFailingServiceAreSaid()
        {
            // With an empty data file, the service answers with no events, the list is empty, and
            // the loading label turns into the no-events message.
            var page = OpenEvents(false);
            Assert.Empty(Listed(page));
            Assert.Contains("Looks like theres no events coming up", page.FindByName<Label>("lblLoading").Text);

            // With the listener closed, the second OpenEvents ends its wait on the alert rather
            // than on the list, and the label is then polled until it shows the same no-events
            // text.
            service.Close();
            page = OpenEvents(false);
            Assert.Equal("Something bad has happened", Phone.Alerts.Last());
            Phone.WaitFor(() => page.FindByName<Label>("lblLoading").Text.Contains("Looks like theres no events coming up"));
        }

        [Fact]
        public void ATabletListsItsEventsInTheLargeList()
        {
            // Start and end fall on the same day, three days ahead, so the event overlaps any
            // range that includes that day.
            var page = OpenEvents(true, Event("Quiz Night", DateTime.Today.AddDays(3), DateTime.Today.AddDays(3)));

            Assert.Single((List<EventItems>)page.FindByName<ListView>("listView_Large").ItemsSource);
            Assert.True(page.FindByName<ListView>("listView_Large").IsVisible);
            Assert.False(page.FindByName<ListView>("listView_Normal").IsVisible);
        }

        [Fact]
        public void EventsPageDropdownLeadsWhereItSays()
        {
            var page = OpenEvents(false);
            // The menu button toggles the dropdown, so pressing it twice leaves the dropdown
            // closed before the items are tapped.
            Phone.PressMenuButton(page);
            Assert.True(page.FindByName<View>("dropdownStack").IsVisible);
            Phone.PressMenuButton(page);
            Assert.False(page.FindByName<View>("dropdownStack").IsVisible);
            Phone.CheckItems(page,
                Phone.Menu("https://portal.example"));
        }
    }
}
