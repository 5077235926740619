/*
 * Shows a list of upcoming events fetched from a REST service, plus a dropdown menu that navigates
 * to other pages. The constructor wires each dropdown label to its own tap handler, picks the
 * tablet or phone list view by device idiom, and starts the data load without awaiting it. The
 * load drops events whose end date has passed, binds the rest to the visible list, and attaches a
 * selection handler that opens a detail page for the tapped event. The schedule, contact and login
 * entries push a MainWebviewPage with the string returned by RegisterDevice for a base address,
 * ProjectVariables.regID and ProjectVariables.deviceType.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Views
{
    public partial class EventsPage : ContentPage, IMenuPage
    {
        /// <summary>
        /// One instance, created in the constructor, serves the schedule, contact and login taps.
        /// </summary>
        private RegisterDevice registerDevice;
        private MenuAnimations menuAnimations;
        /// <summary>
        /// The last size passed to OnSizeAllocated.
        /// </summary>
        double width, height;

        /// <summary>
        /// Stays null until the fetch in PopulateTableWithData succeeds. If parsing fails partway
        /// through, it holds only the events added before the failure.
        /// </summary>
        List<EventItems> upcomingEvents;

        public EventsPage()
        {
            InitializeComponent();
            registerDevice = new RegisterDevice();
            menuAnimations = new MenuAnimations();

            dropdownStack.BackgroundColor = ProjectVariables.DROPDOWN_MENU_COLOR;

            // Each label gets its own recognizer, so each tap reaches its own handler.
            var tapGestureRecognizer_ddHome = new TapGestureRecognizer();
            var tapGestureRecognizer_ddSocial = new TapGestureRecognizer();
            var tapGestureRecognizer_ddLunchMenu = new TapGestureRecognizer();
            var tapGestureRecognizer_ddSchedule = new TapGestureRecognizer();
            var tapGestureRecognizer_ddContact = new TapGestureRecognizer();
            var tapGestureRecognizer_ddVideos = new TapGestureRecognizer();
            var tapGestureRecognizer_ddLogin = new TapGestureRecognizer();

            tapGestureRecognizer_ddHome.Tapped += On_ddHome_Tapped;
            tapGestureRecognizer_ddSocial.Tapped += On_ddSocial_Tapped;
            tapGestureRecognizer_ddLunchMenu.Tapped += On_ddLunchMenu_Tapped;
            tapGestureRecognizer_ddSchedule.Tapped += On_ddSchedule_Tapped;
            tapGestureRecognizer_ddContact.Tapped += On_ddContact_Tapped;
            tapGestureRecognizer_ddVideos.Tapped += On_ddVideos_Tapped;
            tapGestureRecognizer_ddLogin.Tapped += On_ddLogin_Tapped;

            ddmenu_Home.GestureRecognizers.Add(tapGestureRecognizer_ddHome);
            ddmenu_Social.GestureRecognizers.Add(tapGestureRecognizer_ddSocial);
            ddmenu_lunchmenu.GestureRecognizers.Add(tapGestureRecognizer_ddLunchMenu);
            ddmenu_MySchedule.GestureRecognizers.Add(tapGestureRecognizer_ddSchedule);
            ddmenu_Contact.GestureRecognizers.Add(tapGestureRecognizer_ddContact);
            ddmenu_Videos.GestureRecognizers.Add(tapGestureRecognizer_ddVideos);
            ddmenu_Login.GestureRecognizers.Add(tapGestureRecognizer_ddLogin);

            // The toolbar button only toggles the dropdown. OnAppearing hides it again each time
            // the page shows.
            ToolbarItems.Add(new ToolbarItem { Icon = "menuBtn.png", Order = ToolbarItemOrder.Primary, Command = new Command(() => {

                dropdownStack.IsVisible = !dropdownStack.IsVisible;

            } ) });

            // Only one of the two list views is visible. PopulateTableWithData binds data using
            // the same idiom test, so the two checks must stay in agreement or the data goes to a
            // hidden list.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                listView_Large.IsVisible = true;
                listView_Normal.IsVisible = false;
            }

            else
            {
                listView_Normal.IsVisible = true;
                listView_Large.IsVisible = false;
            }

            lblLoading.Text = "Loading...";
            copywrite.Text = "© 2016 - Example Corp. v1.3.0.1.";

            // Only iOS changes the fonts here; other platforms keep the fonts set in XAML.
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

                    copywrite.FontFamily = ProjectVariables.IOS_FONT_DEMI;
                }
            );

            // Not awaited, so the constructor returns before any events arrive.
            PopulateTableWithData();
        }

        /// <summary>
        /// Runs on every appearance, including a return from a pushed page. The banner is hidden at
        /// once, then after a 500 ms wait FlyIn is called on it with 1000, so the animation replays
        /// each time.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            banner.IsVisible = false;
            dropdownStack.IsVisible = false;

            Device.OnPlatform(
                iOS: () =>
                {
                    listView_Normal.BackgroundColor = ProjectVariables.PRIMARY_COLOR;
                }
            );

            await Task.Delay(500);
            menuAnimations.FlyIn(banner, 1000);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public void OnMainContainerPressed(object sender, EventArgs e)
        {
        }

        public void OnDropdownItemPressed()
        {
        }

        /// <summary>
        /// Each menu handler shrinks its row to 0.95 scale over 50 ms, then restores it over 50 ms.
        /// Both steps are awaited, so the roughly 100 ms press effect finishes before navigation
        /// starts.
        /// </summary>
        private async void On_ddHome_Tapped(object sender, EventArgs e)
        {
            await dd_homeStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_homeStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new MainPage());
        }

        private async void On_ddSocial_Tapped(object sender, EventArgs e)
        {
            await dd_socialStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_socialStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new SocialPage());
        }

        private async void On_ddLunchMenu_Tapped(object sender, EventArgs e)
        {
            await dd_lunchStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_lunchStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new MainWebviewPage("https://portal.example/LunchMenu"));
        }

        private async void On_ddSchedule_Tapped(object sender, EventArgs e)
        {
            await dd_scheduleStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_scheduleStack.ScaleTo(1, 50, Easing.CubicIn);

            // The registration string is computed synchronously when the animation ends, then
            // handed to RegistrationAndLoadWebpage as the page address.
            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://portal.example/Home/MySchedule?handle=",
                                                                                                  ProjectVariables.regID,
                                                                                                  ProjectVariables.deviceType));
        }

        private async void On_ddContact_Tapped(object sender, EventArgs e)
        {
            await dd_contactStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_contactStack.ScaleTo(1, 50, Easing.CubicIn);

            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://portal.example/Home/Contact?handle=",
                                                                                                  ProjectVariables.regID,
                                                                                                  ProjectVariables.deviceType));
        }

        private async void On_ddVideos_Tapped(object sender, EventArgs e)
        {
            await dd_videoStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_videoStack.ScaleTo(1, 50, Easing.CubicIn);
            await Navigation.PushAsync(new VideoPage());
        }

        private async void On_ddLogin_Tapped(object sender, EventArgs e)
        {
            await dd_loginStack.ScaleTo(0.95, 50, Easing.CubicInOut);
            await dd_loginStack.ScaleTo(1, 50, Easing.CubicIn);

            RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://portal.example/Home/MobileLogin?handle=",
                                                                                                  ProjectVariables.regID,
                                                                                                  ProjectVariables.deviceType));
        }

        public void OnMenuItemPressed()
        {

        }

        /// <summary>
        /// Adds a new ItemSelected handler on each call. PopulateTableWithData runs once from the
        /// constructor, so one handler is attached. The index comes from listview.ItemsSource but
        /// is used on the upcomingEvents argument; both are the same list when called from
        /// PopulateTableWithData. For example, tapping the third row gives index 2 and reads
        /// upcomingEvents[2].
        /// </summary>
        public void OnListItemPressed(ListView listview, List<EventItems> upcomingEvents)
        {
            listview.ItemSelected += (sender, e) =>
            {
                // Clearing the selection below raises this again with no item.
                if (e.SelectedItem == null)
                    return;

                // The cast throws if ItemsSource is not a List<EventItems>.
                var index = ((List<EventItems>)listview.ItemsSource).IndexOf(e.SelectedItem as EventItems);
                string title = upcomingEvents[index].Title;
                string description = upcomingEvents[index].EventDescription;
                string location = upcomingEvents[index].EventLocation;
                string startTime = upcomingEvents[index].EventStartTime;
                string endTime = upcomingEvents[index].EventEndTime;
                string id = upcomingEvents[index].RowKey;

                // RowKey is passed with spaces encoded as %20, so it can be placed in a URL. No
                // other characters are encoded. The selection is cleared first, so the same event
                // opens again when tapped after coming back.
                listview.SelectedItem = null;
                // PushAsync is not awaited inside the handler.
                Navigation.PushAsync(new EventsWebviewPage(title, description, location, startTime, endTime, ReplaceString(id, " ", "%20")));
            };
        }

        /// <summary>
        /// Not awaited, so the caller does not wait for the push to complete.
        /// </summary>
        private void RegistrationAndLoadWebpage(string registration)
        {
            Navigation.PushAsync(new MainWebviewPage(registration));
        }

        /// <summary>
        /// Loads events from the REST service and keeps only those whose end date is not before
        /// today. Called without await from the constructor, so it finishes after the page is built;
        /// until then lblLoading shows "Loading...".
        /// </summary>
        private async void PopulateTableWithData()
        {
            try
            {
                var restService = new RestService();
                // Any failure from the fetch, or from the date parsing below, jumps to the catch
                // block.
                var events = await restService.GetEventItemsAsync();

                // The list is created only after the fetch returns, so a failed fetch leaves
                // upcomingEvents null.
                this.upcomingEvents = new List<EventItems>();

                for (int i = 0; i < events.Count; i++)
                {
                    var eventEndTime = events[i].EventEndTime;
                    // Only the text before the first 'T' is used, split on '-' into year, month
                    // and day, so the time of day is ignored. If there is no 'T', the whole string
                    // is split. Fewer than three parts throws IndexOutOfRangeException, and
                    // non-numeric parts throw FormatException. Both are caught below, and any
                    // events added earlier are kept.
                    var dateParts = eventEndTime.Split('T')[0].Split('-');

                    var year = dateParts[0];
                    var month = dateParts[1];
                    var day = dateParts[2];

                    var date = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), 0, 0, 0);
                    // Today's date at local midnight, read again on each pass.
                    var todayDate = DateTime.Today;

                    // Compares that midnight with today's midnight, so an event ending later
                    // today is kept.
                    if (DateTime.Compare(date, todayDate) >= 0)
                    {
                        this.upcomingEvents.Add(events[i]);
                    }
                }
            }

            catch (Exception e)
            {
                // After the alert, execution continues below, so the page still updates the label
                // and binds whatever list exists.
                await DisplayAlert("Something bad has happened", "Can't retrieve any events at the moment, please check your internet connection.", "Okay");
            }

            // The list is null when the fetch failed and empty when no event ends today or later.
            // Both cases show the same message, and lblLoading stays visible.
            if (upcomingEvents == null || upcomingEvents.Count == 0)
                lblLoading.Text = "\tLooks like theres no events coming up.\n\tPlease check again later.";

            else
                lblLoading.IsVisible = false;

            // Repeats the constructor's idiom test, so the data and the selection handler go to
            // the list that is visible. A null list is bound as-is.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                listView_Large.ItemsSource = upcomingEvents;
                OnListItemPressed(listView_Large, upcomingEvents);
            }

            else
            {
                listView_Normal.ItemsSource = upcomingEvents;
                OnListItemPressed(listView_Normal, upcomingEvents);
            }
        }

        /// <summary>
        /// Replaces every occurrence of the search text. A null RowKey throws here, inside the
        /// selection handler.
        /// </summary>
        private string ReplaceString(string str, string replace, string replaceWith)
        {
            return str.Replace(replace, replaceWith);
        }

        /// <summary>
        /// Called whenever the page's layout size changes, including on rotation. Width greater
        /// than height counts as landscape; a square size takes the portrait branch.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            this.width = width;
            this.height = height;

            if (width > height) //Landscape
            {
                // iOS uses the same color in both orientations; only Android swaps the background
                // image.
                Device.OnPlatform(
                    iOS: () =>
                    {
                        BackgroundColor = ProjectVariables.PRIMARY_COLOR;
                    },
                    Android: () =>
                    {
                        BackgroundImage = "bg_landscape.png";
                    }
                );

            }

            else
            {
                Device.OnPlatform(
                    iOS: () =>
                    {
                        BackgroundColor = ProjectVariables.PRIMARY_COLOR;
                    },
                    Android: () =>
                    {
                        BackgroundImage = "bg_portrait.png";
                    }
                 );
            }
        }
    }
}
