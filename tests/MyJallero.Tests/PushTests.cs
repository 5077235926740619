/*
 * Checks the push side of the app through the GCM server and notification manager the tests run
 * against. The first test checks that the registration id the phone gets is stored in
 * ProjectVariables.regID and in the settings, and that portal links carry it. The second posts a
 * message naming a page, taps the notification it produces, and checks which page comes up. Tapped
 * restarts the phone before every message, so exactly one notification is posted each time.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Gcm.Client;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Views;
using Xamarin.Forms;
using Xunit;

namespace MyJallero.Tests
{
    public class PushTests
    {
        [Fact]
        public void TheRegistrationIdReachesTheAppAndThePortalLinks()
        {
            var activity = Phone.Start();
            var id = GcmClient.GetRegistrationId(activity);

            Assert.False(string.IsNullOrEmpty(id));
            Assert.Equal(id, ProjectVariables.regID);
            Assert.Equal(id, Settings.DeviceToken);
            var page = Phone.Tap("ddmenu_MySchedule");
            // This is the same address that Phone.Registered builds: the portal path, then handle=
            // the id, then pushservicetype=gcm.
            Assert.EndsWith("MySchedule?handle=" + id + "&pushservicetype=gcm", Phone.Address(page));
        }

        [Fact]
        public void ATappedNotificationOpensThePageItNames()
        {
            Assert.IsType<EventsPage>(Tapped("events"));
            Assert.IsType<VideoPage>(Tapped("videos"));
            Assert.IsType<MainPage>(Tapped("home"));
            // A page name the app does not know falls back to the home page.
            Assert.IsType<MainPage>(Tapped("Unknown"));
            // "Other," followed by an address opens that address in an in-app web page, with the
            // query string kept as given.
            var web = Assert.IsType<MainWebviewPage>(Tapped("Other,https://news.example/News/Item?Id=7A"));
            Assert.Equal("https://news.example/News/Item?Id=7A", Phone.Address(web));

            // This value differs from the one above both in the case of "other" and in http versus
            // https. Here the home page stays on screen and the address goes to the browser
            // instead.
            Assert.IsType<MainPage>(Tapped("other,http://news.example/Item"));
            Assert.Equal("http://news.example/Item", Phone.Browser);

            // The destination is used once: a later plain start opens the home page.
            Phone.Start();
            Assert.IsType<MainPage>(Phone.Screen);
        }

        /// <summary>
        /// Returns the page on top of the navigation stack after the tap, or null when the main
        /// page is not a NavigationPage.
        /// </summary>
        static Page Tapped(string page)
        {
            var activity = Phone.Start();
            GcmServer.Send(activity, new Dictionary<string, string> { ["message"] = "News", ["page"] = page });
            var notification = NotificationManager.Posted.Single();
            Assert.Equal("News", notification.ContentText);
            notification.ContentIntent.Send();
            return (Application.Current.MainPage as NavigationPage)?.CurrentPage;
        }
    }
}
