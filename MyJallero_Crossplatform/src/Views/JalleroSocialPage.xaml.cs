/*
 * Shows two tiles, one for Facebook and one for Twitter. When a tile is tapped, it shows the
 * loading label, pulses its image, and then passes its fixed address and that label to
 * OpenWebpageInBrowser. The tap handlers are attached once, in the constructor. On every
 * appearance the banner is hidden and flown in after half a second.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Helpers;

namespace MyJallero_Crossplatform.Views
{
    /// <summary>
    /// The social club's page: its Facebook and Twitter links, opened in the phone's browser.
    /// </summary>
    public partial class JalleroSocialPage : ContentPage
    {
        OpenWebpageInBrowser openWebpageInBrowser;
        MenuAnimations menuAnimations;

        public JalleroSocialPage()
        {
            InitializeComponent();

            openWebpageInBrowser = new OpenWebpageInBrowser();
            menuAnimations = new MenuAnimations();

            AddLink(btnFacebookStack, btnFacebook, ProjectVariables.URL_JALLERO_SOCIAL_FB);
            AddLink(btnTwitterStack, btnTwitter, ProjectVariables.URL_JALLERO_SOCIAL_TW);

            copywrite.Text = ProjectVariables.COPYRIGHT;
        }

        /// <summary>
        /// The pulse scales to 0.95 over 50 ms and back to 1 over 50 ms, and it finishes before the
        /// browser call. lblLoading is passed along with the address.
        /// </summary>
        private void AddLink(StackLayout tile, Image image, string url)
        {
            tile.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(async () =>
                {
                    lblLoading.IsVisible = true;
                    await image.ScaleTo(0.95, 50, Easing.CubicInOut);
                    await image.ScaleTo(1, 50, Easing.CubicIn);
                    openWebpageInBrowser.OpenDefaultBrowser(url, lblLoading);
                })
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Hidden on every appearance, so the banner stays out of view during the 500 ms wait
            // before FlyIn runs.
            banner.IsVisible = false;
            await Task.Delay(500);
            menuAnimations.FlyIn(banner, 1000);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Chosen on every size change, so rotating swaps the background. Equal width and
            // height count as portrait.
            BackgroundImage = width > height ? "bg_landscape.png" : "bg_portrait.png";
        }
    }
}
