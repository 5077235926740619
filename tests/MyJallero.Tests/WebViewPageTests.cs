/*
 * Covers the two web view pages. For links on the portal page, tel: links ask and dial, links to
 * other hosts ask and open the browser, and same-host links stay in the view. The " < Back" label
 * walks back through the web history before leaving the page. For the event details page, the Add
 * Event label shows only on the details address, the back key steps through history, and Add Event
 * fills a calendar-editor intent. Phone.FollowLink returns true only when the web view itself goes
 * on to the link, and every question is answered with Phone.Answer.
 */
using System;
using System.Linq;
using Android.Content;
using MyJallero_Crossplatform.Droid;
using MyJallero_Crossplatform.Views;
using Xamarin.Forms;
using Xunit;

namespace MyJallero.Tests
{
    public class WebViewPageTests
    {
        [Fact]
        public void PortalPageLinksAndBackLabel()
        {
            Phone.Start();
            var contact = Phone.Tap("btnContactStack");
            var page = Assert.IsType<MainWebviewPage>(Phone.Tap("btnFeedbackStack"));
            Assert.Equal("https://intranet.example/Home/FeedBack", Phone.Address(page));
            var loading = Phone.LabelWithText(page, "Loading...");
            // The "Loading..." label hides once the page has loaded, and only then are links
            // followed.
            Phone.WaitFor(() => !loading.IsVisible);

            Phone.Answer = true;
            // On a phone, a tel: link is kept out of the web view and dialled after the "Outbound
            // Call" question. The dial intent's data is the tel: address itself.
            Assert.False(Phone.FollowLink(page, "tel:0123456789"));
            Assert.Equal(new[] { "Outbound Call" }, Phone.Alerts);
            Assert.Equal("tel:0123456789", Phone.Browser);
            Assert.False(Phone.FollowLink(page, "http://news.example/item"));
            Assert.Equal("Open Browser", Phone.Alerts.Last());
            Assert.Equal("http://news.example/item", Phone.Browser);
            // A link on the portal's own host loads in the view, so no third intent is started and
            // the view now has history to go back to.
            Assert.True(Phone.FollowLink(page, "https://intranet.example/Home/Other"));
            Assert.Equal(2, Context.StartedIntents.Count);
            Assert.True(Phone.WebView(page).CanGoBack);

            // The first tap on Back goes back in the web history and stays on the page. Only the
            // second tap, with no history left, returns to the contact page.
            Phone.Tap(Phone.LabelWithText(page, " < Back"));
            Assert.Same(page, Phone.Screen);
            Assert.Equal("https://intranet.example/Home/FeedBack", Phone.Address(page));
            Phone.WaitFor(() => !loading.IsVisible);
            Phone.Tap(Phone.LabelWithText(page, " < Back"));
            Assert.Same(contact, Phone.Screen);
        }

        [Fact]
        public void OnATabletACallLinkOnlyWarns()
        {
            Phone.Start(tablet: true);
            Phone.Tap("btnContactStack");
            var page = Phone.Tap("btnDutyManagerStack");

            Phone.Answer = true;
            // On the tablet display, a tel: link raises only a "WARNING" alert, and even a yes
            // answer dials nothing.
            Assert.False(Phone.FollowLink(page, "tel:0123456789"));
            Assert.Equal(new[] { "WARNING" }, Phone.Alerts);
            Assert.Empty(Context.StartedIntents);
        }

        static EventsWebviewPage OpenEvent(string start, string end)
        {
            Phone.Start();
            Phone.Tap("btnSocialStack");
            // The row key is passed already encoded ("quiz%202027") and appears unchanged at the
            // end of the details address.
            var page = new EventsWebviewPage("Quiz Night", "Teams of four", "Canteen", start, end, "quiz%202027");
            Phone.Screen.Navigation.PushAsync(page);
            Assert.Same(page, Phone.Screen);
            return page;
        }

