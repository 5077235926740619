/*
 * Shows one event's page from the event portal in a web view, with a bottom row of tappable labels
 * for going back and for adding the event to the device calendar. The constructor stores the event
 * fields, builds the layout, then calls LoadWebpage to start loading and OnToolbarItemPressed to
 * wire up taps. During browsing, OnHyperlinkPressed keeps portal pages in the view and offers
 * other links to the external browser. It also toggles the loading and Add Event labels, while
 * Webview_Navigated hides the loading label.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Interfaces;
using MyJallero_Crossplatform.Models;
using MyJallero_Crossplatform.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Views
{
    public partial class EventsWebviewPage : ContentPage, IWebviewPage
    {
        CustomWebView webview;
        Label btnBack;
        Label btnAddEvent;
        Label lblLoading;
        StackLayout outerStack;
        /// <summary>
        /// The event fields feed the calendar entry; url is set by LoadWebpage and compared in
        /// OnHyperlinkPressed, where urlExtension also decides which https links stay in the view.
        /// </summary>
        string title, description, location, startTime, endTime, urlExtension, url;

        SplitString splitString = new SplitString();
        public EventsWebviewPage(string title, string description, string location, string startTime, string endTime, string urlExtension)
        {
            InitializeComponent();
            this.title = title;
            this.description = description;
            this.location = location;
            this.startTime = startTime;
            this.endTime = endTime;
            this.urlExtension = urlExtension;
            
            // The page draws its own back control in the bottom row, so the navigation bar and its
            // back button are hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            btnBack = new Label {Text = " < Back", TextColor = Color.White, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, HeightRequest = 20, FontAttributes = FontAttributes.Bold };
            lblLoading = new Label { Text = "Loading...", HorizontalOptions = LayoutOptions.Center, FontSize = 12, TextColor = Color.White};
            btnAddEvent = new Label { Text = "Add Event", TextColor = Color.White, HorizontalOptions = LayoutOptions.EndAndExpand, VerticalOptions = LayoutOptions.Center, HeightRequest = 20, FontAttributes = FontAttributes.Bold, IsVisible = true};

            webview = new CustomWebView {HeightRequest = 2000, WidthRequest = 2000};

            outerStack = new StackLayout { VerticalOptions = LayoutOptions.StartAndExpand, Orientation = StackOrientation.Vertical};
            StackLayout innerStack = new StackLayout { Padding = 5, VerticalOptions = LayoutOptions.EndAndExpand, Orientation = StackOrientation.Horizontal };

            outerStack.Children.Add(webview);
            innerStack.Children.Add(btnBack);
            innerStack.Children.Add(lblLoading);
            innerStack.Children.Add(btnAddEvent);
            outerStack.Children.Add(innerStack);
            // Each of these calls adds handlers or recognizers rather than replacing them, so a
            // second call would add another set.
            LoadWebpage();
            OnToolbarItemPressed();
            Content = outerStack;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (Device.OS == TargetPlatform.Android)
            {
                // On Android the loaded page is swapped for a blank one when this page leaves the
                // screen; other platforms keep it.
                webview.Source = "about:blank";
            }
        }

        public void LoadWebpage()
        {
            //initial
            url = "https://my.eventportal.example/EventAdmin/Details/" + urlExtension;

            webview.Source = url;
            webview.Navigating += OnHyperlinkPressed;
            webview.Navigated += Webview_Navigated;
        }

        public void Webview_Navigated(object sender, WebNavigatedEventArgs e)
        {
            lblLoading.IsVisible = false;
        }

        /// <summary>
        /// Runs on every navigation start, including the first load and GoBack. e.Cancel is set
        /// before the first await, because an async void handler hands control back to the WebView
        /// at that await.
        /// </summary>
        public async void OnHyperlinkPressed(object sender, WebNavigatingEventArgs e)
        {
            lblLoading.IsVisible = true;

            if (e.Url.StartsWith("http://"))
            {
                e.Cancel = true;
                if (await DisplayAlert("Open Browser", "Do you want to open\n" + e.Url + "\nin external browser?", "Yes", "No") == true)
                    Device.OpenUri(new Uri(e.Url));
                // The loading label shown at the top of the handler is hidden again once the
                // dialog closes, whatever the answer.
                lblLoading.IsVisible = false;

            }
            else if (e.Url.StartsWith("https://") && (!e.Url.Contains(urlExtension)) && (!e.Url.Contains("eventportal")))
            {
                // https links leave the view only when they contain neither urlExtension nor
                // eventportal, so any other portal link stays in the view.
                e.Cancel = true;
                if (await DisplayAlert("Open Browser", "Do you want to open\n" + e.Url + "\nin external browser?", "Yes", "No") == true)
                    Device.OpenUri(new Uri(e.Url));
                lblLoading.IsVisible = false;
            }

            // Add Event shows only on pages whose URL contains this event's details URL; a
            // cancelled link leaves it as it was.
            else if (e.Url.Contains(url))
            {
                btnAddEvent.IsVisible = true;
            }
            else
            {
                btnAddEvent.IsVisible = false;
            }
        }

        /// <summary>
        /// Attaches tap handlers to the two labels; each tap first plays a 50 ms shrink and a 50 ms
        /// restore.
        /// </summary>
        public void OnToolbarItemPressed()
        {
            btnBack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await btnBack.ScaleTo(0.85, 50, Easing.CubicInOut);
                    await btnBack.ScaleTo(1, 50, Easing.CubicIn);
                    // Back taps step through web history first and pop the page only when none is
                    // left; the loading label is shown because GoBack starts a navigation.
                    if (webview.CanGoBack)
                    {
                        webview.GoBack();
                        lblLoading.IsVisible = true;
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                })
            });
            btnAddEvent.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await btnAddEvent.ScaleTo(0.85, 50, Easing.CubicInOut);
                    await btnAddEvent.ScaleTo(1, 50, Easing.CubicIn);
                    if (await DisplayAlert("Add Event", "Do you want to add this event to calendar", "Yes", "No") == true)
                    {

                        // Each list holds two Split results: startTime at 'T' index 0, then the
                        // 'T' index 1 part split at '+' index 0.
                        List<String> start = new List<string> { splitString.Split(startTime, 'T',0), splitString.Split(splitString.Split(startTime, 'T', 1), '+',0) };
                        List<String> end = new List<string> { splitString.Split(endTime, 'T', 0), splitString.Split(splitString.Split(endTime, 'T', 1), '+', 0) };
                        DependencyService.Get<ICustomCalendarEvent>().AddEventToCalendar(title, description, location, start, end);
                    }
                })
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Hardware back steps through web history first, then pops this page. Returning true
            // marks the press as handled, so NavigationPage does not pop a second page.
            if (webview.CanGoBack)
            {
                webview.GoBack();
                return true;
            }

            Navigation.PopAsync();
            return true;
        }

        private double height, width;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Only iOS reacts to orientation here; Android keeps its padding and the shared
            // toolbar height.
            this.height = height;
            this.width = width;

            if (width > height)
            {
                // On iOS in landscape, the top inset is removed and the shared toolbar height is
                // half its portrait height of 30.
                if (Device.OS == TargetPlatform.iOS)
                {
                    outerStack.Padding = new Thickness(0);
                    ProjectVariables.TOOLBAR_HEIGHT = 15;
                    return;
                }
            }
            else
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    // Portrait restores a 25 unit top padding; TOOLBAR_HEIGHT is static, so other
                    // code reading it sees this value.
                    outerStack.Padding = new Thickness(0, 25, 0, 0);
                    ProjectVariables.TOOLBAR_HEIGHT = 30;
                }
            }
        }
    }
}
