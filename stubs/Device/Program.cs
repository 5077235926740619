// Stand-in for the phone: starts the app's launcher activity as Android does and prints the page
// on screen. Given a page (e.g. "events" or "other,https://site.example/page"), GCM then pushes a
// message naming it, and the phone taps its notification. "--tablet" gives a tablet's display.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Gcm.Client;
using Xamarin.Forms;

var tablet = args.Contains("--tablet");
var page = args.FirstOrDefault(arg => arg != "--tablet");
if (tablet)
{
    Resources.System = Resources.Display(1600, 2560, 2.0f);
}

var launcher = typeof(MyJallero_Crossplatform.Droid.MainActivity).Assembly.GetTypes()
    .First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
var phone = new Context();
phone.StartActivity(new Intent(phone, launcher));
PrintScreen();

if (page != null)
{
    GcmServer.Send(Forms.Context, new Dictionary<string, string> { ["message"] = "Open " + page, ["page"] = page });
    NotificationManager.Posted.Last().ContentIntent.Send();
    PrintScreen();
}

static void PrintScreen()
{
    Android.OS.Looper.MainLooper.RunFor(TimeSpan.FromSeconds(1.5));
    var page = Application.Current.MainPage;
    page = (page as NavigationPage)?.CurrentPage ?? page;
    Console.WriteLine("[Screen] " + (page == null ? "no page" : page.GetType().Name + " \"" + page.Title + "\""));
    foreach (var list in (page as ContentPage)?.Content?.LogicalChildren.OfType<ListView>().Where(list => list.IsVisible) ?? Enumerable.Empty<ListView>())
    {
        foreach (var item in list.ItemsSource ?? new object[0])
        {
            Console.WriteLine("[Screen]   " + item.GetType().GetProperty("Title")?.GetValue(item));
        }
    }
}
