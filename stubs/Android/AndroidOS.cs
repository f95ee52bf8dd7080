// Stand-in for the Android OS of a plain device: it creates the app's Application, drives
// activities and services through their lifecycle, delivers broadcasts to registered receivers,
// holds the app's permissions and asks the user for them, keeps notifications, dialogs and the
// system screens (settings, pickers, consent) that the app opened, and answers system services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Stubs.Device
{
    public static class AndroidOS
    {
        public static string PackageName = "app";
        public static Assembly AppAssembly;

        public static readonly Android.Content.Res.Resources Resources = new Android.Content.Res.Resources();
        public static readonly ContentResolver ContentResolver = new ContentResolver();
        public static readonly PackageManager PackageManager = new PackageManager();
        internal static readonly Context FallbackContext = new ContextWrapper();

        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<Service> Services = new List<Service>();
        public static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();
        public static readonly SortedDictionary<int, Notification> Notifications = new SortedDictionary<int, Notification>();
        public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        public static readonly HashSet<string> Granted = new HashSet<string>();
        public static readonly Dictionary<string, int> DeniedCount = new Dictionary<string, int>();
        public static bool OverlayAllowed;
        public static bool AccessibilityEnabled;

        /// <summary>A permission prompt waiting for the user's answer.</summary>
        public class PermissionPrompt
        {
            public Activity Activity;
            public string[] Permissions;
            public int RequestCode;
        }
        public static PermissionPrompt PendingPrompt;

        /// <summary>A system screen or another app's screen that the app opened, waiting for the user.</summary>
        public class SystemScreen
        {
            public Intent Intent;
            public Activity Caller;
            public int RequestCode;
        }
        public static readonly List<SystemScreen> Screens = new List<SystemScreen>();

        public static Activity TopActivity => Activities.LastOrDefault(a => !a.IsFinishing);

        #region App start

        /// <summary>What the device does when the user taps the app icon: the Application, then the launcher activity.</summary>
        public static void Launch(Type applicationType, Type mainActivity, Intent intent)
        {
            AppAssembly = applicationType.Assembly;
            Read_Manifest();
            if (Application.Current == null)
            {
                var app = (Application)Activator.CreateInstance(applicationType, new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer });
                Application.Current = app;
                app.OnCreate();
            }
            intent.Component = mainActivity;
            StartActivity(Application.Context, intent, -1);
        }

        /// <summary>The app's package name, label and version, from the AndroidManifest.xml installed beside it.</summary>
        static void Read_Manifest()
        {
            string strFile = Path.Combine(Path.GetDirectoryName(AppAssembly.Location), "AndroidManifest.xml");
            if (!File.Exists(strFile)) return;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var manifest = XDocument.Load(strFile).Root;
            PackageName = (string)manifest.Attribute("package") ?? PackageName;
            Application.AppVersion = (string)manifest.Attribute(android + "versionName") ?? Application.AppVersion;
            Application.AppLabel = (string)manifest.Element("application")?.Attribute(android + "label") ?? Application.AppLabel;
        }

        #endregion

        #region Activities

        public static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent.Component != null && typeof(Activity).IsAssignableFrom(intent.Component))
            {
                var previous = TopActivity;
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                Activities.Add(activity);
                previous?.PerformPause();
                activity.Creating = true;
                activity.PerformCreate(null);
                activity.Creating = false;
                if (activity.IsFinishing) { Activities.Remove(activity); activity.PerformDestroy(); previous?.PerformResume(); return; }
                activity.PerformStart();
                activity.PerformResume();
                previous?.PerformStop();
                return;
            }
            Screens.Add(new SystemScreen { Intent = intent, Caller = from as Activity ?? TopActivity, RequestCode = requestCode });
            DeviceState.Show(intent.ToString());
        }

        internal static void FinishActivity(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            // An activity finishing inside OnCreate is removed by StartActivity.
            if (!activity.Creating) Remove(activity);
        }

        static void Remove(Activity activity)
        {
            bool blnWasTop = TopActivityOrSelf() == activity;
            if (activity.IsResumed) activity.PerformPause();
            Activities.Remove(activity);
            if (blnWasTop) TopActivity?.PerformResume();
            activity.PerformStop();
            activity.PerformDestroy();
        }

        static Activity TopActivityOrSelf() => Activities.LastOrDefault();

        /// <summary>The user leaves the system screen on top: it answers its caller with the given result.</summary>
        public static void AnswerScreen(SystemScreen screen, Result result, Intent data = null)
        {
            Screens.Remove(screen);
            if (screen.RequestCode >= 0 && screen.Caller != null && !screen.Caller.IsDestroyed)
                screen.Caller.PerformActivityResult(screen.RequestCode, result, data);
        }

        #endregion

        #region Permissions

        public static Permission CheckPermission(string permission) =>
            Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            PendingPrompt = new PermissionPrompt { Activity = activity, Permissions = permissions, RequestCode = requestCode };
        }

        public static bool ShouldShowRationale(string permission) => DeniedCount.TryGetValue(permission, out int n) && n == 1;

        /// <summary>The user answers the permission prompt.</summary>
        public static void AnswerPrompt(bool blnAllow)
        {
            var prompt = PendingPrompt;
            PendingPrompt = null;
            foreach (string p in prompt.Permissions)
            {
                if (blnAllow) Granted.Add(p);
                else DeniedCount[p] = DeniedCount.TryGetValue(p, out int n) ? n + 1 : 1;
            }
            var results = prompt.Permissions.Select(p => blnAllow ? Permission.Granted : Permission.Denied).ToArray();
            // All permissions in one prompt are granted or denied together here. Android asks for
            // each permission group separately, so the user can allow some and deny others.
            prompt.Activity.OnRequestPermissionsResult(prompt.RequestCode, prompt.Permissions, results);
        }

        #endregion

        #region Services

        public static ComponentName StartService(Intent intent)
        {
            var service = Services.FirstOrDefault(s => s.GetType() == intent.Component);
            if (service == null)
            {
                service = (Service)Activator.CreateInstance(intent.Component, true);
                Services.Add(service);
                service.OnCreate();
            }
            // The start id here is the number of running services. On Android it is a per-service
            // number that grows with every start request.
            service.OnStartCommand(intent, 0, Services.Count);
            return new ComponentName(PackageName, intent.Component.FullName);
        }

        public static bool StopService(Intent intent)
        {
            var service = Services.FirstOrDefault(s => s.GetType() == intent.Component);
            return service != null && StopService(service);
        }

        public static bool StopService(Service service)
        {
            if (!Services.Remove(service)) return false;
            service.OnDestroy();
            if (service.ForegroundId >= 0) CancelNotification(service.ForegroundId);
            return true;
        }

        /// <summary>The accessibility settings switch for the app's accessibility service.</summary>
        public static void SetAccessibilityEnabled(bool blnEnabled)
        {
            AccessibilityEnabled = blnEnabled;
            Type type = AccessibilityServiceType;
            if (type == null) return;
            var running = Services.FirstOrDefault(s => s.GetType() == type);
            if (blnEnabled && running == null)
            {
                var service = (Android.AccessibilityServices.AccessibilityService)Activator.CreateInstance(type, true);
                Services.Add(service);
                service.OnCreate();
                service.PerformServiceConnected();
            }
            else if (!blnEnabled && running != null)
            {
                StopService(running);
            }
        }

        /// <summary>The app's accessibility service class, if it has one.</summary>
        static Type AccessibilityServiceType =>
            AppAssembly?.GetTypes().FirstOrDefault(t => typeof(Android.AccessibilityServices.AccessibilityService).IsAssignableFrom(t) && !t.IsAbstract);

        public static string AccessibilityServiceId
        {
            get
            {
                Type type = AccessibilityServiceType;
                string strName = type?.GetCustomAttribute<ServiceAttribute>()?.Name ?? type?.FullName;
                return PackageName + "/" + strName;
            }
        }

        #endregion

        #region Broadcasts and notifications

        public static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Receivers.Add((receiver, filter));

        public static void UnregisterReceiver(BroadcastReceiver receiver) => Receivers.RemoveAll(r => r.Receiver == receiver);

        public static void SendBroadcast(Intent intent)
        {
            // Receivers run at once, inside this call, before it returns. On Android a broadcast
            // is delivered later, on the main thread.
            foreach (var r in Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList())
                r.Receiver.OnReceive(Application.Context, intent);
        }

        public static void Notify(int id, Notification notification) => Notifications[id] = notification;
        public static void CancelNotification(int id) => Notifications.Remove(id);

        #endregion

        #region System services

        static readonly Dictionary<string, Java.Lang.Object> _systemServices = new Dictionary<string, Java.Lang.Object>();

        public static Java.Lang.Object GetSystemService(Context context, string name)
        {
            if (!_systemServices.TryGetValue(name, out Java.Lang.Object service))
            {
                service = (Java.Lang.Object)(name switch
                {
                    Context.NotificationService => new NotificationManager(),
                    Context.AudioService => new Android.Media.AudioManager(),
                    Context.CameraService => new Android.Hardware.Camera2.CameraManager(),
                    Context.WindowService => new Android.Views.WindowManagerImpl(),
                    Context.MediaProjectionService => new Android.Media.Projection.MediaProjectionManager(),
                    Context.TelephonyService => new Android.Telephony.TelephonyManager(),
                    Context.AccessibilityService => new Android.Views.Accessibility.AccessibilityManager(),
                    _ => null
                });
                if (service != null) _systemServices[name] = service;
            }
            if (name == Context.LayoutInflaterService) return new Android.Views.LayoutInflater(context);
            return service;
        }

        #endregion

        /// <summary>Forgets everything (a new device), for a fresh start of the launcher in the same process.</summary>
        public static void Reset()
        {
            foreach (var s in Services.ToList()) { try { StopService(s); } catch (Exception) { } }
            Activities.Clear(); Services.Clear(); Receivers.Clear(); Notifications.Clear(); Channels.Clear();
            Dialogs.Clear(); Granted.Clear(); DeniedCount.Clear(); Screens.Clear(); _systemServices.Clear();
            PendingPrompt = null; OverlayAllowed = false; AccessibilityEnabled = false;
            Application.Current = null;
        }
    }
}
