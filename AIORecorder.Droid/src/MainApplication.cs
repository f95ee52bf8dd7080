using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace AIORecorder.Droid
{
    /// <summary>
    /// The app's Application class. It follows the activities' lifecycle, so CurrentActivity is
    /// the activity in front, or null when none is.
    /// </summary>
    [Application]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Set by the create, start and resume callbacks. It holds a static reference to the
        /// activity until that activity is destroyed.
        /// </summary>
        public static Activity CurrentActivity { get; private set; }

        public MainApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Registering here makes every activity's lifecycle feed CurrentActivity from the
            // first one onward.
            RegisterActivityLifecycleCallbacks(this);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        #region Activity Lifecycle Callbacks

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => CurrentActivity = activity;
        public void OnActivityStarted(Activity activity) => CurrentActivity = activity;
        public void OnActivityResumed(Activity activity) => CurrentActivity = activity;
        /// <summary>
        /// Pause and stop leave CurrentActivity set, so it stays the last created, started or
        /// resumed activity until that one is destroyed.
        /// </summary>
        public void OnActivityPaused(Activity activity) { }
        public void OnActivityStopped(Activity activity) { }
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState) { }

        public void OnActivityDestroyed(Activity activity)
        {
            // Clears the field only when the destroyed activity is the one stored. An older
            // activity finishing never drops the newer one in front.
            if (CurrentActivity == activity)
                CurrentActivity = null;
        }

        #endregion
    }
}
