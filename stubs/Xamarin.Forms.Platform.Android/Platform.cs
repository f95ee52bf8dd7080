// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init and the activities that host a Forms
// Application. As the real platform does, Forms.Init sets Device.PlatformServices (the main
// thread is the device's queue) and a system resources provider; the activities forward their
// lifecycle to the Application (start, sleep, resume) and to the shown page (Appearing and
// Disappearing, none while the activity is paused or finished).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Stubs.Device;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

[assembly: Dependency(typeof(Xamarin.Forms.Platform.Android.SystemResourcesProvider))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new Xamarin.Forms.Platform.Android.PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<Xamarin.Forms.Platform.Android.SystemResourcesProvider>();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dict = new ResourceDictionary();
            dict[Device.Styles.BodyStyleKey] = new Style(typeof(Label));
            dict[Device.Styles.TitleStyleKey] = new Style(typeof(Label));
            dict[Device.Styles.SubtitleStyleKey] = new Style(typeof(Label));
            dict[Device.Styles.CaptionStyleKey] = new Style(typeof(Label));
            dict[Device.Styles.ListItemTextStyleKey] = new Style(typeof(Label));
            dict[Device.Styles.ListItemDetailTextStyleKey] = new Style(typeof(Label));
            return dict;
        }
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => Thread.CurrentThread.ManagedThreadId != DeviceState.MainThreadId;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light here, whatever the device's setting, unlike the real platform.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => DeviceState.Post(action);
        public Ticker CreateTicker() => new PlainTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        public string GetMD5Hash(string input) => GetHash(input);
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Subtitle => 16, NamedSize.Title => 24, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));
        /// <summary>
        /// Isolated storage throws here; the real platform gives the app's store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Launcher.OpenAsync(uri);
        /// <summary>
        /// Quitting does nothing in this stub.
        /// </summary>
        public void QuitApplication() { }
        /// <summary>
        /// Every native view measures 100 by 40 in this stub; the real platform measures the
        /// Android view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => DeviceState.Post(() => { if (!callback()) timer.Dispose(); else timer.Change(interval, Timeout.InfiniteTimeSpan); }), null, interval, Timeout.InfiniteTimeSpan);
        }

        class PlainTicker : Ticker
        {
            Timer _timer;
            protected override void EnableTimer() => _timer = new Timer(_ => DeviceState.Post(() => SendSignals()), null, 16, 16);
            protected override void DisableTimer() { _timer?.Dispose(); _timer = null; }
        }
    }

    /// <summary>What the platform does for a hosted Forms application: its lifecycle and the shown page's.</summary>
    public static class FormsHost
    {
        public static Application Application { get; private set; }
        static Page _shown;
        static bool _blnStarted, _blnResumed;

        internal static void Load(Application application)
        {
            Application = application;
            _shown = null;
            _blnStarted = _blnResumed = false;
        }

        static void Call(object target, string strMethod)
        {
            var m = target.GetType().GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            m?.Invoke(target, null);
        }

        internal static void Started()
        {
            if (Application == null || _blnStarted) return;
            _blnStarted = true;
            Call(Application, "SendStart");
        }

        internal static void Resumed()
        {
            if (Application == null) return;
            _blnResumed = true;
            Refresh();
        }

        internal static void Paused()
        {
            if (Application == null) return;
            _blnResumed = false;
            if (_shown != null) { Call(_shown, "SendDisappearing"); _shown = null; }
        }

        internal static void Stopped()
        {
            if (Application == null) return;
            Call(Application, "SendSleep");
        }

        internal static void Restarted()
        {
            if (Application == null) return;
            Call(Application, "SendResume");
        }

        /// <summary>The page on screen now: the top modal page, else the main page's current detail/tab/navigation page.</summary>
        public static Page ShownPage
        {
            get
            {
                if (Application?.MainPage == null) return null;
                var modal = Application.MainPage.Navigation.ModalStack.LastOrDefault();
                return Inner(modal ?? Application.MainPage);
            }
        }

        public static Page Inner(Page page)
        {
            switch (page)
            {
                case FlyoutPage f when f.IsPresented: return f.Flyout;
                case FlyoutPage f: return Inner(f.Detail);
                case NavigationPage n: return Inner(n.CurrentPage);
                case TabbedPage t when t.CurrentPage != null: return t;
                default: return page;
            }
        }

        /// <summary>Sends Disappearing and Appearing when the shown page has changed, as the renderers do; a paused or finished activity's pages get none.</summary>
        public static void Refresh()
        {
            if (Application == null || !_blnResumed) return;
            Page now = ShownPage;
            if (now == _shown) return;
            var old = _shown;
            _shown = now;
            if (old != null) Call(old, "SendDisappearing");
            if (now != null) Call(now, "SendAppearing");
        }
    }

    /// <summary>A plain Forms activity: the app's service activity only initialises Forms in it and finishes.</summary>
    public class FormsApplicationActivity : global::Android.App.Activity { }

    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }
        bool _blnLoaded, _blnStopped;

        protected void LoadApplication(Application application)
        {
            if (TabLayoutResource == 0 || ToolbarResource == 0) throw new InvalidOperationException("TabLayoutResource and ToolbarResource must be set before LoadApplication");
            Xamarin.Forms.Application.Current = application;
            FormsHost.Load(application);
            _blnLoaded = true;
        }

        protected override void OnStart() { base.OnStart(); if (!_blnLoaded) return; if (_blnStopped) FormsHost.Restarted(); _blnStopped = false; FormsHost.Started(); }
        protected override void OnResume() { base.OnResume(); if (_blnLoaded) FormsHost.Resumed(); }
        protected override void OnPause() { base.OnPause(); if (_blnLoaded) FormsHost.Paused(); }
        protected override void OnStop() { base.OnStop(); if (!_blnLoaded) return; _blnStopped = true; FormsHost.Stopped(); }

        /// <summary>The back key: the shown page may handle it, else the navigation pops, else the activity finishes.</summary>
        public override void OnBackPressed()
        {
            if (_blnLoaded && FormsHost.Application?.MainPage?.SendBackButtonPressed() == true) { FormsHost.Refresh(); return; }
            base.OnBackPressed();
        }
    }
}
