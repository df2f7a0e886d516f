// Stand-in for Android.OS (Mono.Android): Bundle, the main Looper with its Handler, Environment's public folders, IParcelable.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Headless;

namespace Android.OS
{
    public interface IParcelable : IDisposable { }

    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();
        public void PutString(string key, string value) => Map[key] = value;
        public string GetString(string key) => Map.TryGetValue(key, out var v) ? v as string : null;
    }

    // The device has one looper: the UI thread's.
    public sealed class Looper : Java.Lang.Object
    {
        Looper() { }
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }
        public bool Post(Action action)
        {
            Device.RunOnUi(action);
            return true;
        }
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryDcim = "DCIM";

        // The public folders live under the app's files folder on this device.
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = Path.Combine(Device.DataDir, "files", type);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
