// Stand-in for Acr.UserDialogs: the loading, date, time and text prompts, shown on the headless device as overlays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Headless;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Dialogs here are device overlays, answered by a button tap or typed text, not native Android
    /// dialogs. MaskType has no members and InputType has only Name, while the library has more,
    /// and neither choice changes anything.
    /// </summary>
    public enum MaskType { }
    public enum InputType { Name }

    public abstract class AbstractStandardDialogResult<T>
    {
        protected AbstractStandardDialogResult(bool ok, T value) { Ok = ok; Value = value; }
        public bool Ok { get; }
        public T Value { get; }
    }

    public class DatePromptResult : AbstractStandardDialogResult<DateTime>
    {
        public DatePromptResult(bool ok, DateTime date) : base(ok, date) { }
    }

    public class TimePromptResult : AbstractStandardDialogResult<TimeSpan>
    {
        public TimePromptResult(bool ok, TimeSpan time) : base(ok, time) { }
    }

    public class PromptResult : AbstractStandardDialogResult<string>
    {
        public PromptResult(bool ok, string text) : base(ok, text) { }
    }

    public class DatePromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; } = true;
        public DateTime? SelectedDate { get; set; }
        public DateTime? MinimumDate { get; set; }
        public Action<DatePromptResult> OnAction { get; set; }
    }

    public class TimePromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; } = true;
        public TimeSpan? SelectedTime { get; set; }
        public bool? Use24HourClock { get; set; }
        public Action<TimePromptResult> OnAction { get; set; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; } = true;
        public InputType InputType { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public static class UserDialogs
    {
        public static UserDialogsImpl Instance { get; } = new UserDialogsImpl();
        /// <summary>
        /// The activity is ignored, while the library's Init keeps it to find the activity that
        /// shows its dialogs.
        /// </summary>
        public static void Init(Activity activity) { }
    }

    // One dialog on the device's screen. A tap or an answer dismisses it, then runs its action on the UI thread.
    internal class DialogOverlay : IOverlay, IDisposable
    {
        readonly List<KeyValuePair<string, Action>> buttons = new List<KeyValuePair<string, Action>>();
        readonly Func<string, Action> parse;
        bool closed;

        public DialogOverlay(string title, Func<string, Action> parse = null) { Title = title; this.parse = parse; }
        public string Title { get; }
        public Android.Views.View Content => null;
        public IEnumerable<string> Buttons { get { foreach (var b in buttons) yield return b.Key; } }
        public bool IsPrompt => parse != null;

        public DialogOverlay Button(string text, Action action) { buttons.Add(new KeyValuePair<string, Action>(text, action)); return this; }
        public DialogOverlay Open() { Device.RunOnUi(() => Device.Show(this)); return this; }

        public bool Tap(string button)
        {
            foreach (var b in buttons)
                if (string.Equals(b.Key, button, StringComparison.OrdinalIgnoreCase)) return Run(b.Value);
            return false;
        }

        public bool Answer(string text) => parse != null && Run(parse(text?.Trim() ?? ""));

        bool Run(Action action)
        {
            if (action == null || !Close()) return false;
            Device.RunOnUi(action);
            return true;
        }

        bool Close()
        {
            lock (buttons) { if (closed) return false; closed = true; }
            Device.RunOnUi(() => Device.Dismiss(this));
            return true;
        }

        public void Dispose() => Close();
    }

    public class UserDialogsImpl
    {
        readonly object sync = new object();
        DialogOverlay loading;

        static string Line(string kind, params string[] parts)
        {
            var shown = new List<string>();
            foreach (var p in parts) if (!string.IsNullOrEmpty(p)) shown.Add(p);
            return kind + ": " + string.Join(" - ", shown);
        }

        static bool IsCancel(string text) => string.Equals(text, "cancel", StringComparison.OrdinalIgnoreCase);

        static Task<T> Await<T>(Func<Action<T>, IDisposable> show, CancellationToken? cancelToken)
        {
            var tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var dialog = show(r => tcs.TrySetResult(r));
            // A cancelled token dismisses the dialog without running OnAction and leaves the task
            // Canceled.
            cancelToken?.Register(() => { dialog.Dispose(); tcs.TrySetCanceled(); });
            return tcs.Task;
        }

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            var shown = new DialogOverlay("loading: " + (title ?? "Loading..."));
            DialogOverlay old;
            lock (sync) { old = loading; loading = shown; }
            old?.Dispose();
            shown.Open();
        }

        public void HideLoading()
        {
            DialogOverlay old;
            lock (sync) { old = loading; loading = null; }
            old?.Dispose();
        }

        public IDisposable DatePrompt(DatePromptConfig config)
        {
            var selected = (config.SelectedDate ?? DateTime.Now).Date;
            Action<bool, DateTime> done = (ok, date) => config.OnAction?.Invoke(new DatePromptResult(ok, date));
            // A typed date must be exactly yyyy-MM-dd and not before MinimumDate, or Answer
            // returns false and the dialog stays open. The Ok button returns the selected date
            // without that check.
            var dialog = new DialogOverlay(Line("date", config.Title, selected.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)), text =>
            {
                if (IsCancel(text)) return config.IsCancellable ? () => done(false, selected) : (Action)null;
                if (!DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)) return null;
                if (config.MinimumDate.HasValue && date < config.MinimumDate.Value.Date) return null;
                return () => done(true, date);
            });
            dialog.Button(config.OkText, () => done(true, selected));
            if (config.IsCancellable) dialog.Button(config.CancelText, () => done(false, selected));
            return dialog.Open();
        }

        public Task<DatePromptResult> DatePromptAsync(DatePromptConfig config, CancellationToken? cancelToken = null) =>
            Await<DatePromptResult>(done => { var own = config.OnAction; config.OnAction = r => { own?.Invoke(r); done(r); }; return DatePrompt(config); }, cancelToken);

        public IDisposable TimePrompt(TimePromptConfig config)
        {
            var now = DateTime.Now.TimeOfDay;
            var selected = config.SelectedTime ?? new TimeSpan(now.Hours, now.Minutes, 0);
            selected = new TimeSpan(selected.Hours, selected.Minutes, 0);
            Action<bool, TimeSpan> done = (ok, time) => config.OnAction?.Invoke(new TimePromptResult(ok, time));
            // Use24HourClock is ignored. A typed time is read as 24-hour HH:mm or H:mm, so 9:05
            // gives 09:05 and 9:05 PM is refused. Seconds in SelectedTime are dropped.
            var dialog = new DialogOverlay(Line("time", config.Title, selected.ToString(@"hh\:mm", CultureInfo.InvariantCulture)), text =>
            {
                if (IsCancel(text)) return config.IsCancellable ? () => done(false, selected) : (Action)null;
                if (!DateTime.TryParseExact(text, new[] { "HH:mm", "H:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)) return null;
                return () => done(true, time.TimeOfDay);
            });
            dialog.Button(config.OkText, () => done(true, selected));
            if (config.IsCancellable) dialog.Button(config.CancelText, () => done(false, selected));
            return dialog.Open();
        }

        public Task<TimePromptResult> TimePromptAsync(TimePromptConfig config, CancellationToken? cancelToken = null) =>
            Await<TimePromptResult>(done => { var own = config.OnAction; config.OnAction = r => { own?.Invoke(r); done(r); }; return TimePrompt(config); }, cancelToken);

        public IDisposable Prompt(PromptConfig config)
        {
            var initial = "";
            Action<bool, string> done = (ok, text) => config.OnAction?.Invoke(new PromptResult(ok, text));
            // The Ok button always returns empty text, and only a typed answer (trimmed) carries
            // input. Typing cancel counts as Cancel, and on a pad that can't be cancelled it is
            // refused rather than taken as text.
            var dialog = new DialogOverlay(Line("prompt", config.Title), text =>
            {
                if (IsCancel(text)) return config.IsCancellable ? () => done(false, initial) : (Action)null;
                return () => done(true, text);
            });
            dialog.Button(config.OkText, () => done(true, initial));
            if (config.IsCancellable) dialog.Button(config.CancelText, () => done(false, initial));
            return dialog.Open();
        }

        public Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null) =>
            Await<PromptResult>(done => { var own = config.OnAction; config.OnAction = r => { own?.Invoke(r); done(r); }; return Prompt(config); }, cancelToken);
    }
}
