/*
 * Subclasses WebView without adding members, so it behaves as a plain WebView.
 */
using Xamarin.Forms;

namespace MyJallero_Crossplatform.Models
{
    public class CustomWebView : WebView
    {
    }
}
