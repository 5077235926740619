// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init with
// its platform services, and FormsApplicationActivity doing the renderers' part for the pages on
// screen (platform enabled, laid out at the display's size in dp, appearing and disappearing),
// showing alerts as printed dialogs and passing on the back key, and the web view renderer's part
// (loading addresses, the web history, going back). Pages are not fetched: only addresses are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            var metrics = activity.Resources.DisplayMetrics;
            var shortSideDp = Math.Min(metrics.WidthPixels, metrics.HeightPixels) / metrics.Density;
            Device.SetIdiom(shortSideDp >= 600 ? TargetIdiom.Tablet : TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class NoAnimationTicker : Ticker
        {
            // Animations finish at once: there is no screen to draw their frames on.
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => Looper.MainLooper.Thread != Thread.CurrentThread;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                if (IsInvokeRequired) Looper.MainLooper.Post(_ => action(), null);
                else action();
            }
            public Ticker CreateTicker() => new NoAnimationTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) =>
                Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
                size == NamedSize.Micro ? 10 : size == NamedSize.Medium ? 17 : size == NamedSize.Large ? 22 : 14;

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
                new HttpClient().GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>As on Android: an ACTION_VIEW intent for the address.</summary>
            public void OpenUriAction(Uri uri) =>
                Context.StartActivity(new Intent(Intent.ActionView) { Data = uri.OriginalString });

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }

            public void QuitApplication() { }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(Size.Zero);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsApplicationActivity : global::Android.App.Activity
    {
        static readonly object AlertPrinter = new object();

        Application application;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(AlertPrinter, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertPrinter, Page.AlertSignalName, (page, alert) =>
                Console.WriteLine("[Dialog] " + alert.Title + ": " + alert.Message + " [" + alert.Accept + "] [" + alert.Cancel + "]"));
            Track(application, nameof(Application.MainPage), () => application.MainPage);
            Show(application.MainPage);
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() != true)
            {
                base.OnBackPressed();
            }
        }

        /// <summary>The page under that property leaves the screen when it changes; the new one comes on.</summary>
        void Track(BindableObject owner, string property, Func<Page> page)
        {
            owner.PropertyChanging += (s, e) =>
            {
                if (e.PropertyName == property) page()?.SendDisappearing();
            };
            owner.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == property) Show(page());
            };
        }

        static IEnumerable<WebView> WebViews(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(WebViews).Concat(new[] { element }.OfType<WebView>());

        void Show(Page page)
        {
            if (page == null) return;
            page.IsPlatformEnabled = true;
            var metrics = Resources.DisplayMetrics;
            page.Layout(new Rectangle(0, 0, metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density));
            if (page is NavigationPage navigation)
            {
                Track(navigation, nameof(NavigationPage.CurrentPage), () => navigation.CurrentPage);
                Show(navigation.CurrentPage);
            }
            else foreach (var webView in WebViews(page))
            {
                WebViewRenderer.Attach(webView);
            }
            page.SendAppearing();
        }
    }

    /// <summary>
    /// A web view on screen: loads its Source address (Navigating, then, unless a handler cancels
    /// it, the web history and Navigated once the main thread gets to it) and goes back through
    /// that history.
    /// </summary>
    public class WebViewRenderer
    {
        static readonly ConditionalWeakTable<WebView, WebViewRenderer> Renderers = new ConditionalWeakTable<WebView, WebViewRenderer>();

        readonly WebView webView;
        readonly List<string> history = new List<string>();

        WebViewRenderer(WebView webView)
        {
            this.webView = webView;
            webView.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName && Address != history.LastOrDefault()) Load(Address);
            };
            webView.GoBackRequested += (s, e) => GoBack();
        }

        internal static void Attach(WebView webView)
        {
            if (Renderers.TryGetValue(webView, out _)) return;
            var renderer = new WebViewRenderer(webView);
            Renderers.Add(webView, renderer);
            renderer.Load(renderer.Address);
        }

        /// <summary>The user taps a link to the address in a web view on screen; true when the web view goes there.</summary>
        public static bool FollowLink(WebView webView, string url)
        {
            if (!Renderers.TryGetValue(webView, out var renderer)) throw new InvalidOperationException("The web view is not on screen.");
            return renderer.Load(url);
        }

        string Address => ((UrlWebViewSource)webView.Source).Url;

        IWebViewController Controller => webView;

        /// <summary>A page starts loading; false when a Navigating handler cancels it.</summary>
        bool Navigating(WebNavigationEvent navigationEvent, string url)
        {
            var navigating = new WebNavigatingEventArgs(navigationEvent, new UrlWebViewSource { Url = url }, url);
            Controller.SendNavigating(navigating);
            return !navigating.Cancel;
        }

        bool Load(string url)
        {
            if (!Navigating(WebNavigationEvent.NewPage, url)) return false;
            history.Add(url);
            Show(WebNavigationEvent.NewPage);
            return true;
        }

        void GoBack()
        {
            if (history.Count < 2 || !Navigating(WebNavigationEvent.Back, history[history.Count - 2])) return;
            history.RemoveAt(history.Count - 1);
            Show(WebNavigationEvent.Back);
        }

        /// <summary>The last address of the history is the web view's page; its loading ends later on the main thread.</summary>
        void Show(WebNavigationEvent navigationEvent)
        {
            var url = history[history.Count - 1];
            webView.Source = url;
            Controller.CanGoBack = history.Count > 1;
            var source = webView.Source;
            Looper.MainLooper.Post(_ =>
            {
                Console.WriteLine("[WebView] " + url);
                Controller.SendNavigated(new WebNavigatedEventArgs(navigationEvent, source, url, WebNavigationResult.Success));
            }, null);
        }
    }
}
