// Stand-in for Xamarin.Essentials: the served package only throws outside a real phone. These
// classes do the same work through the Android stand-in (the app's context, its permissions,
// the device's display and the intents the device shows).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Stubs.Device;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            CurrentActivity = activity;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (Permissions.Pending.TryGetValue(requestCode, out var tcs))
            {
                Permissions.Pending.Remove(requestCode);
                bool blnGranted = grantResults != null && grantResults.Length > 0 && grantResults.All(g => g == Android.Content.PM.Permission.Granted);
                tcs.TrySetResult(blnGranted ? PermissionStatus.Granted : PermissionStatus.Denied);
            }
        }
    }

    public static class AppInfo
    {
        public static string Name => Android.App.Application.AppLabel;
        public static string PackageName => Android.App.Application.Context.PackageName;
        public static Version Version => new Version(Android.App.Application.AppVersion);
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        internal static readonly Dictionary<int, TaskCompletionSource<PermissionStatus>> Pending = new Dictionary<int, TaskCompletionSource<PermissionStatus>>();
        const int REQUEST_BASE = 40000;

        public abstract class BasePermission
        {
            public abstract string[] AndroidPermissions { get; }
        }
        public class StorageRead : BasePermission { public override string[] AndroidPermissions => new[] { Android.Manifest.Permission.ReadExternalStorage }; }
        public class StorageWrite : BasePermission { public override string[] AndroidPermissions => new[] { Android.Manifest.Permission.WriteExternalStorage }; }
        public class ContactsRead : BasePermission { public override string[] AndroidPermissions => new[] { Android.Manifest.Permission.ReadContacts }; }
        public class Phone : BasePermission { public override string[] AndroidPermissions => new[] { Android.Manifest.Permission.ReadPhoneState }; }
        public class Microphone : BasePermission { public override string[] AndroidPermissions => new[] { Android.Manifest.Permission.RecordAudio }; }
        public class Camera : BasePermission { public override string[] AndroidPermissions => new[] { Android.Manifest.Permission.Camera }; }

        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new()
        {
            bool blnGranted = new T().AndroidPermissions.All(p => Android.App.Application.Context.CheckSelfPermission(p) == Android.Content.PM.Permission.Granted);
            return Task.FromResult(blnGranted ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new()
        {
            string[] astrPermissions = new T().AndroidPermissions;
            if (astrPermissions.All(p => Android.App.Application.Context.CheckSelfPermission(p) == Android.Content.PM.Permission.Granted))
                return Task.FromResult(PermissionStatus.Granted);
            int intCode = REQUEST_BASE + Pending.Count;
            var tcs = new TaskCompletionSource<PermissionStatus>();
            Pending[intCode] = tcs;
            AndroidX.Core.App.ActivityCompat.RequestPermissions(Platform.CurrentActivity, astrPermissions, intCode);
            return tcs.Task;
        }
    }

    public enum DisplayOrientation { Unknown, Portrait, Landscape }
    public enum DisplayRotation { Unknown, Rotation0, Rotation90, Rotation180, Rotation270 }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width; Height = height; Density = density; Orientation = orientation; Rotation = rotation;
        }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var dm = Android.App.Application.Context.Resources.DisplayMetrics;
                // Orientation and rotation are always Portrait and Rotation0 in this stub;
                // Essentials reports the display's real ones.
                return new DisplayInfo(dm.WidthPixels, dm.HeightPixels, dm.Density, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
            }
        }
    }

    public static class FileSystem
    {
        public static string CacheDirectory => Android.App.Application.Context.CacheDir.AbsolutePath;
    }

    public class FileBase
    {
        public FileBase(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
        public string ContentType { get; set; }
    }
    public class ReadOnlyFile : FileBase { public ReadOnlyFile(string fullPath) : base(fullPath) { } }
    public class ShareFile : FileBase { public ShareFile(string fullPath) : base(fullPath) { } }
    public class EmailAttachment : FileBase { public EmailAttachment(string fullPath) : base(fullPath) { } }

    public class OpenFileRequest
    {
        public string Title { get; set; }
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.OriginalString));
            intent.SetFlags(Android.Content.ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            if (!System.IO.File.Exists(request.File.FullPath))
                throw new FileNotFoundException(request.File.FullPath);
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
            intent.SetDataAndType(Android.Net.Uri.Parse("file://" + request.File.FullPath), request.File.ContentType ?? "*/*");
            intent.SetFlags(Android.Content.ActivityFlags.NewTask | Android.Content.ActivityFlags.GrantReadUriPermission);
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri)
        {
            try { OpenAsync(uri); return Task.FromResult(true); }
            catch (Exception) { return Task.FromResult(false); }
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public class ShareMultipleFilesRequest
    {
        public string Title { get; set; }
        public List<ShareFile> Files { get; set; } = new List<ShareFile>();
    }

    public static class Share
    {
        public static Task RequestAsync(string text) => RequestAsync(new ShareTextRequest { Text = text });

        public static Task RequestAsync(ShareTextRequest request)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Android.Content.Intent.ExtraText, string.Join(" ", new[] { request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s))));
            Android.App.Application.Context.StartActivity(Android.Content.Intent.CreateChooser(intent, request.Title));
            return Task.CompletedTask;
        }

        public static Task RequestAsync(ShareMultipleFilesRequest request)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionSendMultiple);
            intent.SetType("*/*");
            // The paths go as one ';'-joined string here; Essentials sends a list of content URIs.
            intent.PutExtra(Android.Content.Intent.ExtraStream, string.Join(";", request.Files.Select(f => f.FullPath)));
            Android.App.Application.Context.StartActivity(Android.Content.Intent.CreateChooser(intent, request.Title));
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
        public List<EmailAttachment> Attachments { get; set; } = new List<EmailAttachment>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionSendMultiple);
            intent.SetType("message/rfc822");
            // Recipients go as one ';'-joined string here; Essentials passes them as a string
            // array.
            intent.PutExtra(Android.Content.Intent.ExtraEmail, string.Join(";", message.To));
            intent.PutExtra(Android.Content.Intent.ExtraSubject, message.Subject);
            intent.PutExtra(Android.Content.Intent.ExtraText, message.Body);
            intent.PutExtra(Android.Content.Intent.ExtraStream, string.Join(";", message.Attachments.Select(a => a.FullPath)));
            Android.App.Application.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
