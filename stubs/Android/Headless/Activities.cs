// Stand-in for an Android phone: the activity back stack (launch, finish, results, permissions) and the camera app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using SkiaSharp;

namespace Android.Headless
{
    public static partial class Device
    {
        static readonly List<Activity> stack = new List<Activity>();
        static Activity resumed;

        // The back stack, bottom first.
        public static IReadOnlyList<Activity> Activities { get { lock (stack) return stack.ToArray(); } }
        public static Activity Top { get { lock (stack) return stack.LastOrDefault(); } }
        public static Type Launcher => ActivityTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher);

        static IEnumerable<Type> ActivityTypes() =>
            App.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>() != null);

        // Like `am start`: the activity by its class name (short or full), with string extras.
        public static void Start(string activityName, IDictionary<string, string> extras)
        {
            var type = ActivityTypes().FirstOrDefault(t => string.Equals(t.Name, activityName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(t.FullName, activityName, StringComparison.OrdinalIgnoreCase));
            if (type == null) throw new ArgumentException("no activity " + activityName);
            var intent = new Intent(AppContext, type).AddFlags(ActivityFlags.NewTask);
            if (extras != null) foreach (var e in extras) intent.PutExtra(e.Key, e.Value);
            Launch(intent, -1, null);
        }

        // StartActivity(ForResult): the activity is created on the UI thread after the current message.
        internal static void Launch(Intent intent, int requestCode, Java.Lang.Object caller)
        {
            // Only intents that name a class, and the image capture action, resolve here; any
            // other action throws, where Android would look for a handler through intent filters.
            if (intent.Component != null) Post(() => Create(intent, requestCode, caller));
            else if (intent.Action == "android.media.action.IMAGE_CAPTURE") Post(() => TakePhoto(intent, requestCode, caller));
            else throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + intent.Action + " }");
        }

        static void Create(Intent intent, int requestCode, Java.Lang.Object caller)
        {
            if ((intent.Flags & ActivityFlags.ClearTask) != 0)
                foreach (var old in Activities.Reverse())
                {
                    if (!Remove(old)) continue;
                    if (resumed == old) { resumed = null; old.Pause(); }
                    old.Destroy();
                }
            // Every launch makes a new instance on top of the stack, unlike Android: launch modes,
            // and flags other than ClearTask, are ignored.
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.RequestCode = requestCode;
            activity.Caller = requestCode >= 0 ? caller : null;
            lock (stack) stack.Add(activity);
            activity.Create();
            if (!activity.IsFinishing) SyncTop();
        }

        static bool Remove(Activity activity)
        {
            lock (stack)
            {
                if (activity.IsFinishing) return false;
                activity.IsFinishing = true;
                return stack.Remove(activity);
            }
        }

        // Finish: off the stack at once; then, on the UI thread, the result goes to the caller, the new top resumes, OnDestroy.
        internal static void Finish(Activity activity)
        {
            if (!Remove(activity)) return;
            Post(() =>
            {
                if (resumed == activity) { resumed = null; activity.Pause(); }
                if (activity.Caller != null) Deliver(activity.Caller, activity.RequestCode, activity.ResultCode, activity.ResultData);
                SyncTop();
                activity.Destroy();
                // As Android removes a finished activity's leaked windows: its dialogs go with it.
                foreach (var o in Overlays) if (o is Dialog d && d.Context == activity) Dismiss(o);
            });
        }

        static void SyncTop()
        {
            var top = Top;
            if (top == resumed) return;
            var old = resumed;
            resumed = top;
            old?.Pause();
            top?.Resume();
        }

        static void Deliver(Java.Lang.Object caller, int requestCode, Result result, Intent data)
        {
            if (caller is Activity a && !a.IsFinishing) a.ActivityResult(requestCode, result, data);
            if (caller is Fragment f && f.Activity != null && !f.Activity.IsFinishing) f.OnActivityResult(requestCode, result, data);
        }

        // No dialog: the device grants what the manifest's uses-permission lists and denies the rest.
        internal static void RequestPermissions(Fragment target, string[] permissions, int requestCode)
        {
            Post(() =>
            {
                var results = permissions.Select(p => Permissions.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
                foreach (var p in permissions.Where(p => !Permissions.Contains(p))) Denied.Add(p);
                target.OnRequestPermissionsResult(requestCode, permissions, results);
            });
        }

        // The camera app: a blank 640x480 JPEG at the output (MediaStore.ExtraOutput) it is given, then Result.Ok.
        static void TakePhoto(Intent intent, int requestCode, Java.Lang.Object caller)
        {
            if (intent.Extras.Map.TryGetValue("output", out var output) && output != null)
            {
                var path = output.GetType().GetProperty("Path")?.GetValue(output) as string ?? new System.Uri(output.ToString()).LocalPath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var bitmap = new SKBitmap(640, 480))
                {
                    bitmap.Erase(SKColors.White);
                    using (var image = SKImage.FromBitmap(bitmap))
                    using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 90))
                        File.WriteAllBytes(path, data.ToArray());
                }
            }
            if (requestCode >= 0) Deliver(caller, requestCode, Result.Ok, null);
        }
    }
}
