/*
 * Opens the club page from the social page and taps two of its links. With Answer true the
 * Facebook link must open the browser on the club's Facebook address. With Answer false the
 * Twitter link still asks, but starts nothing.
 */
using Android.Content;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Views;
using Xamarin.Forms;
using Xunit;

namespace MyJallero.Tests
{
    public class JalleroSocialPageTests
    {
        [Fact]
        public void TheClubsLinksAskThenOpenInTheBrowser()
        {
            Phone.Start();
            Phone.Tap("btnSocialStack");
            var club = Assert.IsType<JalleroSocialPage>(Phone.Tap("btnJalleroSocialStack"));

            Phone.Answer = true;
            Phone.Tap(club, "btnFacebookStack");
            Assert.Equal(ProjectVariables.URL_JALLERO_SOCIAL_FB, Phone.Browser);
            Phone.Answer = false;
            Phone.Tap(club, "btnTwitterStack");
            // Both taps raised the same question, but only the accepted one started an intent.
            Assert.Equal(2, Phone.Alerts.FindAll(title => title == "Open Browser").Count);
            Assert.Single(Context.StartedIntents);
            Assert.False(club.FindByName<Label>("lblLoading").IsVisible);
        }
    }
}
