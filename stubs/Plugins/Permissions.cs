// Stand-in for Plugin.Permissions: a permission group is granted when the device's CheckSelfPermission grants each of its
// Android permissions (the device grants what the manifest lists); requesting answers the same without a dialog.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Headless;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Only Camera and Storage exist here, while the plugin's enums have many more groups and
    /// statuses such as Disabled and Restricted.
    /// </summary>
    public enum Permission { Camera, Storage }
    public enum PermissionStatus { Denied, Granted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        static string[] Names(Permission permission)
        {
            switch (permission)
            {
                case Permission.Camera: return new[] { "android.permission.CAMERA" };
                case Permission.Storage: return new[] { "android.permission.READ_EXTERNAL_STORAGE", "android.permission.WRITE_EXTERNAL_STORAGE" };
                default: return new string[0];
            }
        }

        static PermissionStatus Status(Permission permission)
        {
            var context = Device.AppContext;
            var names = Names(permission);
            if (context == null || names.Length == 0) return PermissionStatus.Unknown;
            foreach (var name in names)
                if (context.CheckSelfPermission(name) != Android.Content.PM.Permission.Granted) return PermissionStatus.Denied;
            return PermissionStatus.Granted;
        }

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(Status(permission));

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions) results[permission] = Status(permission);
            return Task.FromResult(results);
        }

        /// <summary>
        /// Empty here, while in the plugin the activity must pass its permission results to this
        /// call to finish pending requests.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
