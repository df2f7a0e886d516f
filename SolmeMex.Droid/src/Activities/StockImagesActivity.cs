/*
 * Collects photos for one stock record and uploads each pending image to blob storage, then
 * registers its URL with the stock id and image state. The image list arrives as JSON in the
 * ImgList extra. Switching to video serialises it back out, together with the stock id,
 * registration and state, so photos and their upload flags survive the round trip. Camera
 * permission and activity results are forwarded to the camera manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.CameraHelper;
using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "StockImagesActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class StockImagesActivity : CustomActivity
    {
        private CustomCameraManager _manager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.StockImages);

            UserDialogs.Init(this);

            // Missing extras fall back to empty values; a missing ImgList is read as "[]", and a
            // null result from deserialising becomes an empty list.
            var stockId = Intent.GetStringExtra("StockId") ?? "";
            var carReg = Intent.GetStringExtra("CarReg") ?? "";
            var imageItem = JsonConvert.DeserializeObject<List<ImageItem>>(Intent.GetStringExtra("ImgList") ?? "[]") ?? new List<ImageItem>();
            // Every photo taken on this screen is tagged with the name of the Before state.
            var state = ModelHelper.ImgState.Before.ToString();
            // Missing user settings are replaced by a default instance, so the camera request gets
            // its values from that instance.
            var settings = LocalData.GetUserData().UserSettings ?? new ModelHelper.UserSettings();

            var gvImages = FindViewById<GridView>(Resource.Id.gvImages);
            FindViewById<TextView>(Resource.Id.txtCarReg).Text = carReg;
            gvImages.Adapter = new GridViewAdapter(this, imageItem);
            _manager = new CustomCameraManager(this);

            FindViewById<Button>(Resource.Id.StockAddImage).Click += async (a, c) =>
            {
                try
                {
                    var photo = await _manager.GetPhoto(new CameraRequest
                    {
                        CompressionQuality = settings.CameraQuality,
                        ReqWidth = settings.CameraWidth,
                        ReqHeight = settings.CameraHeight,
                        ImageNamePrefix = carReg + "_"
                    });
                    imageItem.Add(new ImageItem { ImageOriginal = photo.FilePath, ImgState = state });
                    // The adapter is rebuilt around the same list after each photo rather than
                    // notified.
                    gvImages.Adapter = new GridViewAdapter(this, imageItem);
                }
                catch (CameraCancelledException)
                {
                    // Cancellation is shown as a toast; any other failure goes to an error dialog.
                    Toast.MakeText(this, "Cancelled", ToastLength.Long).Show();
                }
                catch (Exception ex)
                {
                    ShowError("Camera", ex.Message);
                }
            };

            FindViewById<Button>(Resource.Id.StockAddVideo).Click += (a, c) =>
            {
                var intent = new Intent(this, typeof(CameraTestActivity));
                intent.PutExtra("StockId", stockId);
                intent.PutExtra("CarReg", carReg);
                // The list is passed with its Uploaded flags, so images already sent are skipped
                // when the list comes back.
                intent.PutExtra("ImgList", JsonConvert.SerializeObject(imageItem));
                intent.PutExtra("State", state);
                StartActivity(intent);
                // This screen closes, and the list lives on only in the extras passed to the next
                // activity.
                Finish();
            };

            FindViewById<Button>(Resource.Id.btnUploadStockImages).Click += async (a, c) =>
            {
                // There is no empty check: with no pending images the loop does nothing and the
                // screen reports success.
                UserDialogs.Instance.ShowLoading("Uploading...");

                var webapi = new WebApiHelper();
                var failed = false;
                foreach (var item in imageItem.Where(x => !x.Uploaded))
                {
                    var url = await FileUpload.UploadToBlob(item.ImageOriginal);
                    // A null URL skips the post and leaves result null, which counts as a failure
                    // below.
                    var result = url == null ? null : await webapi.Post("api/stock/images?id=" + stockId + "&url=" + Uri.EscapeDataString(url) + "&state=" + item.ImgState, null, WebApiHelper.HttpMethod.Post);
                    if (result == null || !result.isOK)
                    {
                        failed = true;
                        break;
                    }
                    // An item is marked only after both the blob upload and the post succeed, so a
                    // retry resends the image that failed.
                    item.ImageUploaded = url;
                    item.Uploaded = true;
                }

                RunOnUiThread(() =>
                {
                    UserDialogs.Instance.HideLoading();
                });

                if (failed)
                {
                    RunOnUiThread(() => ShowError("Error", "Upload failed. Please try again"));
                    return;
                }

                // This point is reached only when every pending image was sent.
                Toast.MakeText(this, "Stock saved", ToastLength.Long).Show();
                StartActivity(typeof(MainMenuActivity));
                Finish();
            };
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _manager?.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            _manager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override void OnBackPressed()
        {
            // Back opens the stock screen at location level; the in-memory image list is dropped.
            StartActivity(typeof(StockActivity));
            Finish();
        }
    }
}
