// Stand-in for Android.App's Activity, Application and Service (Mono.Android) and the manifest attributes the device reads:
// the headless device creates activities by reflection, keeps them on its back stack and calls their lifecycle on the UI thread.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Headless;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
    }

    public class Application : Context
    {
        public static Context Context => Device.AppContext;
    }

    public abstract class Service : Context { }

    public class Activity : Context
    {
        FragmentManager fragments;
        internal View ContentView;
        internal Java.Lang.Object Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public FragmentManager FragmentManager => fragments ?? (fragments = new FragmentManager(this));
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        /// <summary>
        /// These base methods do nothing, so an override that skips base goes unnoticed here;
        /// Android throws SuperNotCalledException when OnCreate, OnResume, OnPause or OnDestroy
        /// does not call through to base.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
        public void RunOnUiThread(Action action) => Device.RunOnUi(action);
        public void StartActivityForResult(Intent intent, int requestCode) => Device.Launch(intent, requestCode, this);
        public void Finish() => Device.Finish(this);

        /// <summary>
        /// The bundle is always null, so OnCreate never gets saved state back, unlike Android,
        /// which passes the saved Bundle when it re-creates an activity.
        /// </summary>
        internal void Create() => OnCreate(null);
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Destroy() => OnDestroy();
        internal void ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }
}
