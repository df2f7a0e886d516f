/*
 * GetPhoto runs a whole capture as one awaited call. It checks permissions, builds a timestamped
 * file path, starts the camera intent and awaits _capture, a TaskCompletionSource that only
 * OnActivityResult completes, then rewrites the photo in place. The host must forward
 * OnActivityResult, or GetPhoto never returns after starting the camera. It must also forward
 * OnRequestPermissionsResult for the permission plugin. A second GetPhoto started before the first
 * ends replaces _capture.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Provider;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using SolmeMex.Droid.Helpers;

using Environment = Android.OS.Environment;
using PermissionResult = Android.Content.PM.Permission;

namespace SolmeMex.Droid.CameraHelper
{
    // Takes a photo with the camera app: asks the camera and storage permissions, starts the camera for a result
    // (from the fragment when one is given, else from the activity; the caller forwards its OnActivityResult here),
    // then scales the photo to the request's size and quality in the request's folder with its prefix.
    public class CustomCameraManager
    {
        /// <summary>
        /// Identifies the camera result in OnActivityResult; results with any other code are left
        /// alone.
        /// </summary>
        private const int CaptureRequestCode = 0x4341;

        private readonly Activity _activity;
        private TaskCompletionSource<Result> _capture;

        public CustomCameraManager(Activity activity)
        {
            _activity = activity;
        }

        public async Task<CameraResult> GetPhoto(CameraRequest request, Fragment fragment = null)
        {
            if (!await HasPermissions())
            {
                throw new PermissionNotGrantedException();
            }

            string folder;
            string file;
            try
            {
                // A null PicturesDirectory puts the photo straight in the public Pictures folder.
                folder = System.IO.Path.Combine(Environment.GetExternalStoragePublicDirectory(Environment.DirectoryPictures).AbsolutePath, request.PicturesDirectory ?? "");
                Directory.CreateDirectory(folder);
                // The name is the prefix plus local time to the millisecond, e.g. prefix "IMG_"
                // gives "IMG_yyyyMMdd_HHmmss_fff.jpg" with the digits filled in.
                file = System.IO.Path.Combine(folder, request.ImageNamePrefix + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".jpg");
            }
            catch (Exception ex)
            {
                throw new CameraException(CameraErrorType.StorageError, ex.Message);
            }

            var intent = new Intent(MediaStore.ActionImageCapture);
            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(file)));

            // Created before the camera starts, so a result cannot arrive with nothing to
            // complete.
            _capture = new TaskCompletionSource<Result>();
            try
            {
                if (fragment != null)
                {
                    fragment.StartActivityForResult(intent, CaptureRequestCode);
                }
                else
                {
                    _activity.StartActivityForResult(intent, CaptureRequestCode);
                }
            }
            catch (Exception ex)
            {
                // Cleared so that a later result with this code is dropped.
                _capture = null;
                throw new CameraNotAvailableException(ex.Message);
            }

            var result = await _capture.Task;
            _capture = null;

            // Any result other than Ok, Canceled included, counts as a cancel.
            if (result != Result.Ok)
            {
                throw new CameraCancelledException();
            }
            // Guards the case where Ok comes back but nothing was written to the given file.
            if (!File.Exists(file))
            {
                throw new CameraException(CameraErrorType.CaptureError, "The camera did not save the photo");
            }

            try
            {
                // A zero or negative requested size becomes int.MaxValue for that side before
                // decoding.
                var width = request.ReqWidth > 0 ? request.ReqWidth : int.MaxValue;
                var height = request.ReqHeight > 0 ? request.ReqHeight : int.MaxValue;
                var bitmap = await ImageHelper.DecodeSmallFile(file, width, height);
                // FileMode.Create truncates the camera's file, so the scaled JPEG replaces the
                // original at the same path.
                using (var stream = new FileStream(file, FileMode.Create))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, request.CompressionQuality, stream);
                }
                // Frees the bitmap's native pixel memory once it has been written.
                bitmap.Recycle();
            }
            catch (Exception ex)
            {
                throw new CameraException(CameraErrorType.StorageError, ex.Message);
            }

            return new CameraResult { FilePath = file, FrontCameraUsed = request.UseFrontCamera };
        }

        private static async Task<bool> HasPermissions()
        {
            var camera = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var storage = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (camera == PermissionStatus.Granted && storage == PermissionStatus.Granted)
            {
                return true;
            }

            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Storage);
            // Counts as granted only when both permissions come back granted; a missing entry
            // counts as denied.
            return results.TryGetValue(Permission.Camera, out camera) && camera == PermissionStatus.Granted
                && results.TryGetValue(Permission.Storage, out storage) && storage == PermissionStatus.Granted;
        }

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, PermissionResult[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == CaptureRequestCode)
            {
                // TrySetResult ignores a second result for the same capture, and ?. drops a result
                // that arrives with no capture pending.
                _capture?.TrySetResult(resultCode);
            }
        }
    }
}
