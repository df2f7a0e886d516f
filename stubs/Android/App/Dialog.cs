// Stand-in for Android.App.Dialog and AlertDialog (+Builder) (Mono.Android), and Android.Widget.Toast: dialogs are overlays
// on the headless device's screen; a tapped AlertDialog button runs its handler and dismisses the dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Headless;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IOverlay
    {
        bool cancelable = true;
        internal View ContentView;

        public Dialog(Context context) { Context = context; }
        public Context Context { get; }

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.From(Context).Inflate(layoutResID, null);
        public void SetContentView(View view) => ContentView = view;
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
        public void SetCancelable(bool flag) => cancelable = flag;
        public void Show() => Device.RunOnUi(() => Device.Show(this));
        /// <summary>
        /// Hide does the same as Dismiss here; on Android it only hides the window and the dialog
        /// is not dismissed.
        /// </summary>
        public void Hide() => Device.RunOnUi(() => Device.Dismiss(this));
        public void Dismiss() => Device.RunOnUi(() => Device.Dismiss(this));

        // The back key cancels a cancelable dialog.
        internal void BackPressed()
        {
            if (cancelable) Dismiss();
        }

        internal virtual string Line => "dialog";
        string IOverlay.Title => Line;
        View IOverlay.Content => ContentView;
        IEnumerable<string> IOverlay.Buttons => ButtonTexts;
        bool IOverlay.IsPrompt => false;
        bool IOverlay.Tap(string button) => TapButton(button);
        bool IOverlay.Answer(string text) => false;
        internal virtual IEnumerable<string> ButtonTexts => new string[0];
        internal virtual bool TapButton(string button) => false;
    }

    public class AlertDialog : Dialog
    {
        internal string Title, Message;
        // Android's order on screen: neutral, negative, positive.
        internal readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();

        protected AlertDialog(Context context) : base(context) { }

        internal override string Line => "alert: " + string.Join(" - ", new[] { Title, Message }.Where(s => !string.IsNullOrEmpty(s)));
        internal override IEnumerable<string> ButtonTexts => Buttons.OrderBy(b => b.Which).Select(b => b.Text);

        internal override bool TapButton(string button)
        {
            foreach (var b in Buttons)
                if (string.Equals(b.Text, button, StringComparison.OrdinalIgnoreCase))
                {
                    try { b.Handler?.Invoke(this, new DialogClickEventArgs(b.Which)); }
                    finally { Dismiss(); }
                    return true;
                }
            return false;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly List<(string, EventHandler<DialogClickEventArgs>, int)> buttons = new List<(string, EventHandler<DialogClickEventArgs>, int)>();
            string title, message;
            View view;
            bool cancelable = true;

            public Builder(Context context) { this.context = context; }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            // The text screen shows no icons.
            public Builder SetIcon(int iconId) => this;
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler, -1);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler, -2);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(text, handler, -3);

            Builder Button(string text, EventHandler<DialogClickEventArgs> handler, int which)
            {
                buttons.RemoveAll(b => b.Item3 == which);
                buttons.Add((text, handler, which));
                return this;
            }

            // Each call makes a new dialog, as on Android.
            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context) { Title = title, Message = message };
                dialog.SetContentView(view);
                dialog.SetCancelable(cancelable);
                dialog.Buttons.AddRange(buttons);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The context and duration are dropped; only the text is kept.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Device.AddToast(text);
    }
}
