// Stand-in for Android.Content.PM (Mono.Android): the package manager answering from the app's AndroidManifest.xml.
using Android.Headless;

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { Landscape = 0, Portrait = 1 }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The flags are ignored and only VersionName is set, unlike Android's fuller PackageInfo.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != Device.Package) throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = Device.VersionName };
        }

        public class NameNotFoundException : System.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
