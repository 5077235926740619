/*
 * Builds a contact screen with a toggleable dropdown menu of app sections and three tappable logo
 * panels, each leading to a web view page. The constructor wires tap recognizers onto the dropdown
 * labels and, through OnMenuItemPressed, onto the three logo stacks. Every handler plays a short
 * press-scale animation before pushing a new page onto the navigation stack. Four dropdown entries
 * first pass a base address, the registration ID and the device type to RegisterDevice, then open
 * the string it returns. OnAppearing resets and replays the entry animations each time the page
 * shows, and OnSizeAllocated switches the background and stack orientations by device shape and
 * idiom.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MyJallero_Crossplatform.Views
{
    /// <summary>
    /// A page containing three Jallero references.
    /// </summary>
    public partial class ContactPage : ContentPage, IMenuPage
    {
        //The variables to access those reusable helper classes.
        RegisterDevice registerDevice; //accesses the remote API c# helper class.
        /// <summary>
        /// Used only by OnAppearing, for the banner fly-in and the logo rotations; created once in
        /// the constructor.
        /// </summary>
        MenuAnimations menuAnimations; //access the menu page helper class.

        /// <summary>
        /// Last size handed to OnSizeAllocated; it is written there and nowhere else in this class.
        /// </summary>
        double width;
        double height;

        public ContactPage()
        {
            InitializeComponent();

            // Both helpers are created before any handler or OnAppearing can use them; those
            // callers do not check for null.
            registerDevice = new RegisterDevice();
            menuAnimations = new MenuAnimations();


            dropdownStack.BackgroundColor = ProjectVariables.DROPDOWN_MENU_COLOR;

            // The single toolbar button flips the dropdown between shown and hidden;
            // OnMainContainerPressed and OnAppearing can only close it.
            ToolbarItems.Add(new ToolbarItem
            {
                Icon = "menuBtn.png",
                Order = ToolbarItemOrder.Primary,
                Command = new Command(() =>
                {
                    dropdownStack.IsVisible = !dropdownStack.IsVisible;
                })
            });



            // Each dropdown label gets its own recognizer, and each recognizer is tied to one
            // handler below.
            var home_gesture = new TapGestureRecognizer();
            var social_gesture = new TapGestureRecognizer();
            var lunch_gesture = new TapGestureRecognizer();
            var schedule_gesture = new TapGestureRecognizer();
            var contact_gesture = new TapGestureRecognizer();
            var video_gesture = new TapGestureRecognizer();
            var login_gesture = new TapGestureRecognizer();
            home_gesture.Tapped += On_ddHome_Tapped;
            social_gesture.Tapped += On_ddSocial_Tapped;
            lunch_gesture.Tapped += On_ddLunchMenu_Tapped;
            schedule_gesture.Tapped += On_ddSchedule_Tapped;
            contact_gesture.Tapped += On_ddContact_Tapped;
            video_gesture.Tapped += On_ddVideos_Tapped;
            login_gesture.Tapped += On_ddLogin_Tapped;
            ddmenu_Home.GestureRecognizers.Add(home_gesture);
            ddmenu_Social.GestureRecognizers.Add(social_gesture);
            ddmenu_lunchmenu.GestureRecognizers.Add(lunch_gesture);
            ddmenu_MySchedule.GestureRecognizers.Add(schedule_gesture);
            ddmenu_Contact.GestureRecognizers.Add(contact_gesture);
            ddmenu_Videos.GestureRecognizers.Add(video_gesture);
            ddmenu_Login.GestureRecognizers.Add(login_gesture);


            // Device.OnPlatform runs only the action for the current platform, so iOS gets custom
            // font families here. Android instead gets the bold attributes in the next block, and
            // Windows Phone gets neither.
            Device.OnPlatform(iOS: () => {
                ddmenu_Social.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                ddmenu_Videos.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                ddmenu_MySchedule.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                ddmenu_lunchmenu.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                ddmenu_Contact.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                ddmenu_Login.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                ddmenu_Home.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                lbl_careers.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                lbl_dutyManagers.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                lbl_feedback.FontFamily = ProjectVariables.IOS_FONT_BOLD;
                copywrite.FontFamily = ProjectVariables.IOS_FONT_DEMI;
            },
               Android: () => { },
               WinPhone: () => { });


            Device.OnPlatform(Android: () => {
                lbl_careers.FontAttributes = FontAttributes.Bold;
                lbl_dutyManagers.FontAttributes = FontAttributes.Bold;
                lbl_feedback.FontAttributes = FontAttributes.Bold;
            },
               WinPhone: () => { },
               iOS: () => { });

            //attach the gesture recognizers.
            //..At the end, add gesture animations...
            OnMenuItemPressed();


            copywrite.Text = ProjectVariables.COPYRIGHT;
        }

        protected override async void OnAppearing()
        { 
            base.OnAppearing();
            // Closing the menu and hiding the banner on every appearance, including a return from
            // a pushed page, lets the banner fly in again from hidden.
            dropdownStack.IsVisible = false;
            banner.IsVisible = false;
            await Task.Delay(500);

            //The banner flies in
            menuAnimations.FlyIn(banner, 1000);
            // The fly-in call is not awaited, so after this 250 ms pause the three logo rotations
            // start while the banner is still moving.
            await Task.Delay(250);

            //The three logos rotate on page load
            menuAnimations.Rotate(btnFeedback, 360);
            menuAnimations.Rotate(btnDutyManagers, 360);
            menuAnimations.Rotate(btnCareers, 360);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The three logo taps show lblLoading before navigating; clearing it here means it is
            // already hidden when the user comes back to this page.
            lblLoading.IsVisible = false;
        }

        public void OnMainContainerPressed(object sender, EventArgs e)
        {
            // Tapping the main area closes an open dropdown and does nothing when it is already
            // closed.
            if (dropdownStack.IsVisible)
            {
                dropdownStack.IsVisible = false;
            }
        }

        public void OnDropdownItemPressed()
        {
        }





        
        private async void On_ddHome_Tapped(object sender, EventArgs e)
        {
            // Press feedback shrinks the item to 95% over 50 ms, then restores it over another 50
            // ms. Both steps are awaited, so navigation starts after about 100 ms.
            await dd_homeStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_homeStack.ScaleTo(1, 50, Easing.CubicIn);

            await Navigation.PushAsync(new MainPage());
        }

        private async void On_ddSocial_Tapped(object sender, EventArgs e)
        {
            await dd_socialStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_socialStack.ScaleTo(1, 50, Easing.CubicIn);

            await Navigation.PushAsync(new SocialPage());
        }

        private async void On_ddLunchMenu_Tapped(object sender, EventArgs e)
        {
            await dd_lunchStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_lunchStack.ScaleTo(1, 50, Easing.CubicIn);

            await Navigation.PushAsync(new MainWebviewPage("https://intranet.example/LunchMenu"));
        }

        private async void On_ddSchedule_Tapped(object sender, EventArgs e)
        {
            await dd_scheduleStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_scheduleStack.ScaleTo(1, 50, Easing.CubicIn);

            // The schedule, contact, videos and login entries all build their page address through
            // RegisterDevice, using the shared registration ID and device type from
            // ProjectVariables.
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://intranet.example/Home/MySchedule?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        private async void On_ddContact_Tapped(object sender, EventArgs e)
        {
            await dd_contactStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_contactStack.ScaleTo(1, 50, Easing.CubicIn);

            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://intranet.example/Home/Contact?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        private async void On_ddVideos_Tapped(object sender, EventArgs e)
        {
            await dd_videoStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_videoStack.ScaleTo(1, 50, Easing.CubicIn);

            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://intranet.example/Home/Videos?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        private async void On_ddLogin_Tapped(object sender, EventArgs e)
        {
            await dd_loginStack.ScaleTo(.95, 50, Easing.CubicInOut);
            await dd_loginStack.ScaleTo(1, 50, Easing.CubicIn);

            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://intranet.example/Home/MobileLogin?handle=", ProjectVariables.regID, ProjectVariables.deviceType));
        }

        //Implementation for Interface. Attaches listner event to the three entry
        //..points to JalleroMy Webpages and then triggers their animations as well
        public void OnMenuItemPressed()
        {
            //On feedback section tapped, bubble the click up as a gesture to panel.
            var feedback_section_tap = new TapGestureRecognizer();
            // The loading label appears before the press animation and stays visible until
            // OnDisappearing hides it once the pushed page covers this one.
            feedback_section_tap.Command = new Command(async () => {

                //show the loading
                lblLoading.IsVisible = true;
                await btnFeedback.ScaleTo(.95, 50, Easing.CubicInOut);
                await btnFeedback.ScaleTo(1, 50, Easing.CubicIn);

                await Navigation.PushAsync(new MainWebviewPage("https://intranet.example/Home/FeedBack"));
            });
            btnFeedbackStack.GestureRecognizers.Add(feedback_section_tap);

            var duty_manager_section_tap = new TapGestureRecognizer();
            duty_manager_section_tap.Command = new Command(async () => {

                //show the loading
                lblLoading.IsVisible = true;
                await btnDutyManagers.ScaleTo(.95, 50, Easing.CubicInOut);
                await btnDutyManagers.ScaleTo(1, 50, Easing.CubicIn);
                await Navigation.PushAsync(new MainWebviewPage("https://intranet.example/DutyManager/Details"));
            });
            btnDutyManagerStack.GestureRecognizers.Add(duty_manager_section_tap);

            var careers_section_tap = new TapGestureRecognizer();
            careers_section_tap.Command = new Command(async () => {

                //show the loading
                lblLoading.IsVisible = true;
                await btnCareers.ScaleTo(.95, 50, Easing.CubicInOut);
                await btnCareers.ScaleTo(1, 50, Easing.CubicIn);
                await Navigation.PushAsync(new MainWebviewPage("https://intranet.example/Home/MyCareer"));
            });
            btnCareersStack.GestureRecognizers.Add(careers_section_tap);
        }

        /// <summary>
        /// Shared by four dropdown handlers, it uses the registration string as the web view
        /// address as is. The push is not awaited, so this method returns before navigation
        /// completes.
        /// </summary>
        private void RegistrationAndLoadWebpage(string registration)
        {
            Navigation.PushAsync(new MainWebviewPage(registration));
        }


        //Called to determine if the device is in landscaping or potrait mode. The device's size
        //has been allocated by the operating system.
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            this.width = width;
            this.height = height;

            // Only a strictly wider size counts as landscape, so a square size takes the portrait
            // branch. For example, a phone at 800 by 480 gets the landscape image, with a vertical
            // outerStack and a horizontal topStack.
            if (width > height)
            {
                BackgroundImage = "bg_landscape.png";

                // Tablets use horizontal stacks in both orientations, so only phones change their
                // layout when rotated.
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    outerStack.Orientation = StackOrientation.Horizontal;
                    topStack.Orientation = StackOrientation.Horizontal;
                }
                else
                {
                    outerStack.Orientation = StackOrientation.Vertical;
                    topStack.Orientation = StackOrientation.Horizontal;
                }

            }
            else
            {
                BackgroundImage = "bg_portrait.png";
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    outerStack.Orientation = StackOrientation.Horizontal;
                    topStack.Orientation = StackOrientation.Horizontal;
                }
                else
                {
                    // In phone portrait both stacks are vertical, which is the only case where
                    // topStack is not horizontal.
                    outerStack.Orientation = StackOrientation.Vertical;
                    topStack.Orientation = StackOrientation.Vertical;
                }
            }
        }
    }
}
