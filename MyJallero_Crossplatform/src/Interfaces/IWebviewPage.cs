/*
 * Contract for web view pages: loading, finished navigation, link interception and toolbar
 * presses.
 */
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Interfaces
{
    public interface IWebviewPage
    {
        void LoadWebpage();
        void Webview_Navigated(object sender, WebNavigatedEventArgs e);
        void OnHyperlinkPressed(object sender, Xamarin.Forms.WebNavigatingEventArgs e);
        void OnToolbarItemPressed();
    }
}
