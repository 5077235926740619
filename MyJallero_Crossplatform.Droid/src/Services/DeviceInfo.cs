/*
 * Registered with the Forms DependencyService, this answers shared code's device questions on
 * Android: the token PushHandlerService.OnRegistered saves, "android", and MainActivity's heightDp
 * and widthDp.
 */
[assembly: Xamarin.Forms.Dependency(typeof(MyJallero_Crossplatform.Droid.Services.DeviceInfo))]

namespace MyJallero_Crossplatform.Droid.Services
{
    using MyJallero_Crossplatform.Helpers;
    using MyJallero_Crossplatform.Interfaces;

    public class DeviceInfo : IDeviceInfo
    {
        public string DeviceRegistrationID() => Settings.DeviceToken;

        public string DeviceType() => "android";

        public int DeviceHeight() => MainActivity.heightDp;

        public int DeviceWidth() => MainActivity.widthDp;
    }
}
