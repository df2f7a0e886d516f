// Stand-in for an Android phone: boot (manifest, data folder), the single UI thread with its message queue and
// SynchronizationContext, waiting until idle, resource names and system services.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Android.App.Job;
using Android.Content;

namespace Android.Headless
{
    public static partial class Device
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
        static Thread ui;
        static bool running;
        static int operations;

        public static Assembly App { get; private set; }
        public static string DataDir { get; private set; }
        public static Context AppContext { get; private set; }
        internal static string Package, VersionName;
        internal static HashSet<string> Permissions = new HashSet<string>();
        internal static readonly HashSet<string> Denied = new HashSet<string>();
        internal static readonly List<(Context Owner, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
        internal static JobScheduler Jobs = new JobScheduler();

        public static bool IsUiThread => Thread.CurrentThread == ui;

        // Installs the app: reads its manifest, makes its data folder (HOME is its files folder), starts the UI thread.
        // Booting again starts afresh (empty back stack, no overlays, toasts, receivers or jobs).
        public static void Boot(Assembly app, string dataDir)
        {
            App = app;
            DataDir = Path.GetFullPath(dataDir);
            var files = Path.Combine(DataDir, "files");
            Directory.CreateDirectory(files);
            // .NET takes SpecialFolder.Personal/MyDocuments from XDG_DOCUMENTS_DIR (else $HOME/Documents).
            System.Environment.SetEnvironmentVariable("HOME", files);
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
            XNamespace android = "http://schemas.android.com/apk/res/android";
            using (var s = app.GetManifestResourceStream("AndroidManifest.xml"))
            {
                var manifest = s == null ? new XElement("manifest") : XDocument.Load(s).Root;
                Package = (string)manifest.Attribute("package") ?? app.GetName().Name;
                VersionName = (string)manifest.Attribute(android + "versionName") ?? "1.0";
                Permissions = new HashSet<string>(manifest.Elements("uses-permission").Select(e => (string)e.Attribute(android + "name")));
            }
            lock (stack) stack.Clear();
            lock (overlays) overlays.Clear();
            lock (Receivers) Receivers.Clear();
            lock (services) services.Clear();
            lock (names) names.Clear();
            TakeToasts();
            Denied.Clear();
            Jobs = new JobScheduler();
            resumed = null;
            AppContext = new Android.App.Application();
            lock (gate)
            {
                if (ui != null) return;
                ui = new Thread(Loop) { IsBackground = true, Name = "UI" };
                ui.Start();
            }
        }

        static void Loop()
        {
            var context = new UiContext();
            while (true)
            {
                Action action;
                lock (gate)
                {
                    running = false;
                    while (queue.Count == 0) Monitor.Wait(gate);
                    action = queue.Dequeue();
                    running = true;
                }
                SynchronizationContext.SetSynchronizationContext(context);
                // An exception thrown by a queued message is printed, and the loop goes on to the
                // next message, unlike Android, where an uncaught exception on the main thread
                // ends the app's process.
                try { action(); }
                catch (Exception e) { Report(e); }
            }
        }

        static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine("UI thread: " + e);
        }

        // Queues to the UI thread, even from it (the message runs after the current one).
        internal static void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.Pulse(gate);
            }
        }

        public static void RunOnUi(Action action)
        {
            if (IsUiThread) action(); else Post(action);
        }

        public static void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public static T Invoke<T>(Func<T> func)
        {
            if (IsUiThread) return func();
            var result = default(T);
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        // Idle: nothing queued or running, no job started and unfinished, no async void handler running
        // unless it waits on a prompt the screen shows; it must hold for a few polls in a row.
        public static bool WaitIdle(TimeSpan limit)
        {
            if (IsUiThread) throw new InvalidOperationException("WaitIdle on the UI thread");
            var clock = Stopwatch.StartNew();
            for (var calm = 0; calm < 3; Thread.Sleep(10))
            {
                calm = IsIdle() ? calm + 1 : 0;
                if (calm < 3 && clock.Elapsed > limit) return false;
            }
            return true;
        }

        static bool IsIdle()
        {
            lock (gate) if (running || queue.Count > 0) return false;
            return !Jobs.Busy && (Volatile.Read(ref operations) == 0 || Overlays.Any(o => o.IsPrompt));
        }

        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref operations);
            public override void OperationCompleted() => Interlocked.Decrement(ref operations);
            public override SynchronizationContext CreateCopy() => this;
        }

        // The name of the constant with that value in the app's Resource.<kind> (Id, Layout, String, Drawable...), or null.
        public static string ResourceName(string kind, int value)
        {
            lock (names)
            {
                if (!names.TryGetValue(kind, out var map))
                {
                    map = names[kind] = new Dictionary<int, string>();
                    var type = App.GetTypes().FirstOrDefault(t => t.Name == "Resource" && !t.IsNested)?.GetNestedType(kind);
                    if (type != null)
                        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                            map[(int)f.GetValue(null)] = f.Name;
                }
                return map.TryGetValue(value, out var name) ? name : null;
            }
        }

        // Context.GetSystemService: the job scheduler, and the managers other parts of the stand-in define.
        internal static Java.Lang.Object SystemService(string name)
        {
            if (name == Context.JobSchedulerService) return Jobs;
            // Only these two names and the job scheduler give a service here, and any other name
            // gives null, unlike Android, which also returns managers for names such as
            // notification, alarm and location.
            var types = new Dictionary<string, string> { { "input_method", "Android.Views.InputMethods.InputMethodManager" }, { "connectivity", "Android.Net.ConnectivityManager" } };
            lock (services)
            {
                if (!services.TryGetValue(name, out var service) && types.TryGetValue(name, out var typeName) && typeof(Device).Assembly.GetType(typeName) is Type type)
                    services[name] = service = (Java.Lang.Object)Activator.CreateInstance(type, true);
                return service;
            }
        }
    }
}
