// Stand-in for Android.Content (Mono.Android): Context and its services on the headless device, Intent, broadcasts,
// shared preferences (kept as Android keeps them, XML files under the data folder's shared_prefs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Headless;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTask = 0x8000, NewTask = 0x10000000 }

    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string JobSchedulerService = "jobscheduler";

        public string PackageName => Device.Package;
        public PackageManager PackageManager { get; } = new PackageManager();
        public Resources Resources { get; } = new Resources();

        public void StartActivity(Intent intent) => Device.Launch(intent, -1, null);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);
        public Java.Lang.Object GetSystemService(string name) => Device.SystemService(name);
        public Permission CheckSelfPermission(string permission) => Device.Permissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            // Returns null in this stub even when a sticky broadcast matches, unlike Android,
            // which returns that sticky intent.
            lock (Device.Receivers) Device.Receivers.Add((this, receiver, filter));
            return null;
        }

        // Registered receivers with the action, then the manifest's ([BroadcastReceiver] with an [IntentFilter] naming it).
        public void SendBroadcast(Intent intent)
        {
            var receivers = new List<BroadcastReceiver>();
            // Receivers match on action alone here. Android's IntentFilter also checks categories
            // and data, so an intent carrying data can reach receivers that Android would skip.
            lock (Device.Receivers) receivers.AddRange(Device.Receivers.Where(r => r.Filter.Actions.Contains(intent.Action)).Select(r => r.Receiver));
            foreach (var t in Device.App.GetTypes())
                if (typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes(typeof(Android.App.BroadcastReceiverAttribute), false).Length > 0
                    && t.GetCustomAttributes(typeof(Android.App.IntentFilterAttribute), false).Cast<Android.App.IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                    receivers.Add((BroadcastReceiver)Activator.CreateInstance(t));
            foreach (var r in receivers) Device.Post(() => r.OnReceive(this, intent));
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();
        public IntentFilter(string action) { Actions.Add(action); }
    }

    public class Intent : Java.Lang.Object
    {
        internal readonly Bundle Extras = new Bundle();
        internal Type Component;

        public Intent() { }
        public Intent(string action) { Action = action; }
        /// <summary>
        /// The context is ignored and only the type is kept, whereas Android also records the
        /// context's package in the component.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }

        public string Action { get; set; }
        public ActivityFlags Flags { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent PutExtra(string name, string value) { Extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, int value) { Extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { Extras.Map[name] = value; return this; }
        public Intent PutExtras(Intent src) { foreach (var e in src.Extras.Map) Extras.Map[e.Key] = e.Value; return this; }
        public string GetStringExtra(string name) => Extras.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => Extras.Map.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
    }

    public class ComponentName : Java.Lang.Object
    {
        internal readonly Type Type;
        public ComponentName(Context context, Java.Lang.Class cls) { Type = cls.Type; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public interface ISharedPreferences : IDisposable
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly string file;

        SharedPreferences(string file)
        {
            this.file = file;
            if (File.Exists(file))
                foreach (var e in XDocument.Load(file).Root.Elements("string")) values[(string)e.Attribute("name")] = e.Value;
        }

        internal static SharedPreferences Open(string name)
        {
            var file = Path.Combine(Device.DataDir, "shared_prefs", name + ".xml");
            lock (open)
            {
                if (!open.TryGetValue(file, out var prefs)) open[file] = prefs = new SharedPreferences(file);
                return prefs;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values) return values.TryGetValue(key, out var v) ? v : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, string> changes = new Dictionary<string, string>();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }

            public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }

            // Writes the whole map; a null value removes its key.
            public bool Commit()
            {
                lock (prefs.values)
                {
                    foreach (var c in changes)
                        if (c.Value == null) prefs.values.Remove(c.Key); else prefs.values[c.Key] = c.Value;
                    changes.Clear();
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
                    new XDocument(new XElement("map", prefs.values.Select(v => new XElement("string", new XAttribute("name", v.Key), v.Value)))).Save(prefs.file);
                }
                // Always reports true. A failed write throws from Save instead of giving false as
                // Android's commit does.
                return true;
            }
        }
    }
}
