using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Interfaces;

namespace MyJallero_Crossplatform.Views
{
    public partial class VideoPage : ContentPage, IMenuPage
    {
		/// <summary>
		/// Supplies the web address for the schedule, contact and login entries, built from a base
		/// address, ProjectVariables.regID and ProjectVariables.deviceType.
		/// </summary>
		private RegisterDevice registerDevice;
		/// <summary>
		/// Runs the banner fly-in and button rotations each time the page appears.
		/// </summary>
		private MenuAnimations menuAnimations;

		/// <summary>
		/// Last size given to OnSizeAllocated; the shown code only writes these values.
		/// </summary>
		double width = 0;
		double height = 0;

		public VideoPage ()
		{
			// Must run before the statements below, because dropdownStack, the ddmenu labels and
			// the buttons are created from the XAML here.
			InitializeComponent ();
			registerDevice = new RegisterDevice();
			menuAnimations = new MenuAnimations();
			dropdownStack.BackgroundColor = ProjectVariables.DROPDOWN_MENU_COLOR;
			//setup tapGesture for each label in drop down menu
			var homeTap = new TapGestureRecognizer();
			// Each drop-down label gets its own recognizer. Its handler animates the matching
			// stack and then navigates.
			homeTap.Tapped += On_ddHome_Tapped;
			ddmenu_Home.GestureRecognizers.Add (homeTap);

			var socialTap = new TapGestureRecognizer();
			socialTap.Tapped += On_ddSocial_Tapped;
			ddmenu_Social.GestureRecognizers.Add (socialTap);

			var lunchMenuTap = new TapGestureRecognizer();
			lunchMenuTap.Tapped += On_ddLunchMenu_Tapped;
			ddmenu_lunchmenu.GestureRecognizers.Add (lunchMenuTap);

			var scheduleTap = new TapGestureRecognizer();
			scheduleTap.Tapped += On_ddSchedule_Tapped;
			ddmenu_MySchedule.GestureRecognizers.Add (scheduleTap);

			var contactTap = new TapGestureRecognizer();
			contactTap.Tapped += On_ddContact_Tapped;
			ddmenu_Contact.GestureRecognizers.Add (contactTap);

			var videoTap = new TapGestureRecognizer();
			videoTap.Tapped += On_ddVideos_Tapped;
			ddmenu_Videos.GestureRecognizers.Add (videoTap);

			var loginTap = new TapGestureRecognizer();
			loginTap.Tapped += On_ddLogin_Tapped;
			ddmenu_Login.GestureRecognizers.Add (loginTap);


			//setup the toolbar menu up
			ToolbarItems.Add(new ToolbarItem { 
				Icon = "menuBtn.png",
				Order = ToolbarItemOrder.Primary,
				Command = new Command(()=> dropdownStack.IsVisible = !dropdownStack.IsVisible),
			});

			// The first action runs on iOS and sets named font families. The second runs on
			// Android and only bolds the three video labels.
			Device.OnPlatform(() => 
				{
						ddmenu_Social.FontFamily = ProjectVariables.IOS_FONT_DEMI;
						ddmenu_Videos.FontFamily = ProjectVariables.IOS_FONT_DEMI;
						ddmenu_MySchedule.FontFamily = ProjectVariables.IOS_FONT_DEMI;
						ddmenu_lunchmenu.FontFamily = ProjectVariables.IOS_FONT_DEMI;
						ddmenu_Contact.FontFamily = ProjectVariables.IOS_FONT_DEMI;
						ddmenu_Login.FontFamily = ProjectVariables.IOS_FONT_DEMI;
						ddmenu_Home.FontFamily = ProjectVariables.IOS_FONT_DEMI;

						lbl_uploadVideos.FontFamily = ProjectVariables.IOS_FONT_BOLD;
						lbl_myVideos.FontFamily = ProjectVariables.IOS_FONT_BOLD;
						lbl_allVideos.FontFamily = ProjectVariables.IOS_FONT_BOLD;
						copywrite.FontFamily = ProjectVariables.IOS_FONT_DEMI;
				}, 
				() => //Android actions
				{
					lbl_uploadVideos.FontAttributes = FontAttributes.Bold;
					lbl_myVideos.FontAttributes = FontAttributes.Bold;
					lbl_allVideos.FontAttributes = FontAttributes.Bold;

				});

			// Adds the tap recognizers for the three video buttons. It runs once, from the
			// constructor; calling it again would stack a second recognizer on each button, so one
			// tap would navigate twice.
			OnMenuItemPressed();

			copywrite.Text = ProjectVariables.COPYRIGHT;
		}//constructor


		protected async override void OnAppearing()
		{
			base.OnAppearing();
			// Hiding the menu and banner on every appearance makes the animations replay when the
			// user comes back to this page. The override has to be async void to await the delays.
			dropdownStack.IsVisible = false;
			banner.IsVisible = false;
			await Task.Delay(500);
			// FlyIn is not awaited, so the button rotations start about 250 ms after the fly-in
			// begins, 750 ms after the page appears, while the 1000 ms fly-in is still running.
			menuAnimations.FlyIn(banner,1000);
			await Task.Delay(250);
			menuAnimations.Rotate(btnUploadVideos, 360);
			menuAnimations.Rotate(btnMyVideos, 360);
			menuAnimations.Rotate(btnAllVideos, 360);

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// The video buttons show lblLoading before pushing a page, so it is hidden here and is
			// not still visible when the user returns.
			lblLoading.IsVisible = false;
		}

