using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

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
        private CustomCameraManager _manager;
        private int _carWashId;
        private string _state;
        private GridView gvImages;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CarWashImages);

            _manager = new CustomCameraManager(this);
            _state = Intent.GetStringExtra("ImgState");
            int.TryParse(Intent.GetStringExtra("CarWashId"), out _carWashId);

            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) => OnBackPressed();

            if (new DatabaseService().GetCarWash(_carWashId) == null)
            {
                Toast.MakeText(this, "Entry not found on this device", ToastLength.Short).Show();
                OnBackPressed();
                return;
            }

            FindViewById<TextView>(Resource.Id.txtCarReg).Text = Intent.GetStringExtra("CarReg");
            FindViewById<TextView>(Resource.Id.txtImageState).Text = _state + " images";
            gvImages = FindViewById<GridView>(Resource.Id.gvImages);

            FindViewById<Button>(Resource.Id.btnAddImage).Click += async (a, c) => await Capture();

            ShowImages(new DatabaseService().GetCarWash(_carWashId));
        }

        public override void OnBackPressed()
        {
            var intent = new Intent(this, typeof(CarWashActivity));
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
            Finish();
        }

        private static List<CarWashImages> Images(CarWashHelper carWash) =>
            string.IsNullOrEmpty(carWash.Images) ? new List<CarWashImages>() : JsonConvert.DeserializeObject<List<CarWashImages>>(carWash.Images);

        private void ShowImages(CarWashHelper carWash)
        {
            gvImages.Adapter = new ThumbAdapter(this, Images(carWash).Where(x => x.ImageType == _state).Select(x => x.ImageUrl).ToList());
        }

        private async Task Capture()
        {
            var settings = LocalData.GetUserData().UserSettings;
            try
            {
                var result = await _manager.GetPhoto(new CameraRequest
                {
                    CompressionQuality = settings.CameraQuality,
                    ReqWidth = settings.CameraWidth,
                    ReqHeight = settings.CameraHeight,
                    PicturesDirectory = "CarWash",
                    ImageNamePrefix = Intent.GetStringExtra("CarReg").Replace(" ", "") + "_" + _state + "_"
                });

                var db = new DatabaseService();
                var carWash = db.GetCarWash(_carWashId);
                var images = Images(carWash);
                images.Add(new CarWashImages { CarWashId = carWash.Id, ImageUrl = result.FilePath, ImageType = _state });
                carWash.Images = JsonConvert.SerializeObject(images);
                db.UpdateCarWash(carWash);

                ShowImages(carWash);
            }
            catch (PermissionNotGrantedException)
            {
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
            _manager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _manager?.OnActivityResult(requestCode, resultCode, data);
        }

        // The photos as thumbnails.
        private class ThumbAdapter : BaseAdapter<string>
        {
            private readonly Activity context;
            private readonly List<string> files;

            public ThumbAdapter(Activity context, List<string> files)
            {
                this.context = context;
                this.files = files;
            }

            public override int Count => files.Count;
            public override string this[int position] => files[position];
            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var image = convertView as ImageView ?? new ImageView(context);
                image.SetImageBitmap(BitmapFactory.DecodeFile(files[position], new BitmapFactory.Options { InSampleSize = 4 }));
                return image;
            }
        }
    }
}
