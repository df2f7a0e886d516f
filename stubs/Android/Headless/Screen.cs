// Stand-in for an Android phone: what is on the screen (the top activity, overlays, toasts) and a person's
// commands on it (tap, type, ime, item, check, seek, sign, answer, back), each done on the UI thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;

namespace Android.Headless
{
    public static partial class Device
    {
        static readonly List<IOverlay> overlays = new List<IOverlay>();
        static readonly List<string> toasts = new List<string>();

        // Shown overlays, bottom first; a dialog shows only while its activity is the top one, as its window does.
        public static IReadOnlyList<IOverlay> Overlays
        {
            get { var top = Top; lock (overlays) return overlays.Where(o => !(o is Android.App.Dialog d && d.Context is Android.App.Activity a && a != top)).ToArray(); }
        }

        public static void Show(IOverlay overlay)
        {
            lock (overlays) if (!overlays.Contains(overlay)) overlays.Add(overlay);
        }

        public static void Dismiss(IOverlay overlay)
        {
            lock (overlays) overlays.Remove(overlay);
        }

        internal static void AddToast(string text)
        {
            lock (toasts) toasts.Add(text);
        }

        // The toasts shown since the last call.
        public static List<string> TakeToasts()
        {
            lock (toasts)
            {
                var shown = toasts.ToList();
                toasts.Clear();
                return shown;
            }
        }

        // The top activity's views, each overlay (its line, its views, its [buttons]), then the toasts since last time.
        public static string Screen() => Invoke(() =>
        {
            var sb = new StringBuilder();
            var top = Top;
            if (top == null) sb.AppendLine("(no activity)");
            else
            {
                sb.AppendLine("[" + top.GetType().Name + "]");
                if (top.ContentView != null) ViewTree.Render(top.ContentView, sb, 1);
            }
            foreach (var overlay in Overlays)
            {
                sb.AppendLine("-- " + overlay.Title.Replace("\n", "\n   "));
                if (overlay.Content != null) ViewTree.Render(overlay.Content, sb, 1);
                var buttons = string.Join(" ", overlay.Buttons.Select(b => "[" + b + "]"));
                if (buttons.Length > 0) sb.AppendLine("   " + buttons);
                // A snackbar that is not indefinite goes away once it is printed, rather than
                // after its timeout as on Android.
                if (overlay is Snackbar snackbar && snackbar.Duration != Snackbar.LengthIndefinite) snackbar.Dismiss();
            }
            foreach (var toast in TakeToasts()) sb.AppendLine("toast: " + toast);
            return sb.ToString();
        });

        // Finds the view (id name or text) in the overlays, topmost first, then in the top activity; with buttons, an
        // overlay's button text is found first. The action is queued to the UI thread; a missing view throws here.
        static void Act<T>(string idOrText, Action<T> act, bool buttons = false, Func<T, bool> fits = null) where T : View
        {
            Post(Invoke<Action>(() =>
            {
                var roots = Overlays.Reverse().ToList();
                foreach (var overlay in roots)
                    if (buttons && overlay.Buttons.Any(b => string.Equals(b, idOrText, StringComparison.OrdinalIgnoreCase)))
                        return () => overlay.Tap(idOrText);
                var found = roots.Select(o => o.Content).Append(Top?.ContentView).Where(v => v != null)
                    .Select(v => ViewTree.Find(v, idOrText)).FirstOrDefault(v => v != null);
                if (found == null) throw new ArgumentException("no view '" + idOrText + "' on the screen");
                if (!(found is T view)) throw new ArgumentException("'" + idOrText + "' is a " + found.GetType().Name + ", not a " + typeof(T).Name);
                if (fits != null && !fits(view)) throw new ArgumentException("'" + idOrText + "' is a " + found.GetType().Name + ", which cannot do that");
                return () => act(view);
            }));
        }

        public static void Tap(string idOrText) => Act<View>(idOrText, ViewTree.Tap, true);
        public static void Type(string id, string text) => Act<TextView>(id, v => v.Text = text);
        public static void Ime(string id) => Act<TextView>(id, ViewTree.Ime);
        public static void Item(string id, int n) =>
            Act<View>(id, v => ViewTree.Item(v, n), fits: v => v is AdapterView || v is Android.Support.V4.View.ViewPager || v is BottomNavigationView);
        /// <summary>
        /// Sets Checked directly, so a checked radio button becomes unchecked, which a tap never
        /// does on Android.
        /// </summary>
        public static void Check(string id) => Act<CompoundButton>(id, v => v.Checked = !v.Checked);
        public static void Seek(string id, int n) => Act<ProgressBar>(id, v => ViewTree.Seek(v, n));

        // A stroke on a Xamarin.Controls.SignaturePadView (its DrawStroke, found by reflection).
        public static void Sign(string id) => Act<View>(id, v =>
        {
            var draw = v.GetType().GetMethod("DrawStroke");
            draw.Invoke(draw.IsStatic ? null : v, draw.IsStatic ? new object[] { v } : null);
        }, fits: v => v.GetType().GetMethod("DrawStroke") != null);

        // Answers the topmost prompt (text, yyyy-MM-dd, HH:mm or cancel).
        public static void Answer(string text) => Invoke(() =>
        {
            var prompt = Overlays.LastOrDefault(o => o.IsPrompt) ?? throw new ArgumentException("no prompt on the screen");
            if (!prompt.Answer(text)) throw new ArgumentException("the prompt does not take '" + text + "'");
        });

        // The back key: the topmost modal overlay takes it (a cancelable dialog closes, a prompt is cancelled),
        // else the top activity's OnBackPressed.
        public static void Back() => Post(() =>
        {
            foreach (var overlay in Overlays.Reverse())
            {
                if (overlay is Snackbar) continue;
                if (overlay is Android.App.Dialog dialog) dialog.BackPressed();
                else if (overlay.IsPrompt) overlay.Answer("cancel");
                return;
            }
            Top?.OnBackPressed();
        });
    }
}
