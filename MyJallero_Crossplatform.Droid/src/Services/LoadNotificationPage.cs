[assembly: Xamarin.Forms.Dependency(typeof(MyJallero_Crossplatform.Droid.Services.LoadNotificationPage))]

namespace MyJallero_Crossplatform.Droid.Services
{
    using MyJallero_Crossplatform.Data;
    using MyJallero_Crossplatform.Interfaces;

    /// <summary>
    /// The page a tapped notification names, given once: a later plain start opens the home page.
    /// </summary>
    public class LoadNotificationPage : ILoadNotificationPage
    {
        public string LoadNotificationPageViaString()
        {
            var page = ProjectVariables.notificationDestination;
            ProjectVariables.notificationDestination = null;
            return page;
        }
    }
}
