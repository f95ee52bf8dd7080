// The device's part of the stand-in (the phone's screen and the user's finger): it starts the app
// as Android does, shows what is on the screen as text, and carries out the user's actions
// through the same calls Android makes (Clicked, ItemTapped, OnRequestPermissionsResult,
// OnActivityResult, broadcasts, the phone-state listener). Tests drive the same class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Stubs.Device;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Stubs.Launcher
{
    public class Phone
    {
        int _intToastsShown, _intErrorsShown;

        #region Start

        /// <summary>What Android does when the user taps the app icon: the app's Application, then MainActivity with the StartPage extra.</summary>
        public string Start(string strStartPage = null)
        {
            DeviceState.Drain(0);
            var intent = new Intent(Intent.ActionMain);
            if (!string.IsNullOrEmpty(strStartPage)) intent.PutExtra("StartPage", strStartPage);
            AndroidOS.Launch(typeof(AIORecorder.Droid.MainApplication), typeof(AIORecorder.Droid.MainActivity), intent);
            Settle();
            return Screen();
        }

        /// <summary>What the app does in answer runs before the user's next action: a finger needs at least a tenth of a second.</summary>
        void Settle()
        {
            DeviceState.Drain(100);
            // Work the app handed to background threads and that has not begun yet comes first too.
            for (int i = 0; i < 200 && System.Threading.ThreadPool.PendingWorkItemCount > 0; i++) DeviceState.Drain(10);
            FormsHost.Refresh();
            DeviceState.Drain();
        }

        #endregion

        #region Commands

        /// <summary>One user action (a line of input); returns the screen after it.</summary>
        public string Do(string strLine)
        {
            string strError = null;
            try
            {
                Run(strLine.Trim());
            }
            catch (Exception ex)
            {
                strError = "! " + (ex is TargetInvocationException t ? t.InnerException : ex).Message;
            }
            Settle();
            return (strError == null ? "" : strError + "\n") + Screen();
        }

        void Run(string strLine)
        {
            string[] parts = strLine.Split(' ', 2);
            string strCommand = parts[0];
            string strArg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (strCommand)
            {
                case "screen": break;
                case "tap": Tap(strArg); break;
                case "pick": Pick(strArg); break;
                case "set": Set(strArg); break;
                case "type": Type(strArg); break;
                case "pull": Pull(); break;
                case "drag": Drag(strArg); break;
                case "back": Back(); break;
                case "allow": Answer(true, strArg); break;
                case "deny": Answer(false, strArg); break;
                case "notify": Notify(strArg); break;
                case "call": Android.Telephony.TelephonyManager.ChangeState(Android.Telephony.CallState.Ringing, strArg); break;
                case "answer": Android.Telephony.TelephonyManager.ChangeState(Android.Telephony.CallState.Offhook, null); break;
                case "hangup": Android.Telephony.TelephonyManager.ChangeState(Android.Telephony.CallState.Idle, null); break;
                case "wait": Wait(double.Parse(strArg, CultureInfo.InvariantCulture)); break;
                default: throw new ArgumentException("unknown command: " + strCommand + " (screen, tap, pick, set, type, pull, drag, back, allow, deny, notify, call, answer, hangup, wait, quit)");
            }
        }

        public void Wait(double dblSeconds)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(dblSeconds);
            while (DateTime.Now < dtEnd)
            {
                DeviceState.Drain(1);
                FormsHost.Refresh();
                System.Threading.Thread.Sleep(10);
            }
        }

        void Tap(string strWhat)
        {
            var dialog = AndroidOS.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (!dialog.Buttons.Any(b => b.Text == strWhat)) throw new ArgumentException("the dialog has no button " + strWhat);
                dialog.Tap(strWhat);
                return;
            }
            if (AndroidOS.PendingPrompt != null) throw new InvalidOperationException("a permission prompt is open: allow or deny");
            var view = OverlayView(strWhat);
            if (view != null)
            {
                Touch(view);
                return;
            }
            if (AndroidOS.Screens.Count > 0) throw new InvalidOperationException("a system screen is open: allow, deny or back");
            var page = FormsHost.ShownPage ?? throw new InvalidOperationException("the app is not on the screen");

            var item = ToolbarItems(page).FirstOrDefault(t => t.Text == strWhat || Name(t) == strWhat);
            if (item != null) { ((IMenuItemController)item).Activate(); return; }

            if (page is TabbedPage tabbed)
            {
                var tab = tabbed.Children.FirstOrDefault(c => c.Title == strWhat || Name(c) == strWhat);
                if (tab != null) { tabbed.CurrentPage = tab; return; }
            }

            if (FlyoutMenuTap(strWhat)) return;

            foreach (var e in Visible(Content(page)))
            {
                if (e is Button b && (b.Text == strWhat || Name(b) == strWhat)) { ((IButtonController)b).SendClicked(); return; }
                if (e is View v && (Name(v) == strWhat || (v is Label l && l.Text == strWhat)) && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    // Every tap recognizer fires once, whatever its NumberOfTapsRequired; on a
                    // device a single tap fires only those that ask for one tap.
                    foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(g, new object[] { v });
                    return;
                }
                if (e is ListView lv && TapRow(lv, strWhat)) return;
            }
            throw new ArgumentException("nothing to tap called " + strWhat);
        }

        /// <summary>A finger on an overlay view: down and up reach its touch listener, and an up it leaves unhandled is a click.
        /// As on Android, the rest of a gesture goes to a view only if it takes the down: its listener consumes it, or it is clickable.</summary>
        static void Touch(AView view)
        {
            int[] xy = new int[2];
            view.GetLocationOnScreen(xy);
            // The finger lands on the view's top-left corner, and down and up come with no time
            // between them.
            if (!view.DispatchTouch(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Down, xy[0], xy[1])) && !view.Clickable) return;
            if (!view.DispatchTouch(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Up, xy[0], xy[1])))
                view.PerformClick();
        }

        /// <summary>A finger dragging an overlay view ("ID DX DY") by DX, DY pixels: down, moves in steps as a finger gives them, up.</summary>
        void Drag(string strArg)
        {
            string[] parts = strArg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3) throw new ArgumentException("drag X DX DY: an overlay view id and the pixels to drag it by");
            int intDx = int.Parse(parts[1], CultureInfo.InvariantCulture), intDy = int.Parse(parts[2], CultureInfo.InvariantCulture);
            var view = OverlayView(parts[0]) ?? throw new ArgumentException("no overlay view " + parts[0]);
            int[] xy = new int[2];
            view.GetLocationOnScreen(xy);
            if (!view.DispatchTouch(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Down, xy[0], xy[1])) && !view.Clickable) return;
            System.Threading.Thread.Sleep(200);
            // Only four moves are sent, at quarter steps rounded toward zero: DX 10 gives 2, 5, 7,
            // 10. A device sends moves at its own rate.
            for (int i = 1; i <= 4; i++)
            {
                System.Threading.Thread.Sleep(20);
                view.DispatchTouch(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Move, xy[0] + intDx * i / 4, xy[1] + intDy * i / 4));
            }
            System.Threading.Thread.Sleep(20);
            view.DispatchTouch(new Android.Views.MotionEvent(Android.Views.MotionEventActions.Up, xy[0] + intDx, xy[1] + intDy));
        }

        bool FlyoutMenuTap(string strWhat)
        {
            if (!(FormsHost.Application?.MainPage is FlyoutPage flyout) || FormsHost.Application.MainPage.Navigation.ModalStack.Count > 0) return false;
            var lv = Visible(flyout.Flyout).OfType<ListView>().FirstOrDefault();
            if (lv == null || !Rows(lv).Any(r => r.Text.Contains(strWhat))) return false;
            flyout.IsPresented = true;
            return TapRow(lv, strWhat);
        }

        static bool TapRow(ListView lv, string strWhat)
        {
            var rows = Rows(lv);
            int i = rows.FindIndex(r => r.Text == strWhat);
            if (i < 0) i = rows.FindIndex(r => r.Text.Contains(strWhat));
            if (i < 0) return false;
            var notify = typeof(ListView).GetMethods().First(m => m.Name == "NotifyRowTapped" && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType == typeof(int));
            // The cell passed is a fresh one built for this row by Rows, not the cell the list
            // shows.
            notify.Invoke(lv, new object[] { i, rows[i].Cell });
            return true;
        }

        void Pick(string strArg)
        {
            string[] parts = strArg.Split(' ', 2);
            var picker = Named<Picker>(parts[0]);
            string strItem = parts.Length > 1 ? parts[1] : "";
            var items = PickerItems(picker);
            int i = items.IndexOf(strItem);
            if (i < 0) throw new ArgumentException(parts[0] + " has no item " + strItem + " (" + string.Join(", ", items) + ")");
            // The item is chosen without opening the picker's dialog.
            picker.SelectedIndex = i;
        }

        void Set(string strArg)
        {
            string[] parts = strArg.Split(' ', 2);
            string strValue = parts.Length > 1 ? parts[1] : "";
            var e = Named<Element>(parts[0]);
            switch (e)
            {
                case Switch sw: sw.IsToggled = strValue == "on" || strValue == "true" || strValue == "1"; break;
                case Slider sl: sl.Value = double.Parse(strValue, CultureInfo.InvariantCulture); break;
                case Entry en: en.Text = strValue; break;
                case Xamarin.CommunityToolkit.UI.Views.RangeSlider rs:
                    var v = strValue.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    rs.LowerValue = v[0]; rs.UpperValue = v[1]; break;
                default: throw new ArgumentException(parts[0] + " takes no value");
            }
        }

        void Type(string strText)
        {
            var entry = Visible(Content(FormsHost.ShownPage)).OfType<Entry>().FirstOrDefault() ?? throw new InvalidOperationException("no input box on the screen");
            // The text goes to the first input box on the screen, not the focused one. It replaces
            // what is there all at once instead of arriving keystroke by keystroke.
            entry.Text = strText;
        }

        /// <summary>The user pulls the list on the screen down: its refresh starts, as the gesture's does.</summary>
        void Pull()
        {
            var page = FormsHost.ShownPage ?? throw new InvalidOperationException("the app is not on the screen");
            var lv = Visible(Content(page)).OfType<ListView>().FirstOrDefault(l => l.IsPullToRefreshEnabled) ?? throw new InvalidOperationException("no list on the screen refreshes when pulled");
            ((IListViewController)lv).SendRefreshing();
        }

        void Back()
        {
            if (AndroidOS.Dialogs.Count > 0) { AndroidOS.Dialogs.Last().Cancel(); return; }
            if (AndroidOS.PendingPrompt != null) { AndroidOS.AnswerPrompt(false); return; }
            var screen = AndroidOS.Screens.LastOrDefault();
            if (screen != null) { AndroidOS.AnswerScreen(screen, Result.Canceled); return; }
            if (FormsHost.Application?.MainPage is FlyoutPage f && f.IsPresented) { f.IsPresented = false; return; }
            var activity = AndroidOS.TopActivity ?? throw new InvalidOperationException("the app is not on the screen");
            activity.GetType().GetMethod("OnBackPressed").Invoke(activity, null);
        }

        /// <summary>The user answers the permission prompt or the system screen on top.</summary>
        void Answer(bool blnAllow, string strArg)
        {
            if (AndroidOS.PendingPrompt != null) { AndroidOS.AnswerPrompt(blnAllow); return; }
            var screen = AndroidOS.Screens.LastOrDefault() ?? throw new InvalidOperationException("nothing asks for an answer");
            Result result = blnAllow ? Result.Ok : Result.Canceled;
            Intent data = null;
            switch (screen.Intent.Action)
            {
                case Android.Provider.Settings.ActionManageOverlayPermission:
                    AndroidOS.OverlayAllowed = blnAllow;
                    break;
                case Android.Provider.Settings.ActionAccessibilitySettings:
                    // The switch acts while the settings screen is open; the app hears of it when the user comes back.
                    AndroidOS.SetAccessibilityEnabled(blnAllow);
                    break;
                case Android.Media.Projection.MediaProjectionManager.ActionCapture:
                    if (blnAllow) data = new Intent("android.media.projection.CONSENT");
                    break;
                case Intent.ActionOpenDocumentTree:
                    if (blnAllow)
                    {
                        if (strArg.Length == 0) throw new ArgumentException("allow PATH: the folder to pick");
                        string strPath = Path.IsPathRooted(strArg) ? strArg : Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, strArg);
                        Directory.CreateDirectory(strPath);
                        data = new Intent().SetData(Android.Net.Uri.Parse(new Uri(Path.GetFullPath(strPath)).AbsoluteUri));
                    }
                    break;
            }
            AndroidOS.AnswerScreen(screen, result, data);
        }

        void Notify(string strAction)
        {
            foreach (var n in AndroidOS.Notifications.Values.Reverse())
            {
                var action = n.Actions.FirstOrDefault(a => a.Intent.Intent.Action == strAction || a.Title == strAction);
                if (action.Intent != null) { action.Intent.Send(); return; }
            }
            throw new ArgumentException("no notification has the action " + strAction);
        }

        #endregion

        #region Finding what is on the screen

        static AView OverlayView(string strId)
        {
            foreach (var w in Android.Views.WindowManagerImpl.Windows.AsEnumerable().Reverse())
            {
                AView found = null;
                Android.Views.WindowManagerImpl.ForEach(w.View, v => { if (found == null && v.IdName == strId && v.IsShown) found = v; });
                if (found != null) return found;
            }
            return null;
        }

        T Named<T>(string strName) where T : Element
        {
            var page = FormsHost.ShownPage ?? throw new InvalidOperationException("the app is not on the screen");
            return Visible(Content(page)).OfType<T>().FirstOrDefault(e => Name(e) == strName) ?? throw new ArgumentException("no " + typeof(T).Name + " called " + strName + " on the screen");
        }

        static readonly Dictionary<object, string> _names = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);

        /// <summary>An element's x:Name: the page's field that holds it.</summary>
        static string Name(object e)
        {
            Learn_Names();
            return _names.TryGetValue(e, out string s) ? s : null;
        }

        static void Learn_Names()
        {
            var app = FormsHost.Application;
            if (app?.MainPage == null) return;
            var pages = new List<Page>();
            void Add(Page p)
            {
                if (p == null || pages.Contains(p)) return;
                pages.Add(p);
                switch (p)
                {
                    case FlyoutPage f: Add(f.Flyout); Add(f.Detail); break;
                    case NavigationPage n: foreach (var c in n.Navigation.NavigationStack) Add(c); break;
                    case TabbedPage t: foreach (var c in t.Children) Add(c); break;
                }
            }
            Add(app.MainPage);
            foreach (var m in app.MainPage.Navigation.ModalStack) Add(m);
            foreach (var p in pages)
                for (Type t = p.GetType(); t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(BindableObject).IsAssignableFrom(f.FieldType) && f.GetValue(p) is object value && !_names.ContainsKey(value))
                            _names[value] = f.Name;
        }

        static IEnumerable<ToolbarItem> ToolbarItems(Page page)
        {
            var items = page.ToolbarItems.ToList();
            for (Element e = page.Parent; e != null; e = e.Parent)
                if (e is Page p && !(p is NavigationPage) && !(p is FlyoutPage)) items.AddRange(p.ToolbarItems);
            return items;
        }

        static Element Content(Page page) => page is TabbedPage t ? t.CurrentPage : page;

        /// <summary>The visible elements under e, in the order they are laid out.</summary>
        static IEnumerable<Element> Visible(Element e)
        {
            if (e == null || (e is VisualElement ve && !ve.IsVisible)) yield break;
            yield return e;
            if (e is ListView) yield break;
            foreach (var c in ((IElementController)e).LogicalChildren.ToList())
                foreach (var d in Visible(c)) yield return d;
        }

        class Row { public string Text; public Cell Cell; public object Item; }

        static List<Row> Rows(ListView lv)
        {
            var rows = new List<Row>();
            if (lv.ItemsSource == null) return rows;
            foreach (object item in lv.ItemsSource)
            {
                Cell cell = lv.ItemTemplate?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.BindingContext = item;
                cell.Parent = lv;
                string strText = cell switch
                {
                    TextCell tc => tc.Text,
                    ViewCell vc => string.Join(" | ", Visible(vc.View).OfType<Label>().Select(l => l.Text).Where(s => !string.IsNullOrEmpty(s))),
                    _ => item?.ToString()
                };
                rows.Add(new Row { Text = strText ?? "", Cell = cell, Item = item });
            }
            return rows;
        }

        static List<string> PickerItems(Picker picker) =>
            picker.ItemsSource != null ? picker.ItemsSource.Cast<object>().Select(o => o?.ToString()).ToList() : picker.Items.ToList();

        #endregion

        #region Screen

        /// <summary>What the user sees now, as text.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            var page = FormsHost.ShownPage;
            if (AndroidOS.TopActivity == null || page == null)
            {
                sb.AppendLine("(home screen: the app is not in front)");
            }
            else
            {
                sb.AppendLine("== " + (Title(page) ?? page.GetType().Name) + " ==");
                var items = ToolbarItems(page).Select(t => "[" + t.Text + "]").ToList();
                if (items.Count > 0) sb.AppendLine("toolbar: " + string.Join(" ", items));
                if (FormsHost.Application.MainPage is FlyoutPage flyout && page != flyout.Flyout)
                {
                    var menu = Visible(flyout.Flyout).OfType<ListView>().FirstOrDefault();
                    if (menu != null) sb.AppendLine("menu: " + string.Join(" | ", Rows(menu).Select(r => r.Text)));
                }
                if (page is TabbedPage tabbed)
                    sb.AppendLine("tabs: " + string.Join(" | ", tabbed.Children.Select(c => c == tabbed.CurrentPage ? "*" + c.Title + "*" : c.Title)));
                foreach (var e in Visible(Content(page)))
                {
                    string strLine = Describe(e);
                    if (strLine != null) sb.AppendLine("  " + strLine);
                    if (e is ListView lv)
                        foreach (var r in Rows(lv))
                            sb.AppendLine("    - " + r.Text + (Selected(r.Item) ? "  (selected)" : ""));
                }
            }
            foreach (var d in AndroidOS.Dialogs)
                sb.AppendLine("dialog: " + d.Title + ": " + d.Message + "  " + string.Join(" ", d.Buttons.Select(b => "[" + b.Text + "]")));
            if (AndroidOS.PendingPrompt != null)
                sb.AppendLine("permission prompt: allow the app to use " + string.Join(", ", AndroidOS.PendingPrompt.Permissions.Select(p => p.Replace("android.permission.", ""))) + "?  (allow / deny)");
            foreach (var s in AndroidOS.Screens)
                sb.AppendLine("system screen: " + s.Intent);
            foreach (var w in Android.Views.WindowManagerImpl.Windows)
            {
                var views = new List<string>();
                Android.Views.WindowManagerImpl.ForEach(w.View, v => { if (v.IdName != null && v.IsShown) views.Add(DescribeView(v)); });
                sb.AppendLine("overlay at " + w.Params?.X + "," + w.Params?.Y + (w.Params?.Width > 0 ? " size " + w.Params.Width + "x" + w.Params.Height : "") + ": " + string.Join("  ", views));
            }
            foreach (var kv in AndroidOS.Notifications)
                sb.AppendLine("notification " + kv.Key + ": " + kv.Value.Title + ": " + kv.Value.Text + "  " + string.Join(" ", kv.Value.Actions.Select(a => "[" + a.Title + " " + a.Intent.Intent.Action + "]")));
            lock (DeviceState.Shown)
                foreach (var s in DeviceState.Shown.Skip(_intShownShown)) sb.AppendLine("shown: " + s);
            _intShownShown = DeviceState.Shown.Count;
            lock (DeviceState.Toasts)
                foreach (var t in DeviceState.Toasts.Skip(_intToastsShown)) sb.AppendLine("toast: " + t);
            _intToastsShown = DeviceState.Toasts.Count;
            foreach (var err in DeviceState.Errors.Skip(_intErrorsShown)) sb.AppendLine("crash: " + err.Split('\n')[0]);
            _intErrorsShown = DeviceState.Errors.Count;
            return sb.ToString().TrimEnd();
        }

        int _intShownShown;

        static string Title(Page page)
        {
            for (Element e = page; e != null; e = e.Parent)
                if (e is Page p && !string.IsNullOrEmpty(p.Title) && !(p is NavigationPage)) return p.Title;
            return null;
        }

        static bool Selected(object item) => item?.GetType().GetProperty("IsSelected")?.GetValue(item) is bool b && b;

        static string Describe(Element e)
        {
            string strName = Name(e);
            string strPrefix = strName == null ? "" : strName + ": ";
            switch (e)
            {
                case Button b: return "[" + strPrefix + b.Text + "]";
                case Label l when !string.IsNullOrEmpty(l.Text) || l.FormattedText != null: return strPrefix + (l.Text ?? l.FormattedText.ToString());
                case Entry en: return strPrefix + "input [" + en.Text + "]";
                case Switch sw: return strPrefix + (sw.IsToggled ? "on" : "off");
                case Slider sl: return strPrefix + sl.Value.ToString(CultureInfo.InvariantCulture) + " (" + sl.Minimum + ".." + sl.Maximum + ")";
                case Picker pk: return strPrefix + "<" + (pk.SelectedIndex >= 0 && pk.SelectedIndex < PickerItems(pk).Count ? PickerItems(pk)[pk.SelectedIndex] : "") + ">";
                case Xamarin.CommunityToolkit.UI.Views.RangeSlider rs: return strPrefix + rs.LowerValue + "," + rs.UpperValue + " (" + rs.MinimumValue + ".." + rs.MaximumValue + ")";
                case Image im when im.Source != null: return strPrefix + "image " + (im.Source as FileImageSource)?.File + (im.Opacity < 1 ? " (opacity " + im.Opacity.ToString("0.00", CultureInfo.InvariantCulture) + ")" : "");
                case WebView wv: return strPrefix + "web " + (wv.Source as UrlWebViewSource)?.Url + WebText(wv);
                case ListView _: return strPrefix + "list";
                default: return null;
            }
        }

        /// <summary>A web page shows its text: an app asset is read from the app's Assets.</summary>
        static string WebText(WebView wv)
        {
            const string ASSET = "file:///android_asset/";
            string strUrl = (wv.Source as UrlWebViewSource)?.Url;
            if (strUrl == null || !strUrl.StartsWith(ASSET)) return (wv.Source as HtmlWebViewSource)?.Html;
            string strFile = Path.Combine(Path.GetDirectoryName(AndroidOS.AppAssembly.Location), "Assets", strUrl.Substring(ASSET.Length));
            if (!File.Exists(strFile)) return "\n    (page not found)";
            string strText = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(strFile), "<[^>]+>", " ");
            return "\n    " + System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlDecode(strText), @"\s+", " ").Trim();
        }

        static string DescribeView(AView v)
        {
            string s = v.IdName;
            if (v is Android.Widget.TextView tv) s += " \"" + tv.Text + "\"";
            if (v is Android.Widget.ImageView iv && iv.ImageResource != 0)
                s += " (" + AndroidOS.Resources.GetResourceEntryName(iv.ImageResource, "Drawable") + (iv.ImageAlpha != 255 ? ", alpha " + iv.ImageAlpha : "") + ")";
            if (v is Android.Views.SurfaceView || v is Android.Views.TextureView)
                s += " (camera " + (Cameras.Open.FirstOrDefault(c => c.Value.Contains(v is Android.Views.SurfaceView ? "SurfaceView" : "TextureView")).Key ?? "off") + ")";
            return "[" + s + "]";
        }

        #endregion
    }
}
