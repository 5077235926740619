using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using MyJallero_Crossplatform.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyJallero.Tests
{
    /// <summary>The user's side of the phone: starts the app through MainActivity, taps, answers alerts.</summary>
    static class Phone
    {
        static readonly object User = new object();

        /// <summary>The titles of the alerts shown, in order.</summary>
        public static List<string> Alerts { get; } = new List<string>();

        /// <summary>What the user answers to the next alerts.</summary>
        public static bool Answer { get; set; }

        public static MainActivity Start(bool tablet = false)
        {
            // The app's earlier run ends: what it left on the main thread's queue never runs.
            Android.OS.Looper.MainLooper?.Quit();
            Resources.System = tablet ? Resources.Display(1600, 2560, 2.0f) : Resources.Phone();
            Context.StartedIntents.Clear();
            NotificationManager.Posted.Clear();
            Alerts.Clear();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(User, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(User, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert.Title);
                alert.SetResult(Answer);
            });
            var launcher = new Context();
            launcher.StartActivity(new Intent(launcher, typeof(MainActivity)));
            return (MainActivity)Forms.Context;
        }

        public static Page Screen => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        /// <summary>Taps the named element of the page on screen and returns the page then on screen.</summary>
        public static Page Tap(string name) => Tap(Screen.FindByName<View>(name));

        public static Page Tap(View view)
        {
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                tap.SendTapped(view);
            }
            return Screen;
        }

        /// <summary>Taps the named element of the given page (still on screen or not).</summary>
        public static Page Tap(Page page, string name) => Tap(page.FindByName<View>(name));

        public static void PressMenuButton(Page page) => page.ToolbarItems[0].Command.Execute(null);

        public static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        public static Label LabelWithText(Page page, string text) =>
            Descendants(page).OfType<Label>().First(label => label.Text == text);

        public static WebView WebView(Page page) => Descendants(page).OfType<WebView>().Single();

        public static string Address(Page page) => ((UrlWebViewSource)WebView(page).Source).Url;

        /// <summary>A link tapped in the page's web view; true when the web view goes ahead.</summary>
        public static bool FollowLink(Page page, string url) =>
            Xamarin.Forms.Platform.Android.WebViewRenderer.FollowLink(WebView(page), url);

        /// <summary>The address the last intent for another app (browser, dialer) was given.</summary>
        public static string Browser => Context.StartedIntents.LastOrDefault()?.Data;

        /// <summary>
        /// The page's dropdown: the menu button opens it and a tap on the page closes it; each item
        /// (CheckItems) leads to a page of the expected type or a web page on the expected address.
        /// </summary>
        public static void CheckDropdown(Page page, params (string item, object expected)[] items)
        {
            var dropdown = page.FindByName<View>("dropdownStack");
            PressMenuButton(page);
            Assert.True(dropdown.IsVisible);
            Tap((View)((ContentPage)page).Content);
            Assert.False(dropdown.IsVisible);
            CheckItems(page, items);
        }

        public static void CheckItems(Page page, params (string item, object expected)[] items)
        {
            foreach (var (item, expected) in items)
            {
                var opened = Tap(page, item);
                if (expected is string address)
                    Assert.Equal(address, Address(opened));
                else
                    Assert.IsType((Type)expected, opened);
            }
        }

        /// <summary>What the usual dropdown items lead to, on a page whose links go to that portal.</summary>
        public static (string item, object expected)[] Menu(string portal) => new (string, object)[]
        {
            ("ddmenu_Home", typeof(MyJallero_Crossplatform.Views.MainPage)),
            ("ddmenu_Social", typeof(MyJallero_Crossplatform.Views.SocialPage)),
            ("ddmenu_Videos", typeof(MyJallero_Crossplatform.Views.VideoPage)),
            ("ddmenu_lunchmenu", portal + "/LunchMenu"),
            ("ddmenu_MySchedule", Registered(portal + "/Home/MySchedule")),
            ("ddmenu_Contact", Registered(portal + "/Home/Contact")),
            ("ddmenu_Login", Registered(portal + "/Home/MobileLogin")),
        };

        /// <summary>A portal address that carries the push registration.</summary>
        public static string Registered(string address) =>
            address + "?handle=" + MyJallero_Crossplatform.Data.ProjectVariables.regID + "&pushservicetype=gcm";

        public static string Background(Page page) => ((FileImageSource)page.BackgroundImageSource).File;

        public static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                Android.OS.Looper.MainLooper.RunFor(TimeSpan.FromMilliseconds(50));
            }
            Assert.True(condition());
        }
    }
}
