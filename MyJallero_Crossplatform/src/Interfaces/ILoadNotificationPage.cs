/*
 * Contract for platform code returning the notification page as a string.
 */
namespace MyJallero_Crossplatform.Interfaces
{
    public interface ILoadNotificationPage
    {
        string LoadNotificationPageViaString();
    }
}
