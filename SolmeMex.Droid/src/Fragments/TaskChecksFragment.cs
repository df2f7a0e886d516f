/*
 * Runs the screen where a user records a check against a task passed in as JSON: fuel level from a
 * slider, damage, mileage, notes, photos, and optionally a drawn signature. Photos taken through
 * CustomCameraManager are collected in the shared imageItem list, which backs the grid and can be
 * pruned by tapping an image. The location-icon button drives the whole submission: it checks the
 * location permission, uploads pending photos to Azure blob storage in fixed-size blocks behind a
 * non-cancelable progress dialog, uploads the signature image, and posts everything to the task
 * update endpoint. On success it opens the task overview and finishes the current activity.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Acr.UserDialogs;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Felipecsl.GifImageViewLibrary;
using SolmeMex.Droid.Activities;
using SolmeMex.Droid.CameraHelper;
using SolmeMex.Droid.Helpers;
using Newtonsoft.Json;
using static SolmeMex.Droid.Helpers.ModelHelper;
using static Android.Views.View;
using AlertDialog = Android.App.AlertDialog;
using Task = System.Threading.Tasks.Task;
namespace SolmeMex.Droid.Fragments
{
    /// <summary>
    /// A fragment that owns its views for its lifetime and forwards permission and activity results
    /// to the camera manager so that camera requests can complete.
    /// </summary>
    public class TaskChecksFragment : Android.App.Fragment
    {
        /// <summary>
        /// The task being checked, deserialized from the "Task" argument in OnCreateView;
        /// SubmitCheck sends it back with the new check attached.
        /// </summary>
        private ModelHelper.Tasks task;
        /// <summary>
        /// The fuel fraction sent with the check, snapped to 0, 0.25, 0.5, 0.75 or 1.0 by the
        /// slider handler.
        /// </summary>
        private decimal FuelLevel;
        private GridView gvImages;
        private CustomCameraManager _manager;
        /// <summary>
        /// The result of the most recent capture; its FilePath becomes a new entry in imageItem.
        /// </summary>
        private CameraResult _currentResult;
        /// <summary>
        /// Read once when the fragment is constructed; it supplies the user id and the camera
        /// quality and size settings used for every capture.
        /// </summary>
        private ModelHelper.UserDataResponse UserData = LocalData.GetUserData();
        /// <summary>
        /// The single list shared by the grid adapter, Capture, the delete handler and UploadFiles.
        /// Items keep their Uploaded flag and URL, so an upload retried after a failure reuses
        /// blobs that already went up.
        /// </summary>
        private List<ImageItem> imageItem = new List<ImageItem>();
        /// <summary>
        /// Created in code rather than inflated, so the same instance can be placed in the upload
        /// dialog and updated from UploadFiles.
        /// </summary>
        private TextView txtProgress;
        private HorizontalScrollView isTaskChecksImage;
        /// <summary>
        /// The upload progress dialog; shown by the submit handler and dismissed either by
        /// UploadFiles once every item is counted or by the handler's catch block.
        /// </summary>
        private AlertDialog _dialog;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.TaskChecks_fragment, container, false);
            ImageButton CaptureFromFront = view.FindViewById<ImageButton>(Resource.Id.TaskChecks_CaptureFromFront);
            ImageButton btnLocation = view.FindViewById<ImageButton>(Resource.Id.TaskChecks_GetLocationBtn);
            TextView txtTaskIdentyfier = view.FindViewById<TextView>(Resource.Id.TaskChecks_Title);
            SeekBar TaskChecksFuelMeter = view.FindViewById<SeekBar>(Resource.Id.TaskChecksFuelMeter);
            TextView txtFuelText = view.FindViewById<TextView>(Resource.Id.txtTaskChecks_fuel);
            ToggleButton TaskCheckDamage = view.FindViewById<ToggleButton>(Resource.Id.btnTaskCheck_damaekd);
            LinearLayout TaskCheckMovement = view.FindViewById<LinearLayout>(Resource.Id.TaskChecMileageLayout);
            TextView TaskCheckMileage = view.FindViewById<TextView>(Resource.Id.TaskCheckMileage);
            TextView TaskCheckNotes = view.FindViewById<TextView>(Resource.Id.TaskCheckNotes);
            RadioGroup TaskCheckTime = view.FindViewById<RadioGroup>(Resource.Id.btnGroupTimeCheck);
            LinearLayout TaskCheckSignature = view.FindViewById<LinearLayout>(Resource.Id.TaskCheckSignatureLayout);
            EditText TaskCheckSignatureName = view.FindViewById<EditText>(Resource.Id.TaskCheckSignatureName);

            // The signature section starts hidden and only appears when the "Sign" option is
            // chosen.
            TaskCheckSignature.Visibility = ViewStates.Gone;
            // UserDialogs.Instance is used later for the loading overlay, and it needs this
            // initialization with the hosting activity first.
            UserDialogs.Init(this.Activity);

            // The strip around the photo grid stays hidden until at least one photo exists.
            isTaskChecksImage = view.FindViewById<HorizontalScrollView>(Resource.Id.isTaskChecksImage);
            isTaskChecksImage.Visibility = ViewStates.Gone;

            _manager = new CustomCameraManager(this.Activity);
            txtProgress = new TextView(this.Activity);

            // Switches between the mileage section and the signature section by comparing the
            // chosen radio button's text with "Sign"; every other option shows mileage.
            TaskCheckTime.CheckedChange += (a, c) => {
                var SelectedCheck = view.FindViewById<RadioButton>(TaskCheckTime.CheckedRadioButtonId);
                if (SelectedCheck.Text == "Sign")
                {
                    TaskCheckMovement.Visibility = ViewStates.Gone;
                    TaskCheckSignature.Visibility = ViewStates.Visible;
                }
                else
                {
                    TaskCheckMovement.Visibility = ViewStates.Visible;
                    TaskCheckSignature.Visibility = ViewStates.Gone;
                }
            };
            gvImages = view.FindViewById<GridView>(Resource.Id.TaskChecks_image_grid);
            gvImages.Adapter = new GridViewAdapter(Activity, imageItem);
            // Tapping a photo asks for confirmation and, on "Yes", removes it both from disk and
            // from the list.
            gvImages.ItemClick += (sender, args) => {
                AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
                alert.SetMessage("Please confirm");
                alert.SetPositiveButton("Yes", (senderAlert, argss) => {

                    Activity.RunOnUiThread(() => { alert.Create().Hide(); });
                    // args.Position indexes imageItem directly, because the adapter is always
                    // built from that same list.
                    var imgFile = imageItem[args.Position];
                    System.IO.File.Delete(imgFile.ImageOriginal);
                    imageItem.Remove(imgFile);
                    // A new adapter is assigned instead of notifying the old one, so the grid
                    // redraws from the updated list.
                    gvImages.Adapter = new GridViewAdapter(Activity, imageItem);
                    if (imageItem.Count() == 0)
                    {
                        isTaskChecksImage.Visibility = ViewStates.Gone;
                    }
                });
                alert.SetNegativeButton("Cancel", (senderAlert, argss) => {
                    Toast.MakeText(this.Activity, "Cancelled!", ToastLength.Short).Show();
                });

                alert.SetTitle("Confirm");

                alert.Create().Show();
            };
            // Mileage is hidden by default and shown again below only for movement tasks.
            TaskCheckMovement.Visibility = ViewStates.Gone;

            // The fragment expects the task as a JSON string under "Task"; task is used right
            // after this block without a null check.
            if (Arguments != null)
            {
                var jsondata = Arguments.GetString("Task");
                task = JsonConvert.DeserializeObject<ModelHelper.Tasks>(jsondata);

            }
            txtTaskIdentyfier.Text = task.Identyfier;
            FuelLevel = 0.0m;
            txtFuelText.Text = @"Fuel level is 0%";
            // Buckets the slider position into quarters, updating both the label and FuelLevel.
            // For example, progress 25 gives 25% and 0.25, 26 gives 50% and 0.5, and 80 gives 100%
            // and 1.0. Only 0 maps to empty.
            TaskChecksFuelMeter.ProgressChanged +=
               (s, e) =>
               {
                   int progress = e.Progress;

                   if (progress == 0)
                   {
                       txtFuelText.Text = @"Fuel level is 0%";
                       FuelLevel = 0.0m;
                   }
                   if (progress <= 25 && progress > 0)
                   {
                       txtFuelText.Text = "Fuel level is 25%";
                       FuelLevel = 0.25m;
                   }
                   if (progress >= 26 && progress <= 50)
                   {
                       txtFuelText.Text = "Fuel level is 50%";
                       FuelLevel = 0.5m;
                   }
                   if (progress >= 51 && progress <= 75)
                   {
                       txtFuelText.Text = "Fuel level is 75%";
                       FuelLevel = 0.75m;
                   }
                   if (progress >= 76 && progress <= 100)
                   {
                       txtFuelText.Text = "Fuel level is 100%";
                       FuelLevel = 1.0m;
                   }
               };
            // Movement tasks show the mileage section; SubmitCheck also attaches a GPS position
            // for them.
            if (task.isMovement)
            {
                TaskCheckMovement.Visibility = ViewStates.Visible;
            }
            Button btnSubmitCheck = view.FindViewById<Button>(Resource.Id.TaskChecks_Submit);
            // This button opens the camera with the user's stored quality and size settings; each
            // photo taken is added to the grid by Capture.
            btnSubmitCheck.Click += async (a, c) =>
            {
                await Capture(new CameraRequest
                {
                    Orientation = CameraHelper.SurfaceOrientation.Auto,
                    UseFrontCamera = false,
                    CompressionQuality = UserData.UserSettings.CameraQuality,
                    ShootButtonResource = Resource.Drawable.ic_fab_camera,
                    LayoutMode = CameraHelper.LayoutMode.NoBlank,
                    ReqWidth = UserData.UserSettings.CameraWidth,
                    ReqHeight = UserData.UserSettings.CameraHeight
                });

            };

            // Performs the whole check submission: permission check, photo upload, optional
            // signature upload, then the API post.
            btnLocation.Click += async (a, c) => {
                string[] PermissionsLocation =
                 {
                    Android.Manifest.Permission.AccessCoarseLocation,
                    Android.Manifest.Permission.AccessFineLocation
                };
                // Only fine location is tested, but both location permissions are requested
                // together.
                if (this.Activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
                {
                    if (ShouldShowRequestPermissionRationale(Android.Manifest.Permission.AccessFineLocation))
                    {
                        Snackbar.Make(view, "Location access is required to continue.", Snackbar.LengthIndefinite)
                                .SetAction("OK", v =>
                                {
                                    RequestPermissions(PermissionsLocation, 0);
                                })
                                .Show();

                    }
                    else
                    {
                        RequestPermissions(PermissionsLocation, 0);
                    }

                    // The handler stops here even after requesting permission, so the user has to
                    // tap again once access is granted.
                    return;
                }


                // Stays empty when there are no photos, so the check is then submitted with an
                // empty image list.
                List<ModelHelper.Asset> imagesTempList = new List<ModelHelper.Asset>();
                if (imageItem.Count() > 0)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
                    alert.SetTitle("File upload");
                    LinearLayout root = new LinearLayout(this.Activity);
                    root.Orientation = Android.Widget.Orientation.Vertical;
                    root.SetBackgroundColor(Color.White);

                    LinearLayout.LayoutParams rootParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    rootParam.SetMargins(10, 20, 10, 30);
                    rootParam.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Center;
                    root.LayoutParameters = rootParam;

                    // A fixed 250 by 250 animated loading image sits above the progress text in
                    // the dialog.
                    LinearLayout.LayoutParams GifImageParams = new LinearLayout.LayoutParams(250, 250);
                    GifImageParams.SetMargins(10, 20, 10, 20);
                    GifImageParams.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Center;

                    GifImageView gifImageView = new GifImageView(this.Activity);
                    gifImageView.LayoutParameters = GifImageParams;
                    gifImageView.SetScaleType(ImageView.ScaleType.FitXy);

                    // The loading animation is read from a raw resource into memory because
                    // GifImageView takes the GIF as a byte array.
                    using (var stream = new MemoryStream())
                    using (var raw = this.Resources.OpenRawResource(Resource.Drawable.loading_bar))
                    {
                        raw.CopyTo(stream);
                        gifImageView.SetBytes(stream.ToArray());
                    }
                    gifImageView.StartAnimation();



                    root.AddView(gifImageView);

                    LinearLayout.LayoutParams rootlinearLayout = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    rootlinearLayout.SetMargins(30, 20, 30, 20);
                    rootlinearLayout.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Center;


                    // The shared txtProgress is placed in the dialog so that UploadFiles can write
                    // per-file percentages into it.
                    txtProgress.SetTextSize(Android.Util.ComplexUnitType.Dip, 22);
                    txtProgress.LayoutParameters = rootlinearLayout;


                    root.AddView(txtProgress);

                    // The dialog cannot be dismissed by the user; only UploadFiles or the failure
                    // branch below closes it.
                    alert.SetCancelable(false);
                    alert.SetView(root);

                    Activity.RunOnUiThread(() =>
                    {
                        _dialog = alert.Show();
                    });

                    // Any upload exception closes the dialog and aborts the submission. Items that
                    // finished before the failure keep their Uploaded flag for the next attempt.
                    try
                    {
                        imagesTempList = await UploadFiles();
                    }
                    catch (Exception)
                    {
                        Activity.RunOnUiThread(() => _dialog.Dismiss());
                        ShowMessage("Upload failed. Please try again");
                        return;
                    }
                }
                Activity.RunOnUiThread(() =>
                {

                    UserDialogs.Instance.ShowLoading("Please wait");
                });
                bool isSignature = false;
                // The chosen radio button's text decides both whether a signature is captured and,
                // in SubmitCheck, which CheckTime is sent.
                var SelectedCheck = view.FindViewById<RadioButton>(TaskCheckTime.CheckedRadioButtonId);
                string signatureUrl = "";
                if (SelectedCheck.Text == "Sign")
                {

                    Xamarin.Controls.SignaturePadView signaturePad = view.FindViewById<Xamarin.Controls.SignaturePadView>(Resource.Id.signatureView);

                    // The signature is written as a PNG with a random GUID name in the public
                    // Pictures directory and is deleted once it has been uploaded.
                    string path = Android.OS.Environment
                                               .GetExternalStoragePublicDirectory(
                                                   Android.OS.Environment.DirectoryPictures)
                                               .AbsolutePath;

                    var file = System.IO.Path.Combine(path, Guid.NewGuid().ToString() + ".png");
                    using (var bitmap = await signaturePad.GetImageStreamAsync(Xamarin.Controls.SignatureImageFormat.Png, Color.Black, Color.White, 1f, true, true))
                    using (var dest = File.OpenWrite(file))
                    {
                        await bitmap.CopyToAsync(dest);
                        bitmap.Dispose();
                    }

                    // isSignature becomes true only when the upload returns a non-empty URL;
                    // otherwise the check is submitted without a signature.
                    signatureUrl = await FileUpload.UploadToBlob(file);
                    System.IO.File.Delete(file);
                    if (!string.IsNullOrEmpty(signatureUrl))
                    {
                        isSignature = true;
                    }
                }
                // Mileage, notes and signature name are sent as raw text from their fields,
                // whichever sections are visible.
                var isAdded = await SubmitCheck(TaskCheckMileage.Text, FuelLevel, SelectedCheck.Text, TaskCheckDamage.Checked, TaskCheckNotes.Text, imagesTempList, isSignature, signatureUrl, TaskCheckSignatureName.Text);

                Activity.RunOnUiThread(() => {
                    UserDialogs.Instance.HideLoading();
                });
                // A false result means the server did not report success; the user stays on the
                // screen and can retry.
                if (!isAdded)
                {
                    ShowMessage("Something went wrong. Please try again");
                    return;
                }

                Activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(Activity, "Check added", ToastLength.Short).Show();
                });

                // On success the overview activity is opened and this activity is finished, so
                // back navigation does not return to the check form.
                Activity.StartActivity(typeof(TasksOverviewActivity));
                Activity.Finish();
            };


            return view;
        }
        /// <summary>
        /// Uploads each photo in imageItem that is not yet uploaded and returns one Asset per item,
        /// in list order, with the blob URL as EndPoint. Uploaded files are deleted locally. The
        /// dialog is dismissed when the count reaches the item total, and any exception is logged
        /// and rethrown to the caller.
        /// </summary>
        public async Task<List<ModelHelper.Asset>> UploadFiles()
        {
            List<ModelHelper.Asset> images = new List<Asset>();
            try
            {
               
               
                // Clears any text left in the progress label from an earlier attempt.
                Activity.RunOnUiThread(() =>
                {

                    txtProgress.Text = "";
                });

                int total = imageItem.Count();
                int uploadedCount = 0;

                foreach (var item in imageItem)
                {
                    // Items from an earlier attempt reuse their stored URL and still count toward
                    // the total, so the dialog also closes when everything was already uploaded.
                    if (item.Uploaded)
                    {
                        images.Add(new Asset { EndPoint = item.ImageUploaded });
                        if (++uploadedCount == total)
                        {
                            _dialog.Dismiss();
                        }
                        continue;
                    }

                    var StorageAccount = Microsoft.WindowsAzure.Storage.CloudStorageAccount.Parse(SolmeMex.Droid.Constants.AppSettings.StorageConnectionString);
                    var blobClient = StorageAccount.CreateCloudBlobClient();
                    var policy = new Microsoft.WindowsAzure.Storage.SharedAccessAccountPolicy
                    {
                        Services = Microsoft.WindowsAzure.Storage.SharedAccessAccountServices.Blob,
                        SharedAccessExpiryTime = System.DateTime.UtcNow.AddHours(8),
                        Permissions = Microsoft.WindowsAzure.Storage.SharedAccessAccountPermissions.Write,
                        ResourceTypes = Microsoft.WindowsAzure.Storage.SharedAccessAccountResourceTypes.Object
                    };
                    // Every file goes to the "data" container under a lowercase random GUID name
                    // that keeps the original extension.
                    var container = blobClient.GetContainerReference("data");
                    string extension = System.IO.Path.GetExtension(item.ImageOriginal);
                    var randomName = Guid.NewGuid().ToString() + extension;
                    randomName = randomName.ToLower();
                    Microsoft.WindowsAzure.Storage.Blob.CloudBlockBlob blob = container.GetBlockBlobReference(randomName);

                    // Only ".mp4" is treated as video; every other extension is labelled as JPEG.
                    blob.Properties.ContentType = "image/jpeg";
                    if (extension == ".mp4")
                    {
                        blob.Properties.ContentType = "video/mp4";
                    }
                    // Files are sent in 17000-byte blocks. For example, a 40000-byte file becomes
                    // blocks of 17000, 17000 and 6000 bytes, and the percentage after the first
                    // block is 17000 / 40000, about 42.5%.
                    int blockSize = 17000;
                    blob.StreamWriteSizeInBytes = blockSize;

                    long bytesToUpload = new FileInfo(item.ImageOriginal).Length;
                    long fileSize = bytesToUpload;

                    List<string> blockIds = new List<string>();
                    int index = 1;
                    long startPosition = 0;
                    long bytesUploaded = 0;

                    // The loop test comes after the body, so a zero-length file still goes through
                    // one pass with a zero-byte block.
                    do
                    {
                        long bytesToRead = Math.Min(blockSize, bytesToUpload);
                        byte[] bytes = new byte[bytesToRead];

                        // The file is reopened for each block and positioned at startPosition,
                        // which the continuation advances after every successful block.
                        using (FileStream fs = new FileStream(item.ImageOriginal, FileMode.Open))
                        {
                            fs.Position = startPosition;
                            fs.Read(bytes, 0, (int)bytesToRead);
                        }

                        using ManualResetEvent mre = new ManualResetEvent(false);

                        // Block ids are the base64 of the index padded to six digits (1 becomes
                        // "000001"), so every id in a blob has the same length, as the blob
                        // service requires.
                        string blockId = Convert.ToBase64String(Encoding.UTF8.GetBytes(index.ToString("d6")));
                        blockIds.Add(blockId);

                        // The continuation rethrows a failed PutBlock, then advances the byte
                        // counters and index and posts the progress text to the UI thread. The
                        // event it sets lets the loop proceed only after these counters have
                        // changed.
                        await blob.PutBlockAsync(blockId, new MemoryStream(bytes), null).ContinueWith((t) =>
                        {
                            t.GetAwaiter().GetResult();
                            bytesUploaded += bytesToRead;
                            bytesToUpload -= bytesToRead;
                            startPosition += bytesToRead;
                            index++;

                            double percentComplete = (double)bytesUploaded / fileSize;
                            Activity.RunOnUiThread(() => txtProgress.Text = "Uploaded (" + uploadedCount.ToString() + " / " + total.ToString() + ") " + percentComplete.ToString("P"));
                            mre.Set();
                        });
                        mre.WaitOne();
                    } while (bytesToUpload > 0);

                    // Commits the blocks in upload order to form the final blob; until this call
                    // the staged blocks are not readable as the blob's content.
                    await blob.PutBlockListAsync(blockIds).ContinueWith(t =>
                    {
                        t.GetAwaiter().GetResult();
                    });
                    images.Add(new Asset
                    {
                        EndPoint = blob.Uri.ToString()
                    });
                    // Marks the item so a later retry skips it and reuses this URL.
                    item.ImageUploaded = blob.Uri.ToString();
                    item.Uploaded = true;


                    uploadedCount++;
                    // The local file is deleted only after its blob has been committed; the
                    // ImageItem stays in the list.
                    if (!string.IsNullOrEmpty(item.ImageOriginal))
                    {
                        try
                        {
                            System.IO.File.Delete(item.ImageOriginal);
                        }
                        catch (Exception ex)
                        {

                            throw ex;
                        }

                    }
                    // Closes the progress dialog after the last item; the awaiting handler then
                    // continues with the signature and the API post.
                    if (uploadedCount == total)
                    {
                       _dialog.Dismiss();
                    }
                }
                return images;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Builds a TaskHelper holding the user id, the task, an optional GPS position and a new
        /// FleetMovementCheck, then posts it. Returns true only when the response is OK and false
        /// otherwise; exceptions propagate to the caller.
        /// </summary>
        private async Task<bool> SubmitCheck(string mileage,decimal fuelLevel,string checkTime,bool isDamage,string notes,List<ModelHelper.Asset> images,bool isSignature,string signatureUrl,string signatureName)
        {
            try
            {
                var model = new ModelHelper.TaskHelper();
                WebApiHelper api = new WebApiHelper();
                model.UserId = UserData.UserId;
                // Only movement tasks carry coordinates; GetCurrentPosition returns 0,0 when no
                // fix is available.
                if (task.isMovement)
                {
                    var currentPos = await GetCurrentPosition();
                    model.Longitude = currentPos.Longitude;
                    model.Latitude = currentPos.Latitude;
                }
                model.Task = task;
                // The task's existing checks are replaced with an empty list, so the new check
                // travels only in model.Check.
                model.Task.Movement.Checks = new List<FleetMovementCheck> { };
                // Any text other than Before, During, After or Sign leaves the default During.
                CheckTime type = CheckTime.During;
                switch (checkTime)
                {
                    case "Before": type = CheckTime.Before;
                        break;
                    case "During":
                        type = CheckTime.During;
                        break;
                    case "After":
                        type = CheckTime.After;
                        break;
                    case "Sign":
                        type = CheckTime.Sign;
                        break;
                }

                model.Check = new FleetMovementCheck();
                model.Check.CheckTime = type;
                model.Check.FuelLevel = fuelLevel;
                model.Check.isDamaged = isDamage;
                model.Check.Mileage = mileage;
                model.Check.Notes = notes;
                model.Check.Images = images;
                model.Check.isSignature = isSignature;
                model.Check.SignatureUrl = signatureUrl;
                model.Check.SignatureName = signatureName;
                // The call is awaited here, so the caller's loading overlay stays up until the
                // server responds.
                var response = await api.Post("/api/task/update", model, WebApiHelper.HttpMethod.Post);



                if (response.isOK)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return false;
        }

        /// <summary>
        /// Wraps GpsHelper so that callers never get null; a missing fix becomes a position at
        /// latitude 0 and longitude 0.
        /// </summary>
        private async Task<Plugin.Geolocator.Abstractions.Position> GetCurrentPosition()
        {
            var position = await GpsHelper.GetCurrentPosition();
            if (position == null)
            {
                position = new Plugin.Geolocator.Abstractions.Position();
                position.Latitude = 0;
                position.Longitude = 0;
            }

            return position;
        }
        /// <summary>
        /// Opens the camera through the manager, which relies on this fragment's permission and
        /// activity-result forwarding below. A returned photo is appended to imageItem and shown;
        /// every failure is reported with a toast instead of being thrown.
        /// </summary>
        private async Task Capture(CameraRequest request)
        {
            try
            {
                _currentResult = await _manager.GetPhoto(request, this);

                    imageItem.Add(new ImageItem()
                    {
                        ImageOriginal = _currentResult.FilePath
                    });
                    // Rebuilding the adapter shows the new photo, and the strip is made visible
                    // because the list now has at least one item.
                    gvImages.Adapter = new GridViewAdapter(Activity, imageItem);
                    isTaskChecksImage.Visibility = ViewStates.Visible;
            }
            catch (CameraNotAvailableException)
            {
                ShowMessage("Camera is not available");
            }
            catch (PermissionNotGrantedException)
            {
                ShowMessage("Permissions not granted to access camera or storage");
            }
            catch (CameraCancelledException)
            {
                ShowMessage("User has cancelled the operation");
            }
            catch (CameraException ex)
            {
                ShowMessage($"{ex.ErrorType}: {ex.Message}");
            }
            catch (Exception ex)
            {
                ShowMessage("Something VERY wrong happened: " + ex.Message);
            }
        }
        /// <summary>
        /// Shows a long toast on the hosting activity; used for camera, upload and submission
        /// errors.
        /// </summary>
        private void ShowMessage(string message)
        {
            Toast.MakeText(Activity, message, ToastLength.Long).Show();
        }
        /// <summary>
        /// Forwards permission results to the camera manager so a pending capture can continue
        /// after the user answers the prompt.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            _manager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        /// <summary>
        /// Forwards activity results to the camera manager, which turns the camera activity's
        /// result into the CameraResult awaited in Capture.
        /// </summary>
        public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _manager?.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
