// Stand-in for Android.Content.Res, Android.Graphics and Android.OS threading: the app's
// resources (ids from its R class, layouts from Resources/), the display's metrics, and the
// main looper, whose handler posts to the device's main-thread queue.
using System;
using System.Linq;
using System.Reflection;
using Stubs.Device;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        /// <summary>The folder of the app's Resources (layout/, drawable/, values/), beside the app's assembly.</summary>
        public string ResourceDir => System.IO.Path.Combine(System.IO.Path.GetDirectoryName(AndroidOS.AppAssembly?.Location ?? AppContext.BaseDirectory), "Resources");

        Type RClass(string strKind)
        {
            Type r = AndroidOS.AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
            return r?.GetNestedType(strKind);
        }

        /// <summary>The entry's name for an id of the app's R class (R.Layout.avstools -> "avstools").</summary>
        public string GetResourceEntryName(int resId, string strKind)
        {
            var field = RClass(strKind)?.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == resId);
            if (field == null) throw new NotFoundException("Resource ID #0x" + resId.ToString("x"));
            return field.Name;
        }

        public int GetResourceId(string strName, string strKind)
        {
            var field = RClass(strKind)?.GetField(strName, BindingFlags.Public | BindingFlags.Static);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>The platform's dimensions: the status and navigation bars of the stand-in display.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) =>
            defPackage == "android" && defType == "dimen" ? name switch { "status_bar_height" => 1, "navigation_bar_height" => 2, _ => 0 } : 0;

        public int GetDimensionPixelSize(int id) => id switch
        {
            1 => (int)(24 * DisplayMetrics.Density),
            2 => (int)(48 * DisplayMetrics.Density),
            _ => throw new NotFoundException("Resource ID #0x" + id.ToString("x"))
        };

        public string GetString(int resId) => GetResourceEntryName(resId, "String");

        public Theme NewTheme() => new Theme(this);

        public class Theme : Java.Lang.Object
        {
            readonly Resources _res;
            public Theme(Resources res) { _res = res; }
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(attrs, _res);
        }

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public class TypedArray : Java.Lang.Object
    {
        readonly int[] _attrs;
        readonly Resources _res;
        public TypedArray(int[] attrs, Resources res) { _attrs = attrs; _res = res; }
        /// <summary>The theme's action bar is 56dp high.</summary>
        public float GetDimension(int index, float defValue) =>
            _attrs[index] == Android.Resource.Attribute.ActionBarSize ? 56 * _res.DisplayMetrics.Density : defValue;
        public void Recycle() { }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Attribute
        {
            public const int ActionBarSize = 16843499;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { Argb = argb; }
        public int Argb { get; }
        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Argb8(int a, int r, int g, int b) => new Color((a << 24) | (r << 16) | (g << 8) | b);
        public static Color ParseColor(string s) => new Color(unchecked((int)Convert.ToUInt32(s.TrimStart('#').PadLeft(8, 'F'), 16)));
    }

    public enum ImageFormatType { Unknown = 0, Rgb565 = 4, Nv16 = 16, Nv21 = 17, Yuy2 = 20, Jpeg = 256, Yuv420888 = 35, PrivateFormat = 34 }

    public class SurfaceTexture : Java.Lang.Object
    {
        public SurfaceTexture(int texName) { }
        public void SetDefaultBufferSize(int width, int height) { Width = width; Height = height; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public void Release() { }
    }

    public class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
    public class ColorDrawable : Drawable { public ColorDrawable(Android.Graphics.Color color) { } }
}

namespace Android.OS
{
    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => MainLooper;
    }

    /// <summary>Posts to the device's main thread, now or after a delay.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) { DeviceState.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable r) => Post(r.Run);
        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay((int)delayMillis).ContinueWith(_ => DeviceState.Post(action));
            return true;
        }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
    }

    public class HandlerThread : Java.Lang.Object
    {
        public HandlerThread(string name) { }
        public void Start() { }
        public Looper Looper => Looper.MainLooper;
        public bool QuitSafely() => true;
    }
}

namespace Android.Animation
{
    /// <summary>The app names the namespace only; no animator is called.</summary>
    public class ValueAnimator : Java.Lang.Object { }
}

namespace Android.Webkit
{
    /// <summary>The app names the namespace only; no web view is called here.</summary>
    public class WebView : Java.Lang.Object { }
}
