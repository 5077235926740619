/*
 * Code-behind for a careers page that has a toolbar-toggled dropdown menu, an animated banner and
 * a vacancies button. The constructor attaches a tap recognizer to each dropdown row. Each handler
 * plays a short press animation and then pushes a page. The schedule, contact and login handlers
 * first build an address with RegisterDevice from ProjectVariables.regID and deviceType, and then
 * open that address in MainWebviewPage. OnAppearing resets the menu and replays the entrance
 * animations. OnSizeAllocated picks the background image by orientation.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Interfaces;
using System;
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Views {

    public partial class CareersPage : ContentPage, IMenuPage {

        /// <summary>
        /// These helpers are created once in the constructor and shared by all handlers.
        /// </summary>
        RegisterDevice registerDevice;
        OpenWebpageInBrowser openWebpageInBrowser;
        MenuAnimations menuAnimations;

        double width;
        double height;

        public CareersPage() {
            InitializeComponent();

            registerDevice = new RegisterDevice();
            openWebpageInBrowser = new OpenWebpageInBrowser();
            menuAnimations = new MenuAnimations();

            // The dropdown colour is set in code from ProjectVariables, so it matches the app's
            // other menus.
            dropdownStack.BackgroundColor = ProjectVariables.DROPDOWN_MENU_COLOR;

            // Each recognizer is added to its matching ddmenu_ row further down.
            TapGestureRecognizer socialTap = new TapGestureRecognizer();
            socialTap.Tapped += On_ddSocial_Tapped;

            TapGestureRecognizer lunchMenuTap = new TapGestureRecognizer();
            lunchMenuTap.Tapped += On_ddLunchMenu_Tapped;

            TapGestureRecognizer scheduleTap = new TapGestureRecognizer();
            scheduleTap.Tapped += On_ddSchedule_Tapped;

            TapGestureRecognizer contactTap = new TapGestureRecognizer();
            contactTap.Tapped += On_ddContact_Tapped;

            TapGestureRecognizer videoTap = new TapGestureRecognizer();
            videoTap.Tapped += On_ddVideos_Tapped;

            TapGestureRecognizer loginTap = new TapGestureRecognizer();
            loginTap.Tapped += On_ddLogin_Tapped;

            ddmenu_Social.GestureRecognizers.Add(socialTap);
            ddmenu_lunchmenu.GestureRecognizers.Add(lunchMenuTap);
            ddmenu_MySchedule.GestureRecognizers.Add(scheduleTap);
            ddmenu_Contact.GestureRecognizers.Add(contactTap);
            ddmenu_Videos.GestureRecognizers.Add(videoTap);
            ddmenu_Login.GestureRecognizers.Add(loginTap);

            // The toolbar button only flips the dropdown's visibility, so tapping it twice closes
            // the menu again.
            ToolbarItems.Add(new ToolbarItem {
                Icon = "menuBtn.png",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(() => {
                    dropdownStack.IsVisible = !dropdownStack.IsVisible;
                }),
            });

            // Each call adds another recognizer to btnVacancies, so this runs once, from the
            // constructor.
            OnMenuItemPressed();

            copywrite.Text = ProjectVariables.COPYRIGHT;
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            // Hiding the dropdown here means that returning from a pushed page shows the menu
            // closed.
            dropdownStack.IsVisible = false;

            // The banner is hidden before the 500 ms wait and is then passed to FlyIn with 1000.
            // Rotate is called 250 ms after FlyIn is started, because FlyIn is not awaited.
            banner.IsVisible = false;
            await System.Threading.Tasks.Task.Delay(500);
            menuAnimations.FlyIn(banner, 1000);
            await System.Threading.Tasks.Task.Delay(250);
            menuAnimations.Rotate(btnVacancies, 360);
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
        }

        public void OnMainContainerPressed(object sender, EventArgs e) {
            // A tap on the main area closes an open dropdown and does nothing when the dropdown is
            // already closed.
            if (dropdownStack.IsVisible) {
                dropdownStack.IsVisible = false;
            }
        }

        public void OnDropdownItemPressed() {
        }
        private async void On_ddSocial_Tapped(object sender, EventArgs e) {
            // Press feedback shrinks the row to 95% over 50 ms and restores it over 50 ms. Both
            // steps are awaited, so navigation starts only after the animation ends.
            await dd_socialStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_socialStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new SocialPage());
        }
        private async void On_ddLunchMenu_Tapped(object sender, EventArgs e) {
            await dd_lunchStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_lunchStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new MainWebviewPage("https://my.portal.example/LunchMenu"));
        }
        private async void On_ddSchedule_Tapped(object sender, EventArgs e) {
            await dd_scheduleStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_scheduleStack.ScaleTo(1, 50, Easing.CubicIn);
            // The prefix ends in "handle=", and the string that RegisterDevice returns becomes the
            // web view's address.
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.portal.example/Home/MySchedule?handle=",
                ProjectVariables.regID,
                ProjectVariables.deviceType));
        }
        private async void On_ddContact_Tapped(object sender, EventArgs e) {
            await dd_contactStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_contactStack.ScaleTo(1, 50, Easing.CubicIn);
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.portal.example/Home/Contact?handle=",
                ProjectVariables.regID,
                ProjectVariables.deviceType));
        }
        private async void On_ddVideos_Tapped(object sender, EventArgs e) {
            await dd_videoStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_videoStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new VideoPage());
        }
        private async void On_ddLogin_Tapped(object sender, EventArgs e) {
            await dd_loginStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_loginStack.ScaleTo(1, 50, Easing.CubicIn);
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.portal.example/Home/MobileLogin?handle=",
                ProjectVariables.regID,
                ProjectVariables.deviceType));
        }
        public void OnMenuItemPressed() {
            btnVacancies.GestureRecognizers.Add(new TapGestureRecognizer {
                Command = new Command(async () => {
                    await btnVacancies.ScaleTo(0.95, 50, Easing.CubicInOut);
                    await btnVacancies.ScaleTo(1, 50, Easing.CubicIn);
                    // Unlike the dropdown pages, vacancies open in the device's default browser
                    // instead of the in-app web view.
                    openWebpageInBrowser.OpenDefaultBrowser("http://careers.recruiter.example/careers");
                })
            });
        }

        private void RegistrationAndLoadWebpage(string registration) {
            // PushAsync is not awaited, so this method returns before the navigation finishes.
            Navigation.PushAsync(new MainWebviewPage(registration));
        }

        /// <summary>
        /// This runs on every layout size change, including rotation. Example: 800×480 gives width
        /// &gt; height, so the landscape image is used; equal sides use the portrait image.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);

            //if we orient in this, then we can set orientation from there if needed
            this.width = width;
            this.height = height;

            if (width > height) //device is in landscape left/right
            {
                BackgroundImage = "bg_landscape.png";
            } else {
                BackgroundImage = "bg_portrait.png";
            }
        }
    }
}
