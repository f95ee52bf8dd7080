// Stand-in for Android.Content.Res, Android.Graphics and Android.OS.Handler: the app's
// resources (ids from its R class, layouts from Resources/) and the display's metrics.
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
    }

    public enum ImageFormatType { Unknown = 0, Rgb565 = 4, Nv16 = 16, Nv21 = 17, Yuy2 = 20, Jpeg = 256, Yuv420888 = 35, PrivateFormat = 34 }

    public class SurfaceTexture : Java.Lang.Object
    {
        public SurfaceTexture(int texName) { }
        public void Release() { }
    }

}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
}

namespace Android.OS
{
    /// <summary>A thread's message queue; the app passes none where the platform takes one.</summary>
    public class Handler : Java.Lang.Object { }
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
