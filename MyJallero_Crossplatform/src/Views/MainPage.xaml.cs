/*
 * Builds the home page from two parts: a dropdown menu that the toolbar button toggles, and four
 * tiles that push their section pages. Schedule, contact and login instead push a MainWebviewPage
 * whose address comes from RegisterDevice, using the registration id and device type that
 * PushHandlerService stores. Each appearance closes the dropdown, flies the banner in after 500
 * ms, and spins the tile images 250 ms later. OnSizeAllocated rearranges the stacks by orientation
 * and idiom.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;
using MyJallero_Crossplatform.Interfaces;

namespace MyJallero_Crossplatform.Views
{
	/// <summary>
	/// The home page: the dropdown menu and the four tiles that lead to the app's sections.
	/// </summary>
	public partial class MainPage : ContentPage, IMenuPage
	{
		/// <summary>
		/// Builds the web view address for schedule, contact and login from a base address plus the
		/// push registration.
		/// </summary>
		private RegisterDevice registerDevice;
		private MenuAnimations menuAnimations;

		/// <summary>
		/// Last size given to OnSizeAllocated; both are 0 until the first layout.
		/// </summary>
		double width = 0;
		double height = 0;

		public MainPage ()
		{
			InitializeComponent ();
			registerDevice = new RegisterDevice();
			menuAnimations = new MenuAnimations();
			dropdownStack.BackgroundColor = ProjectVariables.DROPDOWN_MENU_COLOR;
			//setup tapGesture for each label in drop down menu
			AddTap(ddmenu_Home, On_ddHome_Tapped);
			AddTap(ddmenu_Social, On_ddSocial_Tapped);
			AddTap(ddmenu_lunchmenu, On_ddLunchMenu_Tapped);
			AddTap(ddmenu_MySchedule, On_ddSchedule_Tapped);
			AddTap(ddmenu_Contact, On_ddContact_Tapped);
			AddTap(ddmenu_Videos, On_ddVideos_Tapped);
			AddTap(ddmenu_Login, On_ddLogin_Tapped);

			//setup the toolbar menu up
			ToolbarItems.Add(new ToolbarItem {
				Icon = "menuBtn.png",
				Order = ToolbarItemOrder.Primary,
				Command = new Command(()=> dropdownStack.IsVisible = !dropdownStack.IsVisible),
			});

			// Only on Android are the four tile captions made bold; other platforms keep the XAML
			// font attributes.
			Device.OnPlatform(Android: () =>
				{
					lbl_social.FontAttributes = FontAttributes.Bold;
					lbl_videos.FontAttributes = FontAttributes.Bold;
					lbl_contact.FontAttributes = FontAttributes.Bold;
					lbl_careers.FontAttributes = FontAttributes.Bold;
				});

			// Runs once: each call adds another recognizer to every tile.
			OnMenuItemPressed();

			copywrite.Text = ProjectVariables.COPYRIGHT;
		}//constructor

		/// <summary>
		/// Each call adds a fresh recognizer, and its handler runs on every tap of the label.
		/// </summary>
		private void AddTap(Label label, EventHandler tapped)
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += tapped;
			label.GestureRecognizers.Add(tap);
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			// Reset on every appearance, including a return from a pushed page, so the dropdown
			// starts closed and the banner can fly in again.
			dropdownStack.IsVisible = false;
			banner.IsVisible = false;
			await Task.Delay(500);
			menuAnimations.FlyIn(banner,1000);
			// FlyIn's call is not awaited, so the rotations start about 750 ms after the page
			// appears, partway into the banner's 1000 animation.
			await Task.Delay(250);
			menuAnimations.Rotate(btnSocial, 360);
			menuAnimations.Rotate(btnVideos, 360);
			menuAnimations.Rotate(btnContact, 360);
			menuAnimations.Rotate(btnCareers, 360);
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Clears the loading label a tile shows before pushing, so the label is hidden when
			// the user comes back.
			lblLoading.IsVisible = false;
		}

		//INTERFACE METHODS
		public void OnDropdownItemPressed()
		{
		}

		// The press pulse every dropdown item and tile gives before it navigates.
		private async Task Press(View view)
		{
			await view.ScaleTo(0.95,50,Easing.CubicInOut );
			await view.ScaleTo(1,50,Easing.CubicIn);
		}

		private async void On_ddHome_Tapped(object sender, EventArgs e)
		{
			await Press(dd_homeStack);
			// Pushes a new MainPage instead of popping, so every Home tap adds a fresh page to the
			// navigation stack.
			await Navigation.PushAsync(new MainPage());
		}

		private async void On_ddSocial_Tapped(object sender, EventArgs e)
		{
			await Press(dd_socialStack);
			await Navigation.PushAsync(new SocialPage());
		}

		private async void On_ddLunchMenu_Tapped(object sender, EventArgs e)
		{
			await Press(dd_lunchStack);
			// The lunch menu skips registration: its address is ProjectVariables.URL followed by
			// URL_EXT_LUNCH.
			await Navigation.PushAsync(new MainWebviewPage(ProjectVariables.URL + ProjectVariables.URL_EXT_LUNCH));
		}

		private async void On_ddSchedule_Tapped(object sender, EventArgs e)
		{
			await Press(dd_scheduleStack);
			// The registration call runs before the push, and its string becomes the web view's
			// address. regID is null until OnRegistered has run, and again after OnUnRegistered.
			RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService(ProjectVariables.URL + ProjectVariables.URL_EXT_SCHEDULE, ProjectVariables.regID, ProjectVariables.deviceType));
		}

		private async void On_ddContact_Tapped(object sender, EventArgs e)
		{
			await Press(dd_contactStack);
			RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService(ProjectVariables.URL + ProjectVariables.URL_EXT_CONTACT, ProjectVariables.regID, ProjectVariables.deviceType));
		}

		private async void On_ddVideos_Tapped(object sender, EventArgs e)
		{
			await Press(dd_videoStack);
			await Navigation.PushAsync(new VideoPage());
		}

		private async void On_ddLogin_Tapped(object sender, EventArgs e)
		{
			await Press(dd_loginStack);
			// Login joins URL_LOGIN to the base address, unlike the URL_EXT_ suffixes the other
			// items use.
			RegistrationAndLoadWebpage(registerDevice.RegisterDeviceWithRemoteNotificationService(ProjectVariables.URL + ProjectVariables.URL_LOGIN, ProjectVariables.regID, ProjectVariables.deviceType));
		}

		/// <summary>
		/// Tiles show lblLoading before their pulse, which the dropdown items do not.
		/// </summary>
		public void OnMenuItemPressed()
		{
			AddTile(btnSocialStack, btnSocial, () => new SocialPage());
			AddTile(btnVideoStack, btnVideos, () => new VideoPage());
			AddTile(btnContactStack, btnContact, () => new ContactPage());
			AddTile(btnCareersStack, btnCareers, () => new CareersPage());
		}

		/// <summary>
		/// The Func is called only on a tap, so each tap pushes a newly built page.
		/// </summary>
		private void AddTile(StackLayout tile, Image image, Func<Page> page)
		{
			tile.GestureRecognizers.Add(new TapGestureRecognizer{ Command = new Command(async ()=>
				{
					lblLoading.IsVisible = true;
					await Press(image);
					await Navigation.PushAsync(page());
				})});
		}

		//If its the main menu area close drop down menu
		public void OnMainContainerPressed(object sender, EventArgs e)
		{
			// Taps on the main area only ever close the menu; the toolbar button is what opens it.
			if(dropdownStack.IsVisible == true)
			{
				dropdownStack.IsVisible = false;
			}
		}

		private void RegistrationAndLoadWebpage(string registration)
		{
			// The PushAsync task is not awaited, so the tap handler returns before the page is on
			// screen.
			Navigation.PushAsync(new MainWebviewPage(registration));
		}

		//handle orientation: tablets keep both stacks horizontal, phones lay the top row
		//horizontally only in landscape.
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			this.width = width;
			this.height = height;

			BackgroundImage = width > height ? "bg_landscape.png" : "bg_portrait.png";
			// Example: a tablet at 800x1280 gets both stacks horizontal. A phone at 360x640 gets
			// both vertical, and at 640x360 its outerStack stays vertical while topStack turns
			// horizontal.
			var tablet = Device.Idiom == TargetIdiom.Tablet;
			outerStack.Orientation = tablet ? StackOrientation.Horizontal : StackOrientation.Vertical;
			topStack.Orientation = tablet || width > height ? StackOrientation.Horizontal : StackOrientation.Vertical;
		}
	}
}
