/*
 * Each test starts the phone, taps every tile of one page and checks where each tile leads: a page
 * type, a web address, or a browser intent behind an "Open Browser" question. It then runs
 * CheckDropdown, which opens and closes the dropdown and taps the seven usual items from
 * Phone.Menu against the portal that page links to. Phone.Tap(page, name) taps on the given page
 * even after another page has been pushed over it, so one page's tiles can be tried in a row.
 */
using System.Linq;
using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Views;
using Xamarin.Forms;
using Xunit;

namespace MyJallero.Tests
{
    public class MenuPageTests
    {
        [Fact]
        public void HomePageTilesDropdownAndRotation()
        {
            Phone.Start();
            var home = Assert.IsType<MainPage>(Phone.Screen);

            Assert.IsType<SocialPage>(Phone.Tap(home, "btnSocialStack"));
            Assert.IsType<VideoPage>(Phone.Tap(home, "btnVideoStack"));
            Assert.IsType<ContactPage>(Phone.Tap(home, "btnContactStack"));
            Assert.IsType<CareersPage>(Phone.Tap(home, "btnCareersStack"));
            Phone.CheckDropdown(home,
                Phone.Menu("https://portal.example"));

            // Phone.Start uses the phone display, 360 dp wide and 640 dp high, so the home page
            // starts in portrait.
            Assert.Equal("bg_portrait.png", Phone.Background(home));
            // Laying the page out at 640 × 360, wider than it is high, switches it to the
            // landscape background and turns the top row horizontal while the outer stack stays
            // vertical.
            home.Layout(new Rectangle(0, 0, 640, 360));
            Assert.Equal("bg_landscape.png", Phone.Background(home));
            Assert.Equal(StackOrientation.Vertical, home.FindByName<StackLayout>("outerStack").Orientation);
            Assert.Equal(StackOrientation.Horizontal, home.FindByName<StackLayout>("topStack").Orientation);
        }

        [Fact]
        public void SocialPageTilesAndDropdown()
        {
            Phone.Start();
            var social = Phone.Tap("btnSocialStack");

            Assert.IsType<EventsPage>(Phone.Tap(social, "btnEventStack"));
            Assert.IsType<JalleroSocialPage>(Phone.Tap(social, "btnJalleroSocialStack"));
            // The first link is accepted and opens the browser. The second is refused, so two
            // questions are counted but only one intent is started.
            Phone.Answer = true;
            Phone.Tap(social, "btnJalleroStack");
            Assert.Equal("https://myuat.jallero.example/Home/MyJalleroLink", Phone.Browser);
            Phone.Answer = false;
            Phone.Tap(social, "btnJalleroNewsStack");
            Assert.Equal(2, Phone.Alerts.FindAll(title => title == "Open Browser").Count);
            Assert.Single(Android.Content.Context.StartedIntents);
            Assert.False(social.FindByName<Label>("lblLoading").IsVisible);
            // The social page's dropdown leads to the my.jallero.example portal, not the
            // my.portal.example one used by the video and careers pages.
            Phone.CheckDropdown(social,
                Phone.Menu("https://my.jallero.example"));
        }

        [Fact]
        public void VideoPageTilesAndDropdown()
        {
            Phone.Start();
            var videos = Phone.Tap("btnVideoStack");

            // Each video tile opens an in-app web page, and the address is read from that page's
            // web view.
            Assert.Equal("https://my.portal.example/VideoAPI/Upload", Phone.Address(Phone.Tap(videos, "btnUploadVideoStack")));
            Assert.Equal("https://my.portal.example/VideoAPI/MyVideos", Phone.Address(Phone.Tap(videos, "btnMyVideoStack")));
            Assert.Equal("https://my.portal.example/VideoAPI/DisplayVideos", Phone.Address(Phone.Tap(videos, "btnAllVideoStack")));
            Phone.CheckDropdown(videos,
                Phone.Menu("https://my.portal.example"));
        }

        [Fact]
        public void CareersPageVacanciesAskBeforeTheBrowserAndDropdown()
        {
            Phone.Start();
            var careers = Phone.Tap("btnCareersStack");

            // A refused question must start no intent. Only the second tap, accepted, reaches the
            // recruiter's site in the browser.
            Phone.Answer = false;
            Phone.Tap(careers, "btnVacancies");
            Assert.Single(Phone.Alerts, "Open Browser");
            Assert.Empty(Android.Content.Context.StartedIntents);
            Phone.Answer = true;
            Phone.Tap(careers, "btnVacancies");
            Assert.Equal("http://careers.recruiter.example/careers", Phone.Browser);
            // Skip(1) drops ddmenu_Home, the first item of Phone.Menu, so the careers dropdown is
            // checked for the other six items only.
            Phone.CheckDropdown(careers,
                Phone.Menu("https://my.portal.example").Skip(1).ToArray());
        }

        [Fact]
        public void ContactPageTilesDropdownAndTabletLayout()
        {
            Phone.Start();
            var contact = Phone.Tap("btnContactStack");

            Assert.Equal("https://intranet.example/Home/FeedBack", Phone.Address(Phone.Tap(contact, "btnFeedbackStack")));
            Assert.Equal("https://intranet.example/DutyManager/Details", Phone.Address(Phone.Tap(contact, "btnDutyManagerStack")));
            Assert.Equal("https://intranet.example/Home/MyCareer", Phone.Address(Phone.Tap(contact, "btnCareersStack")));
            var menu = Phone.Menu("https://intranet.example");
            // Item 2 is ddmenu_Videos. On the contact page it leads to a registered web address
            // instead of the VideoPage type that Phone.Menu expects.
            menu[2].expected = Phone.Registered("https://intranet.example/Home/Videos");
            Phone.CheckDropdown(contact, menu);

            // A second Start in the same test restarts the app on the tablet display. The contact
            // page keeps the portrait background but lays out both stacks horizontally.
            Phone.Start(tablet: true);
            contact = Phone.Tap("btnContactStack");
            Assert.Equal("bg_portrait.png", Phone.Background(contact));
            Assert.Equal(StackOrientation.Horizontal, contact.FindByName<StackLayout>("outerStack").Orientation);
            Assert.Equal(StackOrientation.Horizontal, contact.FindByName<StackLayout>("topStack").Orientation);
        }
    }
}