		//INTERFACE METHODS
		public void OnDropdownItemPressed()
		{
			//Dont use this catch all method
		}

		private async void On_ddHome_Tapped(object sender, EventArgs e)
		{
			// Press feedback: the stack shrinks to 95% over 50 ms and grows back to full size over
			// 50 ms, about 100 ms in all, before navigation starts.
			await dd_homeStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_homeStack.ScaleTo(1,50,Easing.CubicIn);
			await Navigation.PushAsync(new MainPage());
		}

		private async void On_ddSocial_Tapped(object sender, EventArgs e)
		{			
			await dd_socialStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_socialStack.ScaleTo(1,50,Easing.CubicIn);
			await Navigation.PushAsync(new SocialPage());
		}

		private async void On_ddLunchMenu_Tapped(object sender, EventArgs e)
		{
			await dd_lunchStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_lunchStack.ScaleTo(1,50,Easing.CubicIn);
			await Navigation.PushAsync(new MainWebviewPage("https://my.portal.example/LunchMenu"));
		}

		private async void On_ddSchedule_Tapped(object sender, EventArgs e)
		{			
			await dd_scheduleStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_scheduleStack.ScaleTo(1,50,Easing.CubicIn);
			// The registration call returns the full address, a base ending in "handle=" joined
			// with the registration id and device type, which is then opened in a web view.
			RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.portal.example/Home/MySchedule?handle=",ProjectVariables.regID, ProjectVariables.deviceType));
		}

		private async void On_ddContact_Tapped(object sender, EventArgs e)
		{
			await dd_contactStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_contactStack.ScaleTo(1,50,Easing.CubicIn);
			RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.portal.example/Home/Contact?handle=",ProjectVariables.regID, ProjectVariables.deviceType));
		}

		private async void On_ddVideos_Tapped(object sender, EventArgs e)
		{
			await dd_videoStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_videoStack.ScaleTo(1,50,Easing.CubicIn);
			// Pushes a new VideoPage on top of this one, even though this page is already a
			// VideoPage.
			await Navigation.PushAsync(new VideoPage());
		}

		private async void On_ddLogin_Tapped(object sender, EventArgs e)
		{
			await dd_loginStack.ScaleTo(0.95,50,Easing.CubicInOut );
			await dd_loginStack.ScaleTo(1,50,Easing.CubicIn);
			RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService("https://my.portal.example/Home/MobileLogin?handle=",ProjectVariables.regID, ProjectVariables.deviceType));
		}

		public void OnMenuItemPressed()
		{
			//setup up who page must link to for the menu
			//upload videos link
			btnUploadVideoStack.GestureRecognizers.Add(new TapGestureRecognizer{ Command = new Command(async ()=> 					
				{
					// The loading label is shown before the animation, so feedback appears at once
					// while the next page loads.
					lblLoading.IsVisible = true;
					await btnUploadVideos.ScaleTo(0.95,50,Easing.CubicInOut );
					await btnUploadVideos.ScaleTo(1,50,Easing.CubicIn);
					await Navigation.PushAsync(new MainWebviewPage("https://my.portal.example/VideoAPI/Upload"));
				})});

			//my videos link
			btnMyVideoStack.GestureRecognizers.Add(new TapGestureRecognizer{ Command = new Command(async ()=> 					
				{
					lblLoading.IsVisible = true;
					await btnMyVideos.ScaleTo(0.95,50,Easing.CubicInOut );
					await btnMyVideos.ScaleTo(1,50,Easing.CubicIn);
					await Navigation.PushAsync(new MainWebviewPage("https://my.portal.example/VideoAPI/MyVideos"));
				})});

			//all videos link
			btnAllVideoStack.GestureRecognizers.Add(new TapGestureRecognizer{ Command = new Command(async ()=> 					
				{
					lblLoading.IsVisible = true;
					await btnAllVideos.ScaleTo(0.95,50,Easing.CubicInOut );
					await btnAllVideos.ScaleTo(1,50,Easing.CubicOut);
					await Navigation.PushAsync(new MainWebviewPage("https://my.portal.example/VideoAPI/DisplayVideos"));
				})});
		}

		//If its the main menu area close drop down menu
		public void OnMainContainerPressed(object sender, EventArgs e)
		{
			// Taps on the main area close the drop-down only when it is open; otherwise they do
			// nothing.
			if(dropdownStack.IsVisible == true)
			{
				dropdownStack.IsVisible = false;
			}
		}

		private void RegistrationAndLoadWebpage(string registration)
		{
			// PushAsync is started here without waiting for navigation to finish.
			Navigation.PushAsync(new MainWebviewPage(registration));
		}

		//handle orientation
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height); 

			// Kept in the fields so the last allocated size is stored on the page.
			this.width = width;
			this.height = height;

			// Example: a 1024×768 allocation is landscape. On a tablet both stacks become
			// horizontal; on a phone the outer stack is vertical and the top stack horizontal.
			// Tablets end up horizontal in either orientation. Only a portrait phone makes both
			// stacks vertical.
			if (width > height)
			{
				BackgroundImage = "bg_landscape.png";
				if(Device.Idiom == TargetIdiom.Tablet)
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
				if(Device.Idiom == TargetIdiom.Tablet)
				{
					outerStack.Orientation = StackOrientation.Horizontal;
					topStack.Orientation = StackOrientation.Horizontal;
				}
				else
				{
					outerStack.Orientation = StackOrientation.Vertical;
					topStack.Orientation = StackOrientation.Vertical;
				}
			}
		}
	}
}
