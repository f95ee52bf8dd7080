// Stand-in for Android.Content: Context and its wrappers, intents and their filters, broadcast
// receivers, the content resolver (the device's contacts) and the package manager. Every call
// is carried out by the stand-in OS (Stubs.Device.AndroidOS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs.Device;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1, GrantWriteUriPermission = 0x2, NoHistory = 0x40000000, SingleTop = 0x20000000,
        NewTask = 0x10000000, ClearTop = 0x04000000, ResetTaskIfNeeded = 0x00200000, ReorderToFront = 0x00020000, ClearTask = 0x00008000
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string CameraService = "camera";
        public const string NotificationService = "notification";
        public const string WindowService = "window";
        public const string MediaProjectionService = "media_projection";
        public const string TelephonyService = "phone";
        public const string AccessibilityService = "accessibility";
        public const string LayoutInflaterService = "layout_inflater";
        public const string VibratorService = "vibrator";

        public virtual string PackageName => AndroidOS.PackageName;
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Android.Content.Res.Resources Resources => AndroidOS.Resources;
        public virtual Android.Content.Res.Resources.Theme Theme => AndroidOS.Resources.NewTheme();
        public virtual ContentResolver ContentResolver => AndroidOS.ContentResolver;
        public virtual Android.Content.PM.PackageManager PackageManager => AndroidOS.PackageManager;
        public virtual Java.IO.File CacheDir => new Java.IO.File(DeviceState.Sub("data", "cache"));
        public virtual Java.IO.File FilesDir => new Java.IO.File(DeviceState.Sub("data", "files"));

        public virtual Java.IO.File[] GetExternalMediaDirs() =>
            new[] { new Java.IO.File(DeviceState.Sub("storage", "emulated", "0", "Android", "media", PackageName)) };

        public virtual void StartActivity(Intent intent) => AndroidOS.StartActivity(this, intent, -1);
        public virtual ComponentName StartService(Intent service) => AndroidOS.StartService(service);
        public virtual bool StopService(Intent name) => AndroidOS.StopService(name);
        public virtual Java.Lang.Object GetSystemService(string name) => AndroidOS.GetSystemService(this, name);
        /// <summary>
        /// Always returns null here; on Android it returns the current sticky broadcast that
        /// matches the filter, if there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidOS.RegisterReceiver(receiver, filter); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidOS.UnregisterReceiver(receiver);
        public virtual void SendBroadcast(Intent intent) => AndroidOS.SendBroadcast(intent);
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => AndroidOS.CheckPermission(permission);
        public virtual string GetString(int resId) => AndroidOS.Resources.GetString(resId);
    }

    public class ContextWrapper : Context { }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionOpenDocumentTree = "android.intent.action.OPEN_DOCUMENT_TREE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// packageContext is ignored, and Component holds the Type itself, whereas Android's Intent
        /// holds a ComponentName.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        /// <summary>The app class this intent names, if any.</summary>
        public Type Component { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, Java.Lang.Object value) { _extras[name] = value; return this; }
        /// <summary>
        /// A non-string extra gives its ToString() here; Android's getStringExtra gives null for
        /// it.
        /// </summary>
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v?.ToString() : null;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        /// <summary>
        /// flags are ignored, and this is never null because the stub's ResolveActivity always
        /// answers; on Android, an intent nothing handles gives null.
        /// </summary>
        public Android.Content.PM.ActivityInfo ResolveActivityInfo(Android.Content.PM.PackageManager pm, int flags) => pm.ResolveActivity(this);

        /// <summary>What the device shows for this intent.</summary>
        public override string ToString()
        {
            if (Action == ActionChooser && _extras.TryGetValue(ExtraIntent, out var inner))
                return "chooser \"" + GetStringExtra(ExtraTitle) + "\": " + inner;
            var parts = new List<string> { Action ?? Component?.Name ?? "(no action)" };
            if (Data != null) parts.Add("data=" + Data);
            if (Type != null) parts.Add("type=" + Type);
            foreach (var kv in _extras.Where(kv => kv.Key != ExtraIntent))
                parts.Add(kv.Key.Replace("android.intent.extra.", "") + "=" + kv.Value);
            return string.Join(" ", parts);
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { _actions.Add(action); }
        public void AddAction(string action) => _actions.Add(action);
        public bool HasAction(string action) => _actions.Contains(action);
        public IReadOnlyList<string> Actions => _actions;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Exported { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface { void Dismiss(); void Cancel(); }
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>The device's contacts: a phone-lookup query on DEVICE_DIR/contacts.csv.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // selection, selectionArgs and sortOrder are ignored here, and a null projection
            // throws, while on Android a null projection returns every column.
            var rows = new List<string[]>();
            string strFile = Path.Combine(DeviceState.Dir, "contacts.csv");
            string strUri = uri.ToString();
            if (strUri.StartsWith(Android.Provider.ContactsContract.PhoneLookup.ContentFilterUri.ToString()) && File.Exists(strFile))
            {
                string strNumber = Digits(Android.Net.Uri.Decode(uri.LastPathSegment));
                foreach (string strLine in File.ReadAllLines(strFile))
                {
                    string[] parts = strLine.Split(',');
                    if (parts.Length < 2 || strNumber.Length == 0) continue;
                    string strContact = Digits(parts[1]);
                    // Phone lookup matches numbers written in other formats (country code, spaces).
                    int intTail = Math.Min(7, Math.Min(strContact.Length, strNumber.Length));
                    if (strContact.Length > 0 && strContact.Substring(strContact.Length - intTail) == strNumber.Substring(strNumber.Length - intTail)
                        && (strContact.EndsWith(strNumber) || strNumber.EndsWith(strContact)))
                        rows.Add(projection.Select(p => p == Android.Provider.ContactsContract.Contacts.InterfaceConsts.DisplayName ? parts[0].Trim() : parts[1].Trim()).ToArray());
                }
            }
            return new Android.Database.ListCursor(projection, rows);
        }

        static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        int Count { get; }
        bool IsClosed { get; }
        void Close();
    }

    public class ListCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<string[]> _rows;
        int _position = -1;
        public ListCursor(string[] columns, List<string[]> rows) { _columns = columns; _rows = rows; }
        public bool MoveToFirst() { _position = 0; return _rows.Count > 0; }
        public bool MoveToNext() { _position++; return _position < _rows.Count; }
        public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);
        public string GetString(int columnIndex) => _rows[_position][columnIndex];
        public int Count => _rows.Count;
        public bool IsClosed { get; private set; }
        public void Close() => IsClosed = true;
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class PhoneLookup
        {
            public static Android.Net.Uri ContentFilterUri => Android.Net.Uri.Parse("content://com.android.contacts/phone_lookup");
        }
        public static class Contacts
        {
            public static class InterfaceConsts
            {
                public const string DisplayName = "display_name";
                public const string Number = "number";
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }
    [Flags] public enum PackageInfoFlags { Activities = 1 }
    [Flags]
    public enum ForegroundService { TypeNone = 0, TypeDataSync = 1, TypeMediaPlayback = 2, TypePhoneCall = 4, TypeLocation = 8, TypeConnectedDevice = 16, TypeMediaProjection = 32, TypeCamera = 64, TypeMicrophone = 128 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }
    public class ActivityInfo : Java.Lang.Object
    {
        public string Name { get; set; }
    }

    public class NameNotFoundException : Java.Lang.Exception
    {
        public NameNotFoundException(string name) : base(name) { }
    }

    /// <summary>The device has only this app and the system's screens installed (no store, no file manager).</summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidOS.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName };
        }

        /// <summary>The device's own viewer (files, folders, links) handles every view request.</summary>
        public ActivityInfo ResolveActivity(Android.Content.Intent intent) => new ActivityInfo { Name = "viewer" };
    }
}
