/*
 * Shows photos for one car-wash entry and one image state, and takes new ones; the entry id,
 * registration and state come from the intent. OnCreate decides whether the entry is on this phone
 * or only on the server. Local photos are file paths kept as a JSON list in the entry's Images
 * field. Server photos are downloaded as bitmaps, and new ones are uploaded to blob storage and
 * then linked through the API. Capture goes through CustomCameraManager, so the permission and
 * activity-result callbacks are passed on to it, and both sources end as bitmaps in a
 * ThumbAdapter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.CameraHelper;
using SolmeMex.Droid.Helpers;
using SolmeMex.Droid.Repositories;
using static SolmeMex.Droid.Repositories.DatabaseService;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "CarWashImagesActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CarWashImagesActivity : CustomActivity
    {
        /// <summary>
        /// Created in OnCreate; both result callbacks forward to it.
        /// </summary>
        private CustomCameraManager _manager;
        /// <summary>
        /// Stays 0 when the "CarWashId" extra is missing or is not a number.
        /// </summary>
        private int _carWashId;
        /// <summary>
        /// The "ImgState" extra; it picks which photos are shown and tags each new one.
        /// </summary>
        private string _state;
        /// <summary>
        /// True when photos are read from and added to the server's entry instead of the local one.
        /// </summary>
        private bool _onServer;
        private GridView gvImages;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CarWashImages);

            UserDialogs.Init(this);

            _manager = new CustomCameraManager(this);
            _state = Intent.GetStringExtra("ImgState");
            int.TryParse(Intent.GetStringExtra("CarWashId"), out _carWashId);

            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) => OnBackPressed();

            // History passes the server's id: the entry on this phone is used only when it has that id and this car.
            var local = new DatabaseService().GetCarWash(_carWashId);
            // With no local entry for this id, local is null and null != the registration is true,
            // so the server is used; a local entry with a different registration also gives true.
            _onServer = local?.VehicleReg.ToUpper() != Intent.GetStringExtra("CarReg");

            FindViewById<TextView>(Resource.Id.txtCarReg).Text = Intent.GetStringExtra("CarReg");
            // A state of "Before" shows "Before images".
            FindViewById<TextView>(Resource.Id.txtImageState).Text = _state + " images";
            gvImages = FindViewById<GridView>(Resource.Id.gvImages);

            FindViewById<Button>(Resource.Id.btnAddImage).Click += async (a, c) => await Capture();

            // OnCreate returns at this await, and the grid fills once the download ends.
            if (_onServer)
            {
                await ShowServerImages();
            }
            else
            {
                ShowImages(local);
            }
        }

        public override void OnBackPressed()
        {
            var intent = new Intent(this, typeof(CarWashActivity));
            // NewTask with ClearTask clears the task first, so the list screen starts as a single,
            // fresh activity and reloads its list.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// A null or empty Images string means no photos yet and gives an empty list; otherwise the
        /// stored JSON list is read back.
        /// </summary>
        private static List<CarWashImages> Images(CarWashHelper carWash) =>
            string.IsNullOrEmpty(carWash.Images) ? new List<CarWashImages>() : JsonConvert.DeserializeObject<List<CarWashImages>>(carWash.Images);

        private void ShowImages(CarWashHelper carWash)
        {
            // Only photos tagged with the current state are decoded. InSampleSize 4 decodes each
            // at a quarter of its width and height, one sixteenth of the pixels, to keep the
            // thumbnails small in memory.
            gvImages.Adapter = new ThumbAdapter(this, Images(carWash).Where(x => x.ImageType == _state)
                .Select(x => BitmapFactory.DecodeFile(x.ImageUrl, new BitmapFactory.Options { InSampleSize = 4 })).ToList());
        }

        // The server entry's photos.
        private async Task ShowServerImages()
        {
            RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Please wait..."));

            // The API returns every car-wash entry, so the wanted one is picked by id afterwards.
            var result = await new WebApiHelper().Post("api/carwash", null, WebApiHelper.HttpMethod.Get);
            var carWash = result.isOK ? JsonConvert.DeserializeObject<List<ModelHelper.CarWash>>(result.Content).FirstOrDefault(x => x.CarWashId == _carWashId) : null;
            // The downloads run on a pool thread through Task.Run, off the UI thread; photos are
            // picked by comparing each one's ImgState, as text, with _state.
            var images = carWash == null ? null : await Task.Run(() => carWash.Images.Where(x => x.ImgState.ToString() == _state)
                .Select(x => ImageHelper.GetImageBitmapFromUrl(x.EndPoint, 200, 200, 80)).ToList());

            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            // Null covers both a failed request and an unknown id, and the grid is then left as it
            // was.
            if (images == null)
            {
                ShowError("Error", "Something went wrong. Please try again");
                return;
            }
            gvImages.Adapter = new ThumbAdapter(this, images);
        }

        /// <summary>
        /// Takes a photo with the user's camera settings, stores it on the server or in the local
        /// entry, then refreshes the grid.
        /// </summary>
        private async Task Capture()
        {
            var settings = LocalData.GetUserData().UserSettings;
            try
            {
                // For "AB12 CDE", the file name prefix is "AB12CDE_", then the state, then "_".
                var result = await _manager.GetPhoto(new CameraRequest
                {
                    CompressionQuality = settings.CameraQuality,
                    ReqWidth = settings.CameraWidth,
                    ReqHeight = settings.CameraHeight,
                    PicturesDirectory = "CarWash",
                    ImageNamePrefix = Intent.GetStringExtra("CarReg").Replace(" ", "") + "_" + _state + "_"
                });

                if (_onServer)
                {
                    RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Uploading..."));

                    // A null URL means the upload failed, and then no API call is made.
                    var url = await FileUpload.UploadToBlob(result.FilePath);
                    var response = url == null ? null : await new WebApiHelper().Post("api/carwash/images?id=" + _carWashId + "&url=" + url + "&state=" + _state, null, WebApiHelper.HttpMethod.Post);

                    RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                    // != true counts both a null response and a failed one as failure.
                    if (response?.isOK != true)
                    {
                        Toast.MakeText(this, "Upload failed. Please try again", ToastLength.Long).Show();
                        return;
                    }
                    // The server list is fetched again so the new photo shows.
                    await ShowServerImages();
                    return;
                }

                var db = new DatabaseService();
                // The entry is read again so the new photo is added to the Images list as
                // currently stored.
                var carWash = db.GetCarWash(_carWashId);
                var images = Images(carWash);
                images.Add(new CarWashImages { CarWashId = carWash.Id, ImageUrl = result.FilePath, ImageType = _state });
                // The whole list is written back as JSON each time a photo is added.
                carWash.Images = JsonConvert.SerializeObject(images);
                db.UpdateCarWash(carWash);

                ShowImages(carWash);
            }
            catch (PermissionNotGrantedException)
            {
                // Each camera failure only shows a message, and no photo is stored.
                Toast.MakeText(this, "Permissions not granted to access camera or storage", ToastLength.Long).Show();
            }
            catch (CameraCancelledException)
            {
                Toast.MakeText(this, "User has cancelled the operation", ToastLength.Long).Show();
            }
            catch (CameraException ex)
            {
                Toast.MakeText(this, ex.Message, ToastLength.Long).Show();
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // ?. skips forwarding when the manager has not been created.
            _manager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _manager?.OnActivityResult(requestCode, resultCode, data);
        }

        // The photos as thumbnails.
        private class ThumbAdapter : BaseAdapter<Bitmap>
        {
            private readonly Activity context;
            private readonly List<Bitmap> images;

            public ThumbAdapter(Activity context, List<Bitmap> images)
            {
                this.context = context;
                this.images = images;
            }

            public override int Count => images.Count;
            public override Bitmap this[int position] => images[position];
            /// <summary>
            /// The position doubles as the id, since the bitmaps have no ids of their own.
            /// </summary>
            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // The recycled view is reused only when it is an ImageView; otherwise a new one is
                // made. The bitmaps are already decoded, so nothing is decoded here.
                var image = convertView as ImageView ?? new ImageView(context);
                image.SetImageBitmap(images[position]);
                return image;
            }
        }
    }
}