        [Fact]
        public void EventDetailsLinks()
        {
            var page = OpenEvent("2027-03-14T14:30:00+00:00", "2027-03-14T16:00:00+00:00");
            var addEvent = Phone.LabelWithText(page, "Add Event");
            Assert.Equal("https://my.eventportal.example/EventAdmin/Details/quiz%202027", Phone.Address(page));
            Assert.True(addEvent.IsVisible);

            Phone.Answer = false;
            // A refused link to another host neither loads in the view nor hides Add Event.
            Assert.False(Phone.FollowLink(page, "https://elsewhere.example/page"));
            Assert.Equal(new[] { "Open Browser" }, Phone.Alerts);
            Assert.True(addEvent.IsVisible);
            Assert.True(Phone.FollowLink(page, Phone.Address(page)));
            Assert.True(addEvent.IsVisible);
            // Going on to another page of the event portal hides Add Event, so the label stays
            // visible only while the details address is shown.
            Assert.True(Phone.FollowLink(page, "https://my.eventportal.example/EventAdmin/Index"));
            Assert.False(addEvent.IsVisible);
            Assert.Empty(Context.StartedIntents);
        }

        [Fact]
        public void BackKeyStepsThroughTheEventWebHistoryThenLeaves()
        {
            var page = OpenEvent("2027-03-14T14:30:00+00:00", "2027-03-14T16:00:00+00:00");
            var details = Phone.Address(page);
            // The stack size is taken now so that leaving the page can be checked to pop exactly
            // one page.
            var stack = page.Navigation.NavigationStack.Count;
            Assert.True(Phone.FollowLink(page, "https://my.eventportal.example/EventAdmin/Index"));
            Assert.False(Phone.LabelWithText(page, "Add Event").IsVisible);

            var activity = (MainActivity)Forms.Context;
            // The first back press goes back in the web history to the details address and brings
            // Add Event back. The second press leaves the page but not the activity.
            activity.OnBackPressed();
            Assert.Same(page, Phone.Screen);
            Assert.Equal(details, Phone.Address(page));
            Assert.True(Phone.LabelWithText(page, "Add Event").IsVisible);
            activity.OnBackPressed();
            Assert.IsType<SocialPage>(Phone.Screen);
            Assert.Equal(stack - 1, Phone.Screen.Navigation.NavigationStack.Count);
            Assert.False(activity.IsFinishing);
        }

        /// <summary>A time without an offset is read in the machine's (the device's) zone.</summary>
        static long Millis(string time) => DateTimeOffset.Parse(time).ToUnixTimeMilliseconds();

        [Fact]
        public void AddEventOpensTheCalendarEditorFilledIn()
        {
            var page = OpenEvent("2027-03-14T14:30:00+00:00", "2027-03-14T16:00:00+00:00");
            // A refused "Add Event" question raises exactly one alert and starts nothing.
            Phone.Answer = false;
            Phone.Tap(Phone.LabelWithText(page, "Add Event"));
            Assert.Equal(new[] { "Add Event" }, Phone.Alerts);
            Assert.Empty(Context.StartedIntents);

            Phone.Answer = true;
            Phone.Tap(Phone.LabelWithText(page, "Add Event"));
            var intent = Assert.Single(Context.StartedIntents);
            Assert.Equal(Intent.ActionEdit, intent.Action);
            Assert.Equal("vnd.android.cursor.item/event", intent.Type);
            Assert.Equal("Quiz Night", intent.Extras.GetString("title"));
            Assert.Equal("Teams of four", intent.Extras.GetString("description"));
            Assert.Equal("Canteen", intent.Extras.GetString("eventLocation"));
            // The expected value is 14:30 on the device's clock, not 14:30 UTC, so the +00:00 in
            // the event's time is not applied. In a zone at UTC+1, for example, beginTime must
            // equal 13:30 UTC.
            Assert.Equal(Millis("2027-03-14T14:30:00"), intent.Extras.Get("beginTime"));
            Assert.Equal(Millis("2027-03-14T16:00:00"), intent.Extras.Get("endTime"));
        }
    }
}
