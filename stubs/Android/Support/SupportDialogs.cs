// Stand-in for the support libraries' dialogs (Xamarin.Android.Support.Design / .v7.AppCompat): BottomSheetDialog and
// Snackbar as overlays on the headless device's screen, and the AppCompat AlertDialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Headless;
using Android.Views;

namespace Android.Support.Design.Widget
{
    public class BottomSheetDialog : Android.App.Dialog
    {
        public BottomSheetDialog(Context context) : base(context) { }
        internal override string Line => "bottom sheet";
    }

    public sealed class Snackbar : Java.Lang.Object, IOverlay
    {
        public const int LengthIndefinite = -2;
        readonly View view;
        readonly string text;
        string action;
        Action<View> onAction;

        Snackbar(View view, string text, int duration) { this.view = view; this.text = text; Duration = duration; }
        // A timed snackbar is seen once: the screen that shows it dismisses it.
        internal int Duration { get; }

        /// <summary>
        /// No parent is looked up, so any view, null too, is accepted, where Android throws when it
        /// finds no suitable parent.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
        /// <summary>
        /// A null listener still shows the action here; Android hides it.
        /// </summary>
        public Snackbar SetAction(string text, Action<View> listener) { action = text; onAction = listener; return this; }
        public void Show() => Device.RunOnUi(() => Device.Show(this));
        public void Dismiss() => Device.RunOnUi(() => Device.Dismiss(this));

        string IOverlay.Title => "snackbar: " + text;
        View IOverlay.Content => null;
        IEnumerable<string> IOverlay.Buttons => action == null ? new string[0] : new[] { action };
        bool IOverlay.IsPrompt => false;
        bool IOverlay.Answer(string text) => false;

        bool IOverlay.Tap(string button)
        {
            if (action == null || !string.Equals(action, button, StringComparison.OrdinalIgnoreCase)) return false;
            Dismiss();
            onAction?.Invoke(view);
            return true;
        }
    }
}

namespace Android.Support.V7.App
{
    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context) { }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
        }
    }
}
