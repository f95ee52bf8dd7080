// Stand-in for the phone itself: the state a real device keeps outside the app (its storage
// folder, the main thread's queue, what is on the screen: toasts, dialogs, notifications,
// overlay windows, permission prompts and the system screens the app opened). The launcher
// reads and drives it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Stubs.Device
{
    public static class DeviceState
    {
        static string _strDir;

        /// <summary>DEVICE_DIR, or ./device under the current folder.</summary>
        public static string Dir
        {
            get
            {
                if (_strDir == null)
                {
                    string strEnv = System.Environment.GetEnvironmentVariable("DEVICE_DIR");
                    _strDir = Path.GetFullPath(string.IsNullOrEmpty(strEnv) ? Path.Combine(System.Environment.CurrentDirectory, "device") : strEnv);
                    Directory.CreateDirectory(_strDir);
                }
                return _strDir;
            }
        }

        /// <summary>A new device: DEVICE_DIR is read again and everything the device held is forgotten.</summary>
        public static void Reset()
        {
            AndroidOS.Reset();
            _strDir = null;
            while (_mainQueue.TryTake(out _)) { }
            lock (Toasts) Toasts.Clear();
            lock (Shown) Shown.Clear();
            Errors.Clear();
            Microphone.Reset();
            Cameras.Open.Clear();
            Android.Views.WindowManagerImpl.Windows.Clear();
            Android.Telephony.TelephonyManager.Listeners.Clear();
            // The app's process starts anew: nothing stays subscribed to its messages.
            foreach (var f in typeof(Xamarin.Forms.MessagingCenter).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                (f.GetValue(Xamarin.Forms.MessagingCenter.Instance) as System.Collections.IDictionary)?.Clear();
        }

        public static string Sub(params string[] parts)
        {
            string strPath = Path.Combine(Dir, Path.Combine(parts));
            Directory.CreateDirectory(strPath);
            return strPath;
        }

        #region Main thread

        static readonly BlockingCollection<Action> _mainQueue = new BlockingCollection<Action>();
        public static int MainThreadId = Thread.CurrentThread.ManagedThreadId;
        public static readonly List<string> Errors = new List<string>();

        public static void Post(Action action) => _mainQueue.Add(action);

        /// <summary>Runs what is queued for the main thread until the queue stays empty.</summary>
        public static void Drain(int intSettleMs = 30)
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            var sync = SynchronizationContext.Current as MainSyncContext;
            if (sync == null) SynchronizationContext.SetSynchronizationContext(new MainSyncContext());
            DateTime dtQuiet = DateTime.Now.AddMilliseconds(intSettleMs);
            while (true)
            {
                if (_mainQueue.TryTake(out Action action, 5))
                {
                    try { action(); }
                    catch (Exception ex) { Errors.Add(ex.ToString()); Console.Error.WriteLine(ex); }
                    dtQuiet = DateTime.Now.AddMilliseconds(intSettleMs);
                }
                else if (DateTime.Now >= dtQuiet)
                {
                    return;
                }
            }
        }

        /// <summary>Continuations of the app's awaits come back to the main queue, as on Android.</summary>
        public class MainSyncContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => DeviceState.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread.ManagedThreadId == MainThreadId) d(state);
                else { var done = new ManualResetEventSlim(); DeviceState.Post(() => { try { d(state); } finally { done.Set(); } }); done.Wait(); }
            }
            public override SynchronizationContext CreateCopy() => this;
        }

        #endregion

        #region What the screen shows

        public static readonly List<string> Toasts = new List<string>();
        /// <summary>System screens and other apps the app opened, newest last (intents the device shows).</summary>
        public static readonly List<string> Shown = new List<string>();

        public static void Show(string strWhat)
        {
            lock (Shown) Shown.Add(strWhat);
        }

        public static void Toast(string strText)
        {
            lock (Toasts) Toasts.Add(strText);
        }

        #endregion
    }
}
