// Stand-in for Android.App.Fragment, FragmentManager and FragmentTransaction (Mono.Android): a committed Replace runs
// the fragment's OnCreate and OnCreateView on the UI thread and puts its view into the activity's container with that id.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Headless;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Bundle Arguments { get; set; }
        public Activity Activity { get; internal set; }
        public View View { get; internal set; }
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        /// <summary>
        /// With no Activity attached this throws NullReferenceException, where Android throws
        /// IllegalStateException for a fragment not attached to an activity.
        /// </summary>
        public Resources Resources => Activity.Resources;

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void StartActivity(Type type) => Activity.StartActivity(type);
        public void StartActivityForResult(Intent intent, int requestCode) => Device.Launch(intent, requestCode, this);
        public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(this, permissions, requestCode);
        // True once the user has denied it, as on Android.
        public bool ShouldShowRequestPermissionRationale(string permission) => Device.Denied.Contains(permission);

        // The class name is the full CLR name (Java.Lang.Class.FromType(t).Name).
        public static Fragment Instantiate(Context context, string fname, Bundle args = null)
        {
            var type = Device.App.GetType(fname) ?? Type.GetType(fname);
            // A missing or non-Fragment class gives ArgumentException here; Android throws
            // Fragment.InstantiationException.
            if (type == null || !typeof(Fragment).IsAssignableFrom(type)) throw new ArgumentException("Unable to instantiate fragment " + fname);
            var fragment = (Fragment)Activator.CreateInstance(type);
            fragment.Arguments = args;
            return fragment;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        internal FragmentManager(Activity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Activity activity;
        readonly List<KeyValuePair<int, Fragment>> replaces = new List<KeyValuePair<int, Fragment>>();
        internal FragmentTransaction(Activity activity) { this.activity = activity; }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            replaces.Add(new KeyValuePair<int, Fragment>(containerViewId, fragment));
            return this;
        }

        // Runs on the UI thread after the current message, as Android commits; no back stack entry (-1).
        public int Commit()
        {
            var todo = replaces.ToArray();
            Device.Post(() =>
            {
                if (activity.IsFinishing) return;
                foreach (var r in todo)
                {
                    var container = activity.FindViewById<ViewGroup>(r.Key);
                    if (container == null)
                        throw new InvalidOperationException("No view found for id " + Device.ResourceName("Id", r.Key) + " for fragment " + r.Value.GetType().Name);
                    // Only the container's views are removed, and the fragment they came from gets
                    // no teardown callback, where Android takes a replaced fragment through its
                    // destroy-view lifecycle.
                    container.RemoveAllViews();
                    var fragment = r.Value;
                    fragment.Activity = activity;
                    fragment.OnCreate(null);
                    fragment.View = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
                    if (fragment.View != null) container.AddView(fragment.View);
                }
            });
            return -1;
        }
    }
}
