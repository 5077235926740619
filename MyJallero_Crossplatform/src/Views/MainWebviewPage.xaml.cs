using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Newtonsoft.Json;

using MyJallero_Crossplatform.Interfaces;
using MyJallero_Crossplatform.Models;
using MyJallero_Crossplatform.Data;

namespace MyJallero_Crossplatform.Views {
    public partial class MainWebviewPage : ContentPage, IWebviewPage {
        CustomWebView webview;
        string url;
        Label btnBack, lblLoading;
        StackLayout outerStack;

        double width, height;

        public MainWebviewPage(string url) {
            InitializeComponent();

            //Toolbar and dynamic back button will be used
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            this.url = url;

            //Back button
            btnBack = new Label {
                Text = " < Back",
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 20
            };

            lblLoading = new Label {
                Text = "Loading...",
                FontSize = 12,
                TextColor = Color.White
            };

            webview = new CustomWebView {
                HeightRequest = 2000,
                WidthRequest = 2000
            };

            //This stack contains the webview -- Status bar will not be overlapped
            outerStack = new StackLayout {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Vertical
            };

            //This contains the label < Back and loading
            StackLayout innerStack = new StackLayout {
                Padding = 5,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            //Stack order
            outerStack.Children.Add(webview);
            innerStack.Children.Add(btnBack);
            innerStack.Children.Add(lblLoading);
            outerStack.Children.Add(innerStack);

            //Start loading url
            LoadWebpage();

            //Add tap listeners
            OnToolbarItemPressed();

            //Set content
            Content = outerStack;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();

            if(Device.OS == TargetPlatform.Android) {
                webview.Source = "about:blank";
            }
        }

        //Method that loads the webpage from server
        public void LoadWebpage() {
            webview.Source = url;
            // Call this once; each call subscribes both handlers again, so they would run several
            // times per navigation.
            webview.Navigating += OnHyperlinkPressed;
            webview.Navigated += Webview_Navigated;
        }

        //Hide loading label
        public void Webview_Navigated(object sender, WebNavigatedEventArgs e) {
            lblLoading.IsVisible = false;
        }

        //Listener for the webview
        public async void OnHyperlinkPressed(object sender, WebNavigatingEventArgs e) {
            // Shown for every navigation, including ones that continue in the webview;
            // Webview_Navigated hides it again when loading finishes.
            lblLoading.IsVisible = true;
            if (e.Url.StartsWith("tel:")) {
                
                // Cancel is set before the first await, because the handler returns to the webview
                // at that point and a later change would not stop the navigation.
                e.Cancel = true;

                if (Device.Idiom == TargetIdiom.Phone) {
                    bool response = await DisplayAlert("Outbound Call", "Are you sure you want to call this number?", "Yes", "No");
                    if (response) {
                        Device.OpenUri(new Uri(e.Url));
                    }

                    lblLoading.IsVisible = false;
                } else {
                    await DisplayAlert("WARNING", "You cannot make an outbound call while using a Tablet device.", "Okay");
                    lblLoading.IsVisible = false;
                }


            } else if (e.Url.StartsWith("http://")) {
                e.Cancel = true;

                bool response = await DisplayAlert("Open Browser", "Do you want to open\n" + e.Url + "\nin external browser?", "Yes", "No");
                if (response) {
                    Device.OpenUri(new Uri(e.Url));
                }

                lblLoading.IsVisible = false;
            }
        }

        //Taplisteners
        public void OnToolbarItemPressed() {
            btnBack.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(async () => {
                 
                    await btnBack.ScaleTo(0.85, 50, Easing.CubicInOut); //Scale down
                    await btnBack.ScaleTo(1, 50, Easing.CubicIn); //Scale up

                    //Check if can go back
                    if (webview.CanGoBack) {
                        webview.GoBack();
                        // The label is shown again because GoBack starts a new load that Navigated
                        // will end.
                        lblLoading.IsVisible = true;

                    } else {
                        // With no webview history left, the back label leaves this page.
                        await Navigation.PopAsync();
                    }

                })
            });
        }



        //BackButtonPress
        protected override bool OnBackButtonPressed() {
            //Fix back button press binding. This will start the webview to previous url, or to the last page on the stack
            if (webview.CanGoBack) {
                webview.GoBack();
                // Returning true marks the hardware back press as handled, so the page stays and
                // only the webview history moves back.
                return true;
            } else {
                // Returning true stops NavigationPage from popping a second page.
                Navigation.PopAsync();
                return true;
            }

        }

        //Fix for small devices where statusbar would overlap the toolbar -- This is caused by getting and settings constant 
        //toolbar size. Only applied on iOS.
        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);

            this.height = height;
            this.width = width;

            //Landscape
            if(width > height) {
                if(Device.OS == TargetPlatform.iOS) {
                    //Clear
                    outerStack.Padding = new Thickness(0);
                    // Half the portrait height of 30, however often landscape is allocated.
                    ProjectVariables.TOOLBAR_HEIGHT = 15;
                }
            } else {
                //Portrait
                if (Device.OS == TargetPlatform.iOS) {
                    // The top padding of 25 keeps the content below the iOS status bar in
                    // portrait.
                    outerStack.Padding = new Thickness(0, 25, 0, 0);
                    ProjectVariables.TOOLBAR_HEIGHT = 30;
                }
            }
        }
    }
}
