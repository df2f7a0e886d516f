/*
 * Gathers photos for one movement through the camera manager and shows them in a grid. It then
 * uploads each image not yet marked as uploaded to blob storage and registers the resulting URL
 * against the movement id and state. If every image ends up uploaded, it returns to a fresh main
 * menu. Otherwise the list is kept, so a retry sends only the images still pending. Permission and
 * activity results are forwarded to the camera manager so that a pending GetPhoto can complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;

using SolmeMex.Droid.CameraHelper;
using SolmeMex.Droid.Helpers;

using PermissionResult = Android.Content.PM.Permission;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "MovementImagesActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MovementImagesActivity : CustomActivity
    {
        /// <summary>
        /// The grid adapter and the upload loop share this list; the adapter is given the same
        /// instance, so calling NotifyDataSetChanged after an Add shows the new photo.
        /// </summary>
        private readonly List<ImageItem> _images = new List<ImageItem>();
        private CustomCameraManager _manager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MovementImages);

            UserDialogs.Init(this);

            _manager = new CustomCameraManager(this);

            // A missing Id extra becomes 0. A missing State stays null, which string concatenation
            // later turns into an empty state value in the query.
            var id = Intent.GetIntExtra("Id", 0);
            var carReg = Intent.GetStringExtra("CarReg") ?? "";
            var state = Intent.GetStringExtra("State");

            FindViewById<TextView>(Resource.Id.txtCarReg).Text = carReg;

            var adapter = new GridViewAdapter(this, _images);
            FindViewById<GridView>(Resource.Id.gridView1).Adapter = adapter;

            FindViewById<Button>(Resource.Id.btnAddImage).Click += async (a, c) =>
            {
                // Settings are read again on every tap, so the camera quality and size follow
                // whatever user data is currently stored.
                var settings = LocalData.GetUserData().UserSettings;
                try
                {
                    var photo = await _manager.GetPhoto(new CameraRequest
                    {
                        CompressionQuality = settings.CameraQuality,
                        ReqWidth = settings.CameraWidth,
                        ReqHeight = settings.CameraHeight,
                        ImageNamePrefix = carReg.Replace(" ", "") + "_"
                    });
                    _images.Add(new ImageItem { ImageOriginal = photo.FilePath });
                    adapter.NotifyDataSetChanged();
                }
                catch (CameraCancelledException)
                {
                }
                catch (CameraException ex)
                {
                    Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
                }
            };

            FindViewById<Button>(Resource.Id.btnUploadMovementsImages).Click += async (a, c) =>
            {
                if (_images.Count == 0)
                {
                    Toast.MakeText(this, "Please take a photo", ToastLength.Long).Show();
                    return;
                }

                UserDialogs.Instance.ShowLoading("Uploading...");

                var webapi = new WebApiHelper();
                // The loop skips images already sent, and the first failure stops it.
                foreach (var image in _images.Where(x => !x.Uploaded))
                {
                    // A null or empty URL means the blob upload failed; the loop stops with this
                    // image's Uploaded still false.
                    image.ImageUploaded = await FileUpload.UploadToBlob(image.ImageOriginal);
                    if (string.IsNullOrEmpty(image.ImageUploaded))
                    {
                        break;
                    }
                    // Only the blob URL is escaped for the query string; the id and state are
                    // appended as they are.
                    var result = await webapi.Post("api/movements/images?id=" + id + "&url=" + Uri.EscapeDataString(image.ImageUploaded) + "&state=" + state, null, WebApiHelper.HttpMethod.Post);
                    image.Uploaded = result.isOK;
                    if (!result.isOK)
                    {
                        break;
                    }
                }

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                // Success needs every image to be uploaded. With three images where the second
                // fails, the loop breaks, the third is untouched, and the error is shown; the next
                // tap retries only the second and third.
                if (_images.All(x => x.Uploaded))
                {
                    Toast.MakeText(this, "Images uploaded", ToastLength.Long).Show();
                    var intent = new Intent(this, typeof(MainMenuActivity));
                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    StartActivity(intent);
                    Finish();
                }
                else
                {
                    ShowError("Error", "Something went wrong. Please try again");
                }
            };
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, PermissionResult[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // The null check covers callbacks that arrive when no camera manager has been created.
            _manager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _manager?.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
