// Stand-in for the phone's telephony (call state changes come from the launcher's call,
// answer and hangup) and for the accessibility framework (the service the user switches on in
// the accessibility settings).
using System;
using System.Collections.Generic;
using System.Linq;
using Stubs.Device;

namespace Android.Telephony
{
    [Flags] public enum PhoneStateListenerFlags { None = 0, CallState = 32 }

    public class PhoneStateListener : Java.Lang.Object
    {
        public virtual void OnCallStateChanged(CallState state, string phoneNumber) { }
    }

    public class TelephonyManager : Java.Lang.Object
    {
        public static readonly List<PhoneStateListener> Listeners = new List<PhoneStateListener>();
        public static CallState State { get; private set; } = CallState.Idle;
        public static string Number { get; private set; } = "";

        public CallState CallState => State;

        public void Listen(PhoneStateListener listener, PhoneStateListenerFlags events)
        {
            Listeners.Remove(listener);
            if (events != PhoneStateListenerFlags.None) Listeners.Add(listener);
        }

        /// <summary>The phone's call state changes (ringing, off hook, idle): every listener hears it.</summary>
        public static void ChangeState(CallState state, string strNumber)
        {
            State = state;
            if (strNumber != null) Number = strNumber;
            foreach (var l in Listeners.ToList()) l.OnCallStateChanged(state, Number);
            if (state == CallState.Idle) Number = "";
        }
    }
}

namespace Android.AccessibilityServices
{
    [Flags] public enum FeedbackFlags { Spoken = 1, Haptic = 2, Audible = 4, Visual = 8, Generic = 16, AllMask = -1 }
    [Flags] public enum AccessibilityServiceFlags { Default = 1 }

    public class AccessibilityServiceInfo : Java.Lang.Object
    {
        public Android.Views.Accessibility.EventTypes EventTypes { get; set; }
        public FeedbackFlags FeedbackType { get; set; }
        public AccessibilityServiceFlags Flags { get; set; }
        public long NotificationTimeout { get; set; }
        public string Id { get; set; }
    }

    public abstract class AccessibilityService : Android.App.Service
    {
        public AccessibilityServiceInfo ServiceInfo { get; private set; }
        protected virtual void OnServiceConnected() { }
        internal void PerformServiceConnected() => OnServiceConnected();
        public abstract void OnAccessibilityEvent(Android.Views.Accessibility.AccessibilityEvent e);
        public abstract void OnInterrupt();
        public void SetServiceInfo(AccessibilityServiceInfo info) => ServiceInfo = info;
        public override Android.OS.IBinder OnBind(Android.Content.Intent intent) => null;
    }
}

namespace Android.Views.Accessibility
{
    [Flags] public enum EventTypes { AllMask = -1 }

    public class AccessibilityEvent : Java.Lang.Object { }

    public class AccessibilityManager : Java.Lang.Object
    {
        public IList<Android.AccessibilityServices.AccessibilityServiceInfo> GetEnabledAccessibilityServiceList(Android.AccessibilityServices.FeedbackFlags feedbackTypeFlags) =>
            AndroidOS.AccessibilityEnabled
                ? new List<Android.AccessibilityServices.AccessibilityServiceInfo> { new Android.AccessibilityServices.AccessibilityServiceInfo { Id = AndroidOS.AccessibilityServiceId } }
                : new List<Android.AccessibilityServices.AccessibilityServiceInfo>();
    }
}
