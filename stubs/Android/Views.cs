// Stand-in for Android.Views and Android.Widget: the views the app looks up in its layouts,
// touch and click listeners, the window manager that holds overlay windows, and the layout
// inflater that builds views from the app's layout XML (Resources/layout/NAME.xml, the name
// found from the R id by reflection).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Stubs.Device;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Top = 48, Right = 5, Bottom = 80, Center = 17, CenterHorizontal = 1, CenterVertical = 16, Start = 8388611, End = 8388613 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }
    public enum WindowManagerTypes { Phone = 2002, SystemAlert = 2003, Toast = 2005, ApplicationOverlay = 2038 }
    [Flags]
    public enum WindowManagerFlags { NotFocusable = 8, NotTouchable = 16, NotTouchModal = 32, LayoutNoLimits = 512, KeepScreenOn = 128, LayoutInScreen = 256 }
    public enum Format { Unknown = 0, Translucent = -3, Transparent = -2, Opaque = -1, Rgba8888 = 1 }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float rawX, float rawY) { Action = action; RawX = rawX; RawY = rawY; }
        public MotionEventActions Action { get; }
        public float RawX { get; }
        public float RawY { get; }
    }

    public class ViewGroupLayoutParams : Java.Lang.Object
    {
        public const int MatchParent = -1;
        public const int WrapContent = -2;
        public ViewGroupLayoutParams(int width, int height) { Width = width; Height = height; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class View : Java.Lang.Object
    {
        public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

        readonly Context _context;
        public View(Context context) { _context = context; }
        public Context Context => _context;

        public int Id { get; set; } = -1;
        public string IdName { get; internal set; }
        public ViewStates Visibility { get; set; } = ViewStates.Visible;
        public float Alpha { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public ViewGroupLayoutParams LayoutParameters { get; set; } = new ViewGroupLayoutParams(ViewGroupLayoutParams.WrapContent, ViewGroupLayoutParams.WrapContent);
        public ViewGroup Parent { get; internal set; }
        public int Width => LayoutParameters.Width > 0 ? LayoutParameters.Width : 0;
        public int Height => LayoutParameters.Height > 0 ? LayoutParameters.Height : 0;
        public bool Enabled { get; set; } = true;
        /// <summary>As on Android, a plain view or layout is not clickable; a button is, and so is a view given a click listener.</summary>
        public bool Clickable { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public bool IsAttachedToWindow => WindowManagerImpl.Windows.Any(w => w.View == Root);
        View Root => Parent == null ? this : Parent.Root;

        /// <summary>Where the view's top left corner is on the screen: its window's position plus its own.</summary>
        public void GetLocationOnScreen(int[] location)
        {
            var window = WindowManagerImpl.Windows.FirstOrDefault(w => w.View == Root);
            location[0] = (window.Params?.X ?? 0) + (int)(X + TranslationX);
            location[1] = (window.Params?.Y ?? 0) + (int)(Y + TranslationY);
        }
        public virtual bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

        EventHandler _click;
        public event EventHandler Click { add { _click += value; Clickable = true; } remove => _click -= value; }
        public event EventHandler<TouchEventArgs> Touch;
        IOnTouchListener _touchListener;

        public void SetOnTouchListener(IOnTouchListener listener) => _touchListener = listener;
        public void SetX(float x) => X = x;
        public void SetY(float y) => Y = y;
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        public bool PerformClick()
        {
            if (!Enabled || !Clickable) return false;
            _click?.Invoke(this, EventArgs.Empty);
            return _click != null;
        }

        /// <summary>A finger on the view: the touch listener sees it first and may consume it, as on Android.</summary>
        public bool DispatchTouch(MotionEvent e)
        {
            if (_touchListener != null && _touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return false;
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        public View FindViewById(int id) => FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View _view;
        public ViewPropertyAnimator(View view) { _view = view; }
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator Alpha(float value) { _view.Alpha = value; return this; }
        public ViewPropertyAnimator TranslationX(float value) { _view.TranslationX = value; return this; }
        public ViewPropertyAnimator TranslationY(float value) { _view.TranslationY = value; return this; }
        public ViewPropertyAnimator ScaleX(float value) { _view.ScaleX = value; return this; }
        public ViewPropertyAnimator ScaleY(float value) { _view.ScaleY = value; return this; }
        public ViewPropertyAnimator Rotation(float value) => this;
        public void Start() { }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public IReadOnlyList<View> Children => _children;
        public void AddView(View child) { child.Parent = this; _children.Add(child); }
        public void RemoveView(View child) { _children.Remove(child); child.Parent = null; }
        internal override View FindViewTraversal(int id) => Id == id ? this : _children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public interface ISurfaceHolder : IDisposable
    {
        void AddCallback(ISurfaceHolderCallback callback);
        void RemoveCallback(ISurfaceHolderCallback callback);
        Surface Surface { get; }
    }

    /// <summary>Where a camera preview or a virtual display draws; the device keeps what reaches it.</summary>
    public class Surface : Java.Lang.Object
    {
        public Surface() { }
        public Surface(Android.Graphics.SurfaceTexture texture) { }
        public string Owner { get; set; }
        public bool IsValid { get; internal set; } = true;
        public void Release() => IsValid = false;
    }

    public class SurfaceView : View, ISurfaceHolder
    {
        readonly List<ISurfaceHolderCallback> _callbacks = new List<ISurfaceHolderCallback>();
        readonly Surface _surface = new Surface { Owner = "SurfaceView" };
        public SurfaceView(Context context) : base(context) { }
        public ISurfaceHolder Holder => this;
        public Surface Surface => _surface;
        public void AddCallback(ISurfaceHolderCallback callback) => _callbacks.Add(callback);
        public void RemoveCallback(ISurfaceHolderCallback callback) => _callbacks.Remove(callback);
        internal void Attach()
        {
            foreach (var cb in _callbacks.ToList()) { cb.SurfaceCreated(this); cb.SurfaceChanged(this, Format.Opaque, 480, 640); }
        }
        internal void Detach()
        {
            foreach (var cb in _callbacks.ToList()) cb.SurfaceDestroyed(this);
        }
    }

    public class TextureView : View
    {
        public interface ISurfaceTextureListener
        {
            void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height);
            bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface);
            void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height);
            void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface);
        }

        public TextureView(Context context) : base(context) { }
        public ISurfaceTextureListener SurfaceTextureListener { get; set; }
        public Android.Graphics.SurfaceTexture SurfaceTexture { get; private set; }
        public bool IsAvailable => SurfaceTexture != null;

        internal void Attach()
        {
            SurfaceTexture = new Android.Graphics.SurfaceTexture(0);
            SurfaceTextureListener?.OnSurfaceTextureAvailable(SurfaceTexture, 320, 240);
        }
        internal void Detach()
        {
            var texture = SurfaceTexture;
            SurfaceTexture = null;
            if (texture != null) SurfaceTextureListener?.OnSurfaceTextureDestroyed(texture);
        }
    }

    public interface IViewManager
    {
        void AddView(View view, ViewGroupLayoutParams lp);
        void UpdateViewLayout(View view, ViewGroupLayoutParams lp);
        void RemoveView(View view);
    }

    public interface IWindowManager : IViewManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics)
        {
            var dm = AndroidOS.Resources.DisplayMetrics;
            outMetrics.WidthPixels = dm.WidthPixels; outMetrics.HeightPixels = dm.HeightPixels; outMetrics.Density = dm.Density; outMetrics.DensityDpi = dm.DensityDpi;
        }
        public SurfaceOrientation Rotation => SurfaceOrientation.Rotation0;
    }
    public enum SurfaceOrientation { Rotation0 = 0, Rotation90 = 1, Rotation180 = 2, Rotation270 = 3 }

    /// <summary>The device's overlay windows (drawn over other apps): the launcher shows them by view id.</summary>
    public class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public static readonly List<(View View, WindowManagerLayoutParams Params)> Windows = new List<(View, WindowManagerLayoutParams)>();

        public Display DefaultDisplay { get; } = new Display();

        public void AddView(View view, ViewGroupLayoutParams lp)
        {
            if (!AndroidOS.OverlayAllowed) throw new WindowManagerBadTokenException("permission denied for window type " + (lp as WindowManagerLayoutParams)?.Type);
            if (Windows.Any(w => w.View == view)) throw new Java.Lang.IllegalStateException("View already added to window manager");
            Windows.Add((view, lp as WindowManagerLayoutParams));
            // As on Android, surfaces come after the window is laid out: on the main thread's next turn.
            DeviceState.Post(() => { if (Windows.Any(w => w.View == view)) ForEach(view, v => { (v as SurfaceView)?.Attach(); (v as TextureView)?.Attach(); }); });
        }

        public void UpdateViewLayout(View view, ViewGroupLayoutParams lp)
        {
            int i = Windows.FindIndex(w => w.View == view);
            if (i < 0) throw new Java.Lang.IllegalStateException("View not attached to window manager");
            Windows[i] = (view, lp as WindowManagerLayoutParams);
        }

        public void RemoveView(View view)
        {
            int i = Windows.FindIndex(w => w.View == view);
            if (i < 0) throw new Java.Lang.IllegalStateException("View not attached to window manager");
            Windows.RemoveAt(i);
            ForEach(view, v => { (v as SurfaceView)?.Detach(); (v as TextureView)?.Detach(); });
        }

        public static void ForEach(View view, Action<View> action)
        {
            action(view);
            if (view is ViewGroup g) foreach (var c in g.Children.ToList()) ForEach(c, action);
        }
    }

    public class WindowManagerBadTokenException : Java.Lang.Exception
    {
        public WindowManagerBadTokenException(string message) : base(message) { }
    }

    public class WindowManagerLayoutParams : ViewGroupLayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
        public WindowManagerLayoutParams(WindowManagerTypes type, WindowManagerFlags flags) : base(WrapContent, WrapContent) { Type = type; Flags = flags; }
        public WindowManagerLayoutParams(WindowManagerTypes type, WindowManagerFlags flags, Format format) : this(type, flags) { Format = format; }
        public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h) { Type = type; Flags = flags; Format = format; }
        public WindowManagerTypes Type { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public Format Format { get; set; }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public string Title { get; set; }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context _context;
        public LayoutInflater(Context context) { _context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string strName = AndroidOS.Resources.GetResourceEntryName(resource, "Layout");
            string strFile = Path.Combine(AndroidOS.Resources.ResourceDir, "layout", strName + ".xml");
            var view = Build(XDocument.Load(strFile).Root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        static readonly XNamespace ns = "http://schemas.android.com/apk/res/android";

        View Build(XElement e)
        {
            string strTag = e.Name.LocalName;
            View view = strTag switch
            {
                "LinearLayout" or "FrameLayout" or "RelativeLayout" => new Android.Widget.FrameLayout(_context),
                "ImageButton" => new Android.Widget.ImageButton(_context),
                "ImageView" => new Android.Widget.ImageView(_context),
                "TextView" => new Android.Widget.TextView(_context),
                "Button" => new Android.Widget.Button(_context),
                "SurfaceView" => new SurfaceView(_context),
                "TextureView" => new TextureView(_context),
                _ => new ViewGroup(_context)
            };
            string strId = (string)e.Attribute(ns + "id");
            if (strId != null)
            {
                view.IdName = strId.Substring(strId.IndexOf('/') + 1);
                view.Id = AndroidOS.Resources.GetResourceId(view.IdName, "Id");
            }
            view.LayoutParameters = new ViewGroupLayoutParams(Dimension((string)e.Attribute(ns + "layout_width")), Dimension((string)e.Attribute(ns + "layout_height")));
            string strVisibility = (string)e.Attribute(ns + "visibility");
            if (strVisibility == "invisible") view.Visibility = ViewStates.Invisible;
            if (strVisibility == "gone") view.Visibility = ViewStates.Gone;
            if (view is Android.Widget.TextView tv) tv.Text = (string)e.Attribute(ns + "text") ?? "";
            if (view is Android.Widget.ImageView iv && (string)e.Attribute(ns + "src") is string strSrc) iv.SetImageResource(AndroidOS.Resources.GetResourceId(strSrc.Substring(strSrc.IndexOf('/') + 1), "Drawable"));
            if (view is ViewGroup group)
                foreach (var child in e.Elements()) group.AddView(Build(child));
            return view;
        }

        static int Dimension(string strValue)
        {
            if (strValue == null || strValue == "wrap_content") return ViewGroupLayoutParams.WrapContent;
            if (strValue == "match_parent" || strValue == "fill_parent") return ViewGroupLayoutParams.MatchParent;
            float fltDensity = AndroidOS.Resources.DisplayMetrics.Density;
            if (strValue.EndsWith("dp") || strValue.EndsWith("dip")) return (int)(float.Parse(strValue.TrimEnd('d', 'i', 'p'), System.Globalization.CultureInfo.InvariantCulture) * fltDensity);
            return (int)float.Parse(strValue.TrimEnd('p', 'x'), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup { public FrameLayout(Context context) : base(context) { } }
    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public int ImageResource { get; private set; }
        public int ImageAlpha { get; set; } = 255;
        public void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ImageButton : ImageView { public ImageButton(Context context) : base(context) { Clickable = true; } }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; } = "";
    }

    public class Button : TextView { public Button(Context context) : base(context) { Clickable = true; } }
}
