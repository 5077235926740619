/*
 * Checks what MainActivity leaves behind on a plain start, and what the back key does on a web
 * page that has no history of its own. Both tests use the phone display set up by Phone.Start.
 */
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Droid;
using MyJallero_Crossplatform.Views;
using Xamarin.Forms;
using Xunit;

namespace MyJallero.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheHomePageInTheAppsNavigationBar()
        {
            Phone.Start();

            // The phone display Phone.Start sets up measures 640 dp high and 360 dp wide.
            Assert.Equal(640, MainActivity.heightDp);
            Assert.Equal(360, MainActivity.widthDp);
            var navigation = Assert.IsType<NavigationPage>(Application.Current.MainPage);
            Assert.IsType<MainPage>(navigation.RootPage);
            Assert.Same(navigation.RootPage, Phone.Screen);
            Assert.Equal(ProjectVariables.PRIMARY_COLOR, navigation.BarBackgroundColor);
        }

        [Fact]
        public void BackKeyOnAWebPageWithoutHistoryLeavesOnlyThatPage()
        {
            var activity = Phone.Start();
            Phone.Tap("btnSocialStack");
            var social = Assert.IsType<SocialPage>(Phone.Screen);
            Assert.IsType<MainWebviewPage>(Phone.Tap(social, "ddmenu_lunchmenu"));

            // With no web history to go back through, the back key must pop only the lunch-menu
            // page and keep the activity running.
            activity.OnBackPressed();

            Assert.Same(social, Phone.Screen);
            Assert.False(activity.IsFinishing);
        }
    }
}
