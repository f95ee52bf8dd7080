// Stand-in for Android.Provider: the system settings screens' actions, the overlay and secure
// settings, and the device's contacts (DEVICE_DIR/contacts.csv, lines "name,number").
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";
        public const string ActionAccessibilitySettings = "android.settings.ACCESSIBILITY_SETTINGS";

        public static bool CanDrawOverlays(Android.Content.Context context) => Stubs.Device.AndroidOS.OverlayAllowed;

        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(Android.Content.ContentResolver resolver, string name) => name == AndroidId ? "5714b0d0e3a1c2f4" : null;
        }
    }
}
