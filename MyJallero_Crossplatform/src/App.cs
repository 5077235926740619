/*
 * When the app is constructed, it asks the platform's ILoadNotificationPage implementation for a
 * string naming the page that a tapped notification should open. A null or empty string opens
 * MainPage. Otherwise the page name is lower-cased and OnNotificationTapped matches it to a
 * destination. Every route ends in NavigateToPage, which replaces the app's root page.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Interfaces;
using MyJallero_Crossplatform.Services;
using MyJallero_Crossplatform.Views;
using System;
using Xamarin.Forms;

namespace MyJallero_Crossplatform {
    public class App : Application {

        private string loadPage;
        SplitString splitString = new SplitString();

        public App() {
            loadPage = DependencyService.Get<ILoadNotificationPage>().LoadNotificationPageViaString();
            if (string.IsNullOrEmpty(loadPage)) {
                NavigateToPage(new MainPage());
            } else {
                //ie: "other,https://site.example/page"
                //ie: "events"
                // Only the page name is lower-cased: the address after "other," keeps its case.
                string pageName = splitString.Split(loadPage, ',', 0);
                loadPage = pageName.ToLower() + loadPage.Substring(pageName.Length);
                OnNotificationTapped();
            }
        }
        private void OnNotificationTapped() {
            // This is a substring test rather than an exact match, and it is checked before the
            // exact page names.
            if (loadPage.Contains("other")) {
                string webpageToOpen = splitString.Split(loadPage, ',', 1);
                // Only https addresses open inside the app's web view. Any other address is handed
                // to the device through Device.OpenUri, and the main page is shown behind it. A
                // malformed address makes new Uri throw.
                if (webpageToOpen.StartsWith("https://")) {
                    NavigateToPage(new MainWebviewPage(webpageToOpen));
                } else {
                    Device.OpenUri(new Uri(webpageToOpen));
                    NavigateToPage(new MainPage());
                }

            } else if (loadPage == "home") {
                NavigateToPage(new MainPage());
            } else if (loadPage == "schedule") {
                NavigateToPage(new MainWebviewPage("https://my.portal.example/Home/MySchedule/"));
            } else if (loadPage == "events") {
                NavigateToPage(new EventsPage());
            } else if (loadPage == "lunchmenu") {
                NavigateToPage(new MainWebviewPage("https://my.portal.example/LunchMenu/"));
            } else if (loadPage == "videos") {
                NavigateToPage(new VideoPage());
            } else {
                // A page name the app does not know opens the main page.
                NavigateToPage(new MainPage());
            }
        }
        /// <summary>
        /// Each call replaces the whole navigation stack, so every root page gets the same bar
        /// colours.
        /// </summary>
        private void NavigateToPage(Page page) {
            MainPage = new NavigationPage(page) {
                BarTextColor = Color.White,
                BarBackgroundColor = ProjectVariables.PRIMARY_COLOR,
            };
        }
        protected override void OnStart() {
            // Handle when your app starts
        }

        protected override void OnSleep() {
            // Handle when your app sleeps
        }

        protected override void OnResume() {
            // Handle when your app resumes
        }
    }
}
