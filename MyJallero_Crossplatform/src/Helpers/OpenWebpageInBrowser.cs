using System;

using Xamarin.Forms;
namespace MyJallero_Crossplatform.Helpers
{
    public class OpenWebpageInBrowser : ContentPage
    {
        /// <summary>
        /// Asks, through an alert on the current main page, whether to open the URL in the external
        /// browser, and opens it only on "Yes"; being async void, callers cannot await the answer.
        /// </summary>
        public async void OpenDefaultBrowser(string url)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Open Browser", string.Format("Do you want to open\n{0}\nin external browser?", url), "Yes", "No");

            if (answer)
            {
                // new Uri throws UriFormatException for a relative or malformed url.
                Device.OpenUri(new Uri(url));
            }
        }

        public async void OpenDefaultBrowser(string url, Label loadingMessage)
        {
            var answer = await Application.Current.MainPage.DisplayAlert("Open Browser", string.Format("Do you want to open\n{0}\nin external browser?", url), "Yes", "No");

            if (answer)
            {
                Device.OpenUri(new Uri(url));
            }

            // Runs after either answer, so the label is hidden whether or not the browser opened.
            loadingMessage.IsVisible = false;
        }
    }
}
