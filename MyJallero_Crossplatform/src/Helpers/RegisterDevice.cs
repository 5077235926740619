/*
 * Builds a push registration URL: it reads the registration ID and device type from the platform
 * IDeviceInfo service, maps the type to a push service name, and appends both to url.
 */
using System;

using Xamarin.Forms;

using MyJallero_Crossplatform.Data;
using MyJallero_Crossplatform.Interfaces;


namespace MyJallero_Crossplatform.Helpers
{
    class RegisterDevice : ContentPage
    {
        public string RegisterDeviceWithRemoteNotificationService(string url, string regID, string deviceType)
        {
             regID = DependencyService.Get<IDeviceInfo>().DeviceRegistrationID();
             deviceType = DependencyService.Get<IDeviceInfo>().DeviceType();
             string pushServiceType = "";

            // The comparison is case-sensitive; "android" gives "gcm", "ios" gives "apns", and
            // anything else, such as "Android", leaves the value empty.
            if (deviceType.Equals("android"))
            {
                pushServiceType = "gcm";
            }

            else if (deviceType.Equals("ios"))
            {
                pushServiceType = "apns";
            }

             // For example, url "/Home/MobileLogin?handle=", ID "abc" on Android gives
             // "/Home/MobileLogin?handle=abcpushservicetype=gcm" with "&" before pushservicetype.
             return String.Format("{0}{1}&pushservicetype={2}", url, regID, pushServiceType);
        }
    }
}
