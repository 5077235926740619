/*
 * Holds the app's shared settings as static members: the portal base address and the relative
 * paths joined to it, external links, the events service address, toolbar height, colours,
 * per-platform font names and push notification hub settings. RestService builds its request by
 * appending query pairs straight onto URL_WEB_SERVICE. regID, deviceType and
 * notificationDestination start null and are not set here, so code that reads them must allow for
 * null.
 */
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Data
{
    public class ProjectVariables : ContentPage
    {
        #region URLS
        /// <summary>
        /// URL_STANDALONE is URL without the scheme.
        /// </summary>
        public const string URL = "https://portal.example";
        public const string URL_STANDALONE = "portal.example";

        /// <summary>
        /// Ends with "/", so a value appended to it becomes the final path segment.
        /// </summary>
        public const string URL_EVENT = "https://portal.example/EventAdmin/Details/";
        /// <summary>
        /// Ends in "?" so RestService can append the query pairs directly. The environment
        /// variable EVENTS_WEB_SERVICE, when set, points it at another service.
        /// </summary>
        public static string URL_WEB_SERVICE = System.Environment.GetEnvironmentVariable("EVENTS_WEB_SERVICE") ?? "https://eventsapi.example/api/event/get?";
        /// <summary>
        /// These paths begin with "/" so they follow a base address such as URL without a doubled
        /// separator; those ending in "handle=" need the handle value appended as a suffix.
        /// </summary>
        public const string URL_EXT_SCHEDULE = "/Home/MySchedule?handle=";
        public const string URL_EXT_CONTACT = "/Home/Contact?handle=";
        public const string URL_EXT_DETAILS = "/Home/MyDetails?handle=";
        public const string URL_EXT_VIDEOS = "/Home/Videos?handle=";
        public const string URL_EXT_LUNCH = "/LunchMenu";
        public const string URL_EXT_NOTIFICATIONS = @"/LocalNotifications/index?handle=";
        public const string URL_EXT_UPLOAD_VIDEOS = "/VideoAPI/Upload";
        public const string URL_EXT_MY_VIDEOS = "/VideoAPI/MyVideos";
        public const string URL_EXT_ALL_VIDEOS = "/VideoAPI/DisplayVideos";
        public const string URL_EXT_FEEDBACK = "/Home/FeedBack";
        public const string URL_EXT_DUTY_MANAGER = "/DutyManager/Details";
        public const string URL_EXT_CAREER = "/Home/MyCareer";

        /// <summary>
        /// These two are absolute and on a different host from URL, so changing URL does not move
        /// them.
        /// </summary>
        public const string URL_JALLERO = @"https://uat.portal.example/Home/MyJalleroLink";
        public const string URL_JALLERO_NEWS = "https://uat.portal.example/Home/MyJalleroNewsLink";

        public const string URL_JALLERO_GLOBAL_TW = @"https://twitter.example/corporateglobal";
        public const string URL_JALLERO_LINKEDIN = @"https://linkedin.example/company/corporate";
        public const string URL_JALLERO_GLOBAL_FB = @"https://facebook.example/corporate-global/";

        public const string URL_JALLERO_SOCIAL_FB = @"https://facebook.example/corporate-charity-club";
        public const string URL_JALLERO_SOCIAL_TW = "https://twitter.example/corporatesocial";

        public const string URL_ABTRANTUBE = @"https://video.example/channel/corporate";
        public const string URL_VACANCIES = "http://careers.example/careers";
        /// <summary>
        /// Relative like the URL_EXT_ paths, and also expects the handle value appended.
        /// </summary>
        public const string URL_LOGIN = "/Home/MobileLogin?handle=";
        #endregion
        public const string COPYRIGHT = "© 2016 - Jallero. v1.3.0.1.";

        /// <summary>
        /// Static fields rather than const, so their values can be reassigned while the app runs.
        /// </summary>
        public static int TOOLBAR_HEIGHT = 30;

        //Colors
        public static Color PRIMARY_COLOR = Color.FromHex("15375F");
        public static Color SECONDARY_COLOR = Color.FromHex("022F5A");
        /// <summary>
        /// Alpha 180 of 255 is about 71% opacity, so content behind the dropdown shows through.
        /// </summary>
        public static Color DROPDOWN_MENU_COLOR = Color.FromRgba(12, 44, 71, 180);


        //Fonts
        public static string IOS_FONT_BOLD = "futura maxi cg bold";
        public static string IOS_FONT_BOOK = "cgfuturamaxi";
        public static string IOS_FONT_DEMI = "futura maxi cg demi";

        /// <summary>
        /// The Android names differ from the iOS names above, so callers must pick the set matching
        /// the running platform.
        /// </summary>
        public static string ANDROID_FONT_BOLD = @"futura_maxi_cg_bold-webfont-webfont";
        public static string ANDROID_FONT_BOOK = @"futura_maxi_cg_book-webfont";
        public static string ANDROID_FONT_DEMI = @"futura_maxi_cg_demi-webfont-webfont";

        #region Azure Notification Hub Variables
        //Google Cloud Messaging 
        public static string GCM_SENDER_ID = @"<GCM_SENDER_ID>";
        public static string GCM_SENDER_KEY = "<GCM_SENDER_KEY>";

        /// <summary>
        /// The endpoint repeats AZURE_NOTIFICATION_HUB_SERVICEBUS, so changing one means changing
        /// both; the DefaultListenSharedAccessSignature policy is the hub's listen-only policy.
        /// </summary>
        public static string AZURE_NOTIFICATION_HUB_CONNECTION_STRING = @"Endpoint=sb://notifications.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY>";
        public static string AZURE_NOTIFICATION_HUB_SERVICEBUS = @"sb://notifications.example/";
        public static string AZURE_NOTIFICATION_HUB_KEY = @"<SHARED_ACCESS_KEY>";
        public static string AZURE_NOTIFICATION_HUB_NAME = @"MyJalleroNotificationHub";

        /// <summary>
        /// RegisterDevice has parameters with these same names but does not write to these fields.
        /// </summary>
        public static string regID = null;
        public static string deviceType = null;

        public static string notificationDestination = null;

        #endregion

    }
}
