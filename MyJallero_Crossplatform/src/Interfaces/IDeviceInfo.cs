/*
 * Contract for platform code reporting registration ID, device type and screen size.
 */
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Interfaces
{
    public interface IDeviceInfo
    {
        string DeviceRegistrationID();
        string DeviceType();
        int DeviceHeight();
        int DeviceWidth();
    }
}
