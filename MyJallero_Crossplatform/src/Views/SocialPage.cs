/*
 * Builds a page with a dropdown menu and four animated tiles, and handles navigation from them.
 * The constructor wires tap recognizers to the dropdown labels and, through OnMenuItemPressed, to
 * the tiles. It also sets fonts for each platform. Dropdown taps push another page, and three of
 * them first get a page address from RegisterDevice. Two tiles ask before opening an external
 * browser. The shared lblLoading label is shown when a tile is tapped and hidden again by
 * OnDisappearing or OnOpenDefaultBrowser. OnAppearing replays the entrance animation, and
 * OnSizeAllocated switches the stack orientations and background by page shape and device idiom.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Interfaces;
using MyJallero_Crossplatform.Views;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Views
{
    public partial class SocialPage : ContentPage, IMenuPage
    {
        /// <summary>
        /// Its RegisterDeviceWithRemoteNotificationService returns the address string that the
        /// schedule, contact and login items pass on to MainWebviewPage.
        /// </summary>
        RegisterDevice registerDevice;
        /// <summary>
        /// Used only in OnAppearing, for the banner fly-in and the tile rotations.
        /// </summary>
        MenuAnimations menuAnimations;

        //Dynamically sizing the pages:
        private double width;
        /// <summary>
        /// These hold the last allocated size and start at 0. The first real allocation therefore
        /// always differs and applies a layout, and later calls with an unchanged size are ignored.
        /// </summary>
        private double height;

        public SocialPage()
        {
            // This must run before anything else in the constructor, because it creates the named
            // elements (dropdownStack, the ddmenu labels, the tiles) that the following lines use.
            InitializeComponent();

            // instantiate the connectivity and registration helper
            registerDevice = new RegisterDevice();

            // instantiate animation helper for the menu items
            menuAnimations = new MenuAnimations();

            // style the dropdown menu:
            dropdownStack.BackgroundColor = ProjectVariables.DROPDOWN_MENU_COLOR;

            // create and attach a hamburger icon to the toolbaritems that will control the menu  
            ToolbarItems.Add(new ToolbarItem
            {
                Icon = "menuBtn.png",
                Command = new Command(() => dropdownStack.IsVisible = !dropdownStack.IsVisible),
                Order = ToolbarItemOrder.Primary,
            });

            //-------dropdown menu items:
            var tap_to_home = new TapGestureRecognizer();
            // Each dropdown label gets its own recognizer, and each handler animates its own row
            // before navigating.
            tap_to_home.Tapped += On_ddHome_Tapped;
            var tap_to_social = new TapGestureRecognizer();
            tap_to_social.Tapped += On_ddSocial_Tapped;
            var tap_to_lunch = new TapGestureRecognizer();
            tap_to_lunch.Tapped += On_ddLunchMenu_Tapped;
            var tap_to_schedule = new TapGestureRecognizer();
            tap_to_schedule.Tapped += On_ddSchedule_Tapped;
            var tap_to_contact = new TapGestureRecognizer();
            tap_to_contact.Tapped += On_ddContact_Tapped;
            var tap_to_video = new TapGestureRecognizer();
            tap_to_video.Tapped += On_ddVideos_Tapped;
            var tap_to_login = new TapGestureRecognizer();
            tap_to_login.Tapped += On_ddLogin_Tapped;

            // The recognizers are added once here. Adding them again would make one tap run its
            // handler twice.
            ddmenu_Home.GestureRecognizers.Add(tap_to_home);
            ddmenu_Social.GestureRecognizers.Add(tap_to_social);
            ddmenu_lunchmenu.GestureRecognizers.Add(tap_to_lunch);
            ddmenu_MySchedule.GestureRecognizers.Add(tap_to_schedule);
            ddmenu_Contact.GestureRecognizers.Add(tap_to_contact);
            ddmenu_Videos.GestureRecognizers.Add(tap_to_video);
            ddmenu_Login.GestureRecognizers.Add(tap_to_login);

            // platform specific stuff:
            Device.OnPlatform(
                iOS: () =>
                {
                    ddmenu_Social.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                    ddmenu_Videos.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                    ddmenu_MySchedule.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                    ddmenu_lunchmenu.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                    ddmenu_Contact.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                    ddmenu_Login.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                    ddmenu_Home.FontFamily = ProjectVariables.IOS_FONT_DEMI;

                    lbl_events.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                    lbl_social.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                    lbl_jallero.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                    lbl_jalleroNews.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                    copywrite.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                },
                Android: () =>
                {
                    // Android keeps its default font family and only bolds the four tile headings.
                    lbl_events.FontAttributes = FontAttributes.Bold;
                    lbl_social.FontAttributes = FontAttributes.Bold;
                    lbl_jallero.FontAttributes = FontAttributes.Bold;
                    lbl_jalleroNews.FontAttributes = FontAttributes.Bold;
                });

            // add gesture recogniez:
            OnMenuItemPressed();

            //Set copywrite version:
            copywrite.Text = ProjectVariables.COPYRIGHT;
        }

        /// <summary>
        /// This runs on every appearance, including a return from a pushed page, so the entrance
        /// animation replays each time. Timeline: the menu and banner are hidden at once, the
        /// banner fly-in starts after 500 ms, and the four tile icons start a 360-degree rotation
        /// 250 ms after that. None of the animation calls is awaited.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // hide everything:
            dropdownStack.IsVisible = false;
            // Hiding the banner here resets it before each fly-in.
            banner.IsVisible = false;

            // wait 0.5 seconds:
            await Task.Delay(500);

            // play animation:
            menuAnimations.FlyIn(banner, 1000);
            await Task.Delay(250);
            menuAnimations.Rotate(btnEvents, 360);
            menuAnimations.Rotate(btnJalleroSocial, 360);
            menuAnimations.Rotate(btnJallero, 360);
            menuAnimations.Rotate(btnJalleroNews, 360);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The tile handlers show lblLoading before pushing a page, and nothing else hides it
            // after navigation. Clearing it here means the label is gone when the user comes back.
            lblLoading.IsVisible = false;
        }


        /*on OnMainContainerPressed
        * ===========================================================================================*/

        public void OnMainContainerPressed(object sender, EventArgs e)
        {
            // Tapping outside the menu only closes the dropdown. If it is already closed, nothing
            // happens.
            if (dropdownStack.IsVisible)
            {
                dropdownStack.IsVisible = false;
            }
        }

        public void OnDropdownItemPressed()
        {

        }

        //Dropdown menu | = items:
        private async void On_ddHome_Tapped(object sender, EventArgs e)
        {
            // Press feedback shrinks the row to 95% over 50 ms and restores it over 50 ms.
            // Awaiting both steps means navigation starts only after about 100 ms of animation.
            await dd_homeStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_homeStack.ScaleTo(1, 50, Easing.CubicIn);

            // open page:
            await Navigation.PushAsync(new MainPage());
        }
        /// <summary>
        /// This pushes a fresh instance of this same page type onto the navigation stack. Its
        /// constructor and OnAppearing run again.
        /// </summary>
        private async void On_ddSocial_Tapped(object sender, EventArgs e)
        {
            await dd_socialStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_socialStack.ScaleTo(1, 50, Easing.CubicIn);

            // open page:
            await Navigation.PushAsync(new SocialPage());
        }

        /// <summary>
        /// The lunch menu opens a fixed address in the in-app webview, with no device registration
        /// step.
        /// </summary>
        private async void On_ddLunchMenu_Tapped(object sender, EventArgs e)
        {
            await dd_lunchStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_lunchStack.ScaleTo(1, 50, Easing.CubicIn);

            // open webpage:
            await Navigation.PushAsync(new MainWebviewPage("https://my.jallero.example/LunchMenu"));
        }


        /// <summary>
        /// The schedule address comes from RegisterDevice, built from a base address ending in a
        /// handle parameter plus ProjectVariables.regID and deviceType. The result is then loaded
        /// in the webview.
        /// </summary>
        private async void On_ddSchedule_Tapped(object sender, EventArgs e)
        {
            await dd_scheduleStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_scheduleStack.ScaleTo(1, 50, Easing.CubicIn);

            // open webpage:
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.jallero.example/Home/MySchedule?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        /// <summary>
        /// Same path as the schedule item, with a different base address.
        /// </summary>
        private async void On_ddContact_Tapped(object sender, EventArgs e)
        {
            await dd_contactStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_contactStack.ScaleTo(1, 50, Easing.CubicIn);

            // open webpage:
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.jallero.example/Home/Contact?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        /// <summary>
        /// Videos opens a native page rather than a webview.
        /// </summary>
        private async void On_ddVideos_Tapped(object sender, EventArgs e)
        {
            await dd_videoStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_videoStack.ScaleTo(1, 50, Easing.CubicIn);

            // open page:
            await Navigation.PushAsync(new VideoPage());
        }

        /// <summary>
        /// Login follows the same registration-then-webview path as schedule and contact.
        /// </summary>
        private async void On_ddLogin_Tapped(object sender, EventArgs e)
        {
            await dd_loginStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_loginStack.ScaleTo(1, 50, Easing.CubicIn);

            // open webpage:
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.jallero.example/Home/MobileLogin?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        //On MenuItem pressed:
        //:::::::::::::::::::::::::::::::::::::::::::::::::
        public void OnMenuItemPressed()
        {
            // The constructor calls this once. Calling it again would stack duplicate recognizers
            // on each tile.
            btnEventStack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {

                    // The loading label is shown before the scale animation, so feedback appears
                    // at once. OnDisappearing hides it once the pushed page covers this one.
                    lblLoading.IsVisible = true;
                    await btnEvents.ScaleTo(0.95, 50, Easing.CubicInOut);
                    await btnEvents.ScaleTo(1, 50, Easing.CubicIn);

                    await Navigation.PushAsync(new EventsPage());

                })
            });

            btnJalleroSocialStack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {

                    lblLoading.IsVisible = true;
                    await btnJalleroSocial.ScaleTo(0.95, 50, Easing.CubicInOut);
                    await btnJalleroSocial.ScaleTo(1, 50, Easing.CubicIn);

                    // Like the events tile, this pushes a native page, so OnDisappearing later
                    // clears lblLoading.
                    await Navigation.PushAsync(new JalleroSocialPage());

                })
            });

            btnJalleroStack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    lblLoading.IsVisible = true;

                    await btnJallero.ScaleTo(0.95, 50, Easing.CubicInOut);
                    await btnJallero.ScaleTo(1, 50, Easing.CubicIn);

                    // External links stay on this page, so OnDisappearing never fires. lblLoading
                    // is passed along so OpenDefaultBrowser can hide it after the dialog.
                    OpenDefaultBrowser("https://myuat.jallero.example/Home/MyJalleroLink", lblLoading);
                })
            });

            btnJalleroNewsStack.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    lblLoading.IsVisible = true;

                    await btnJalleroNews.ScaleTo(0.95, 50, Easing.CubicInOut);
                    await btnJalleroNews.ScaleTo(1, 50, Easing.CubicIn);

                    // Same confirm-then-browser path as the tile above, with its own link.
                    OpenDefaultBrowser("https://myuat.jallero.example/Home/MyJalleroNewsLink", lblLoading);
                })
            });
        }

        // navigate to Webview:
        private void RegistrationAndLoadWebpage(string registration)
        {
            // open webpage:
            Navigation.PushAsync(new MainWebviewPage(registration));

        }

        // load OpenDefaultBrowser
        public async void OpenDefaultBrowser(string url, Label loadingMessage)
        {
            // DisplayAlert resolves to true for "Yes" and false for "No". The address is shown on
            // its own line in the message.
            var result = await DisplayAlert("Open Browser", "Do you want to open\n" + url + "\nin external browser?", "Yes", "No");

            // if the user wants to, open the site in the external browser
            if (result == true)
            {
                // The system opens the address outside the app while this page stays on screen.
                Device.OpenUri(new Uri(url));
            }

            // either way remove loading message
            loadingMessage.IsVisible = false;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call runs first, so the normal layout pass still happens even when the size
            // is unchanged.
            base.OnSizeAllocated(width, height);

            // check if the page size changed (rotation):
            if (width != this.width || height != this.height)
            {
                this.width = width;
                this.height = height;

                // Width greater than height counts as landscape, so 1024x768 takes this branch. A
                // square size counts as portrait.
                if (width > height)
                {
                    BackgroundImage = "bg_landscape.png";

                    // Tablets get horizontal outer and top stacks in both orientations. Only the
                    // background image changes between orientations.
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        // the bigger screens
                        outerStack.Orientation = StackOrientation.Horizontal;
                        topStack.Orientation = StackOrientation.Horizontal;
                    }
                    else
                    {
                        // On a phone in landscape, the outer stack is vertical and the top stack
                        // is horizontal.
                        outerStack.Orientation = StackOrientation.Vertical;
                        topStack.Orientation = StackOrientation.Horizontal;
                    }
                }
                else
                {
                    BackgroundImage = "bg_portrait.png";

                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                        // the bigger screens
                        outerStack.Orientation = StackOrientation.Horizontal;
                        topStack.Orientation = StackOrientation.Horizontal;
                    }
                    else
                    {
                        // On a phone in portrait, both stacks are vertical.
                        outerStack.Orientation = StackOrientation.Vertical;
                        topStack.Orientation = StackOrientation.Vertical;
                    }
                }
            }
        }

    }
}
