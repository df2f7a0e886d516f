/*
 * Builds one labour entry for a worksheet and sends it to the web API. The worksheet arrives as
 * JSON in the fragment arguments. Photos taken through CustomCameraManager collect in imageItem
 * and show in a grid, and parts entered in a bottom sheet collect in partsList and show in a list.
 * On submit, UploadFiles sends the photos not yet uploaded to Azure blob storage in fixed-size
 * blocks, their URLs and the parts go into a WorksheetHelper model, and a PUT to
 * /api/worksheet/labour returns the updated worksheet, which is handed to WorksheetLabourFragment.
 * Cancelling deletes the captured local files and returns to that fragment with the unchanged
 * worksheet.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Felipecsl.GifImageViewLibrary;
using SolmeMex.Droid.Activities;
using SolmeMex.Droid.CameraHelper;
using SolmeMex.Droid.Constants;
using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;
using SolmeMex.Droid.UIHelpers;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using Refractored.Fab;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SolmeMex.Droid.Fragments
{
    public class WorksheetLabourCreateFragment : Fragment
    {
        /// <summary>
        /// Read once when the fragment object is constructed; supplies the user id for the submit
        /// model and the camera quality, width and height used for every capture.
        /// </summary>
        private UserDataResponse UserData = LocalData.GetUserData();

        private Worksheet _worksheet;
        private BottomSheetDialog _bottomDialog;
        GridView gvImages;
        private CustomCameraManager _manager;
        /// <summary>
        /// Holds the last result from the camera manager; only its FilePath is used, copied into a
        /// new ImageItem.
        /// </summary>
        private CameraResult _currentResult;

        /// <summary>
        /// Progress label placed inside the upload dialog; created once in OnCreateView and written
        /// by UploadFiles on the UI thread.
        /// </summary>
        TextView txtProgress;
        /// <summary>
        /// The upload progress dialog, assigned when it is shown in the submit handler and
        /// dismissed by UploadFiles after the last file, after the upload returns, or in the submit
        /// error path.
        /// </summary>
        Android.App.AlertDialog _dialog;
        ListView lvPartsView;
        WorksheetPartsAddAdapter adapter;

        /// <summary>
        /// Captured photos in capture order; a grid position equals the index here, because every
        /// grid adapter is built over this list.
        /// </summary>
        List<ImageItem> imageItem = new List<ImageItem>();
        /// <summary>
        /// Parts added through the bottom sheet; they replace the empty parts list of the model
        /// only when at least one exists.
        /// </summary>
        List<Parts> partsList = new List<Parts>();

        LinearLayout llLabourImagesContainer;
        LinearLayout llLabourPartsContainer;
        TextView llLabourImagestxt;
        TextView llLabourPartstxt;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.worksheet_labour_create, container, false);

            // Without arguments _worksheet stays null, and both submit and cancel read it.
            if (this.Arguments != null)
            {
                var objWorksheet = this.Arguments.GetString("Worksheet");
                this._worksheet = JsonConvert.DeserializeObject<Worksheet>(objWorksheet);
            }

            UserDialogs.Init(this.Activity);

            // The manager exists only from here on, so the null-conditional forwarding in
            // OnRequestPermissionsResult and OnActivityResult skips results that arrive before
            // this point.
            _manager = new CustomCameraManager(this.Activity);

            txtProgress = new TextView(this.Activity);

            ImageView worksheetPopupCancleBtn = view.FindViewById<ImageView>(Resource.Id.worksheetPopupCancleBtn);
            ImageView btnSubmit = view.FindViewById<ImageView>(Resource.Id.btnSubmitWorksheet);
            EditText txtLabourDescription = view.FindViewById<EditText>(Resource.Id.txtLabourDescription);
            lvPartsView = view.FindViewById<ListView>(Resource.Id.lvPartsView);
            var spAccHolder = view.FindViewById<LinearLayout>(Resource.Id.spAccHolder);
            var spPartsHolder = view.FindViewById<LinearLayout>(Resource.Id.spPartsHolder);
            FloatingActionButton btnWorksheetUploadImg = view.FindViewById<FloatingActionButton>(Resource.Id.btnWorksheetUploadImg);
            FloatingActionButton btnPartsAddNew = view.FindViewById<FloatingActionButton>(Resource.Id.btnPartsAddNew);
            llLabourImagesContainer = view.FindViewById<LinearLayout>(Resource.Id.llLabourImagesContainer);
            llLabourPartsContainer = view.FindViewById<LinearLayout>(Resource.Id.llLabourPartsContainer);
            llLabourImagestxt = view.FindViewById<TextView>(Resource.Id.llLabourImagestxt);
            llLabourPartstxt = view.FindViewById<TextView>(Resource.Id.llLabourPartstxt);

            // The form opens on the images section; the two holders below switch between images
            // and parts like tabs.
            ToggleImages();

            spAccHolder.Click += (a, c) =>
            {
                ToggleImages();
            };
            spPartsHolder.Click += (a, c) =>
            {
                ToggleParts();
            };

            // Each tap captures one photo using the user's saved quality and size; Capture appends
            // it to imageItem and rebuilds the grid.
            btnWorksheetUploadImg.Click += async (a, c) =>
            {
                await Capture(new CameraRequest()
                {
                    Orientation = CameraHelper.SurfaceOrientation.Auto,
                    UseFrontCamera = false,
                    CompressionQuality = UserData.UserSettings.CameraQuality,
                    ShootButtonResource = Resource.Drawable.ic_camera,
                    LayoutMode = CameraHelper.LayoutMode.NoBlank,
                    ReqWidth = UserData.UserSettings.CameraWidth,
                    ReqHeight = UserData.UserSettings.CameraHeight
                });
            };
            // A new bottom sheet with new handlers is built on every tap, so each sheet adds at
            // most one part before it is dismissed.
            btnPartsAddNew.Click += (a, c) =>
            {
                _bottomDialog = new BottomSheetDialog(this.Activity);
                _bottomDialog.SetContentView(Resource.Layout.worksheet_parts_add_popup);
                EditText txtPartName = _bottomDialog.FindViewById<EditText>(Resource.Id.txtPartName);
                EditText txtPartNumber = _bottomDialog.FindViewById<EditText>(Resource.Id.txtPartNumber);
                EditText txtPartQuantity = _bottomDialog.FindViewById<EditText>(Resource.Id.txtPartQuantity);
                EditText txtPartPrice = _bottomDialog.FindViewById<EditText>(Resource.Id.txtPartPrice);
                Button btnAddNewPart = _bottomDialog.FindViewById<Button>(Resource.Id.btnAddNewPart);
                Button btnPartsCancelClick = _bottomDialog.FindViewById<Button>(Resource.Id.btnPartsCancelClick);

                btnAddNewPart.Click += (e, o) =>
                {
                    // Empty quantity and price become zero; text that is not a number makes
                    // Convert.ToInt32 or Convert.ToDecimal throw a FormatException.
                    if (string.IsNullOrEmpty(txtPartQuantity.Text))
                    { txtPartQuantity.Text = "0"; }

                    if (string.IsNullOrEmpty(txtPartPrice.Text))
                    { txtPartPrice.Text = "0"; }

                    // Accepts a comma as the decimal separator: "12,5" becomes "12.5", which
                    // parses with the invariant culture to 12.5.
                    txtPartPrice.Text = txtPartPrice.Text.Replace(",", ".");

                    partsList.Add(new Parts
                    {
                        Name = txtPartName.Text,
                        Number = txtPartNumber.Text,
                        Quantity = Convert.ToInt32(txtPartQuantity.Text),
                        Price = Convert.ToDecimal(txtPartPrice.Text, CultureInfo.InvariantCulture)
                    });

                    // A new adapter over the same partsList is set so the list view shows the part
                    // just added.
                    adapter = new WorksheetPartsAddAdapter(Activity, partsList);
                    lvPartsView.Adapter = adapter;

                    _bottomDialog.Dismiss();
                };

                btnPartsCancelClick.Click += (r, s) =>
                {
                    _bottomDialog.Dismiss();
                };
                _bottomDialog.Show();
            };
            worksheetPopupCancleBtn.Click += (a, c) =>
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this.Activity);
                alert.SetTitle("Please confirm");
                alert.SetMessage("If you cancel your labour's data will be lost.");

                // Confirming deletes the local file of every captured photo before leaving the
                // form.
                alert.SetPositiveButton("Confirm", (senderAlert, argss) =>
                {
                    if (imageItem.Count() > 0)
                    {
                        foreach (var item in imageItem)
                        {
                            System.IO.File.Delete(item.ImageOriginal);
                        }
                    }

                    Fragment newFragment = null;
                    var bundle = new Bundle();
                    // The worksheet is serialized unchanged, so the labour list shows what it
                    // showed before this form was opened.
                    bundle.PutString("Worksheet", JsonConvert.SerializeObject(_worksheet));
                    newFragment = Fragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetLabourFragment)).Name);
                    newFragment.Arguments = bundle;

                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.fragment_container, newFragment);
                    ft.Commit();
                });
                alert.SetNegativeButton("Cancel", (senderAlert, argss) =>
                {
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Create().Hide();
                    });
                });
                alert.Create().Show();
            };
            btnSubmit.Click += async (a, c) =>
            {
                try
                {
                    // A description is required; the toast is shown, focus moves to the field, and
                    // nothing is sent.
                    if (string.IsNullOrEmpty(txtLabourDescription.Text))
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(this.Activity, "Labour description is empty", ToastLength.Long).Show();
                        });

                        txtLabourDescription.RequestFocus();
                        return;
                    }

                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.ShowLoading("Please wait");
                    });

                    // The model starts with empty image and part lists, so the request always
                    // carries both lists even when no photos or parts were added.
                    WorksheetHelper model = new WorksheetHelper();
                    WebApiHelper api = new WebApiHelper();

                    model.UserId = this.UserData.UserId;

                    model.WorksheetId = _worksheet.WorksheetId;

                    model.Labour = new Labour();
                    model.Labour.Description = txtLabourDescription.Text;
                    model.Labour.Images = new List<Asset>();
                    model.Labour.Parts = new List<Parts>();

                    // Only when photos exist, the loading spinner is swapped for a non-cancelable
                    // dialog with an animated GIF and the progress text, and the spinner comes
                    // back after the upload.
                    if (imageItem.Count() > 0)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });

                        AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
                        alert.SetTitle("File upload");

                        LinearLayout dialogLayout = new LinearLayout(this.Activity);
                        dialogLayout.Orientation = Orientation.Vertical;
                        dialogLayout.SetBackgroundColor(Color.White);
                        var dialogParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                        dialogParam.SetMargins(10, 20, 10, 30);
                        dialogParam.Gravity = GravityFlags.Center;
                        dialogLayout.LayoutParameters = dialogParam;

                        var imageViewParam = new LinearLayout.LayoutParams(250, 250);
                        imageViewParam.SetMargins(10, 20, 10, 20);
                        imageViewParam.Gravity = GravityFlags.Center;
                        var imageView = new GifImageView(Activity);
                        imageView.LayoutParameters = imageViewParam;
                        imageView.SetScaleType(ImageView.ScaleType.FitXy);
                        // GifImageView.SetBytes takes a byte array, so the raw resource is copied
                        // fully into memory first.
                        byte[] bytes = null;
                        using (var memoryStream = new MemoryStream())
                        using (var raw = Resources.OpenRawResource(Resource.Drawable.sniploader))
                        {
                            raw.CopyTo(memoryStream);
                            bytes = memoryStream.ToArray();
                        }
                        imageView.SetBytes(bytes);
                        imageView.StartAnimation();
                        dialogLayout.AddView(imageView);

                        var txtViewParam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                        txtViewParam.SetMargins(30, 20, 30, 20);
                        txtViewParam.Gravity = GravityFlags.Center;
                        txtProgress.SetTextSize(Android.Util.ComplexUnitType.Sp, 22);
                        txtProgress.LayoutParameters = txtViewParam;
                        dialogLayout.AddView(txtProgress);

                        // Not cancelable, so the user cannot close the dialog while blocks are
                        // still being sent.
                        alert.SetCancelable(false);
                        alert.SetView(dialogLayout);
                        Activity.RunOnUiThread(() =>
                        {
                            _dialog = alert.Show();
                        });

                        // Replaces the empty list with one Asset per photo, in imageItem order,
                        // including photos uploaded on an earlier attempt.
                        model.Labour.Images = await this.UploadFiles();

                        Activity.RunOnUiThread(() =>
                        {
                            _dialog.Dismiss();
                        });

                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.ShowLoading("Please wait");
                        });
                    }

                    if (partsList.Count() > 0)
                    {
                        model.Labour.Parts = partsList;
                    }

                    // Sent as a PUT; on success the response body is passed on unparsed as the
                    // updated worksheet JSON for the labour list fragment.
                    var res = await api.Post("/api/worksheet/labour", model, WebApiHelper.HttpMethod.Put);
                    if (res.isOK)
                    {
                        Fragment newFragment = null;
                        var bundle = new Bundle();
                        bundle.PutString("Worksheet", res.Content);
                        newFragment = Fragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetLabourFragment)).Name);
                        newFragment.Arguments = bundle;

                        FragmentTransaction ft = FragmentManager.BeginTransaction();
                        ft.Replace(Resource.Id.fragment_container, newFragment);
                        ft.Commit();

                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });
                    }
                    else
                    {
                        // On a failed response the form stays open for a retry; photos already
                        // uploaded are marked Uploaded and are not sent again.
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "Something went wrong. Please try again", ToastLength.Long).Show();
                        });
                    }
                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });
                }
                catch (Exception)
                {
                    // Any exception, including a failed upload, closes the progress dialog if one
                    // was shown, hides the spinner and shows a generic message.
                    Activity.RunOnUiThread(() =>
                    {
                        _dialog?.Dismiss();
                        UserDialogs.Instance.HideLoading();
                        Toast.MakeText(Activity, "Something went wrong. Please try again", ToastLength.Long).Show();
                    });
                }
            };

            gvImages = view.FindViewById<GridView>(Resource.Id.gvImages);
            gvImages.Adapter = new GridViewAdapter(Activity, this.imageItem);
            // Tapping a photo asks for confirmation, then deletes its local file, removes it from
            // imageItem and sets a new grid adapter so the grid shows the change.
            gvImages.ItemClick += (sender, args) =>
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(Activity);
                alert.SetMessage("Please confirm");
                alert.SetPositiveButton("Yes", (senderAlert, argss) =>
                {
                    Activity.RunOnUiThread(() =>
                    {
                        alert.Create().Hide();
                    });

                    // args.Position indexes imageItem directly because the grid adapter was built
                    // over that same list.
                    ImageItem item = imageItem[args.Position];
                    System.IO.File.Delete(item.ImageOriginal);

                    imageItem.Remove(item);

                    gvImages.Adapter = new GridViewAdapter(Activity, this.imageItem);
                });
                alert.SetNegativeButton("Cancel", (senderAlert, argss) =>
                {
                    Toast.MakeText(this.Activity, "Cancelled!", ToastLength.Short).Show();
                });

                alert.SetTitle("Confirm");
                alert.Create().Show();
            };
            return view;
        }


        /// <summary>
        /// Uploads each photo not yet uploaded to the "data" container under a new lower-cased GUID
        /// name that keeps the file's extension, and returns one Asset per item. Each file is read
        /// in 17000-byte blocks sent with PutBlockAsync, then committed with PutBlockListAsync. The
        /// item is then marked Uploaded with its blob URL, and its local file is deleted.
        /// Exceptions are written to the console and rethrown to the submit handler.
        /// </summary>
        public async Task<List<Asset>> UploadFiles()
        {
            List<Asset> images = new List<Asset>();
            try
            {
                Activity.RunOnUiThread(() =>
                {
                  txtProgress.Text = "";
                });

                int total = imageItem.Count();
                int uploadedCount = 0;
                foreach (var item in imageItem)
                {
                    // Items uploaded by an earlier submit keep their stored URL and are not sent
                    // again.
                    if (item.Uploaded)
                    {
                        images.Add(new Asset() { EndPoint = item.ImageUploaded });
                        continue;
                    }
                    var account = CloudStorageAccount.Parse(AppSettings.StorageConnectionString);
                    var blobClient = account.CreateCloudBlobClient();
                    var policy = new SharedAccessAccountPolicy()
                    {
                        Services = SharedAccessAccountServices.Blob,
                        SharedAccessExpiryTime = DateTime.UtcNow.AddHours(8),
                        Permissions = SharedAccessAccountPermissions.Write,
                        ResourceTypes = SharedAccessAccountResourceTypes.Container
                    };

                    var container = blobClient.GetContainerReference("data");
                    var fileExt = Path.GetExtension(item.ImageOriginal);
                    // The whole name is lower-cased, but fileExt keeps its original case for the
                    // content-type check below.
                    var fileName = Guid.NewGuid().ToString() + fileExt;
                    fileName = fileName.ToLower();

                    var blob = container.GetBlockBlobReference(fileName);

                    // The content type is JPEG unless the extension is exactly ".mp4".
                    blob.Properties.ContentType = "image/jpeg";

                    if (fileExt == ".mp4")
                    {
                        blob.Properties.ContentType = "video/mp4";
                    }

                    // The same size sets both the chunks read here and the client's stream write
                    // size.
                    int blockSize = 17000;
                    blob.StreamWriteSizeInBytes = blockSize;

                    long bytesToUpload = new FileInfo(item.ImageOriginal).Length;
                    long fileSize = bytesToUpload;

                    List<string> blockIds = new List<string>();
                    int index = 1;
                    long startPosition = 0;
                    long bytesUploaded = 0;

                    // Each pass reopens the file at startPosition and reads the next chunk. A
                    // 40000-byte file takes three passes of 17000, 17000 and 6000 bytes, with
                    // block ids from index 1 to 3 and progress of 42.5%, 85% and 100%.
                    do
                    {
                        long bytesToRead = Math.Min(blockSize, bytesToUpload);
                        var blobContents = new Byte[bytesToRead];
                        using (FileStream fs = new FileStream(item.ImageOriginal, FileMode.Open))
                        {
                            fs.Position = startPosition;
                            fs.Read(blobContents, 0, (int)bytesToRead);
                        }

                        using ManualResetEvent mre = new ManualResetEvent(false);
                        // Index 1 is formatted as "000001", and its UTF-8 bytes are
                        // Base64-encoded. The fixed width keeps every id of one blob the same
                        // length, as Blob storage requires, and the order of blockIds sets the
                        // order of the content at commit.
                        string blockId = Convert.ToBase64String(Encoding.UTF8.GetBytes(index.ToString("d6")));
                        blockIds.Add(blockId);

                        // GetResult rethrows a failed block. Only after a successful block are the
                        // counters advanced and the progress text updated, and mre.Set then
                        // releases the WaitOne below.
                        await blob.PutBlockAsync(blockId, new MemoryStream(blobContents), null).ContinueWith(t =>
                        {
                            t.GetAwaiter().GetResult();
                            bytesUploaded += bytesToRead;
                            bytesToUpload -= bytesToRead;
                            startPosition += bytesToRead;
                            index++;

                            // The percentage is for the current file only; uploadedCount counts
                            // finished files, so the first of two files shows "Uploaded (0 / 2)"
                            // followed by its percentage.
                            double percentComplete = (double)bytesUploaded / fileSize;
                            Activity.RunOnUiThread(() =>
                            {
                                txtProgress.Text = "Uploaded (" + uploadedCount + " / " + total + ") " + percentComplete.ToString("P");
                            });
                            mre.Set();
                        });

                        mre.WaitOne();
                    } while (bytesToUpload > 0);

                    // The blocks become the blob's content only once this list is committed.
                    await blob.PutBlockListAsync(blockIds).ContinueWith(t =>
                    {
                        t.GetAwaiter().GetResult();
                    });

                    images.Add(new Asset()
                    {
                        EndPoint = blob.Uri.ToString()
                    });
                    // Storing the URL and the Uploaded flag on the item lets a later submit skip
                    // this file.
                    item.ImageUploaded = blob.Uri.ToString();
                    item.Uploaded = true;

                    uploadedCount = uploadedCount + 1;

                    //Delete file form local storage
                    if (!string.IsNullOrEmpty(item.ImageOriginal))
                    {
                        try
                        {
                            System.IO.File.Delete(item.ImageOriginal);
                        }
                        catch (System.Exception ex)
                        {
                            throw ex;
                        }
                    }

                    // The progress dialog is closed here as soon as the last file of this call
                    // finishes.
                    if(uploadedCount == total)
                    {
                        _dialog.Dismiss();
                    }
                }

                return images;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Error " + ex.Message);
                throw ex;
            }
        }


        /// <summary>
        /// Shows the images section and underlines its label while hiding the parts section and
        /// clearing its underline; ToggleParts does the reverse.
        /// </summary>
        private void ToggleImages()
        {
            llLabourImagesContainer.Visibility = ViewStates.Visible;
            llLabourImagestxt.PaintFlags = PaintFlags.UnderlineText;
            llLabourPartsContainer.Visibility = ViewStates.Gone;
            llLabourPartstxt.PaintFlags = PaintFlags.None;
        }
        private void ToggleParts()
        {
            llLabourImagesContainer.Visibility = ViewStates.Gone;
            llLabourImagestxt.PaintFlags = PaintFlags.None;
            llLabourPartsContainer.Visibility = ViewStates.Visible;
            llLabourPartstxt.PaintFlags = PaintFlags.UnderlineText;
        }


        /// <summary>
        /// Awaits one photo from the camera manager, passing this fragment, and adds the photo's
        /// file path to imageItem. Each failure type becomes a toast, and imageItem is left
        /// unchanged.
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
                gvImages.Adapter = new GridViewAdapter(Activity, this.imageItem);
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

        private void ShowMessage(string message)
        {
            Toast.MakeText(this.Activity, message, ToastLength.Long).Show();
        }
        /// <summary>
        /// Forwarded so the camera manager receives permission results; the null-conditional call
        /// skips them if the manager has not been created yet.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            _manager?.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Forwarded to the camera manager in the same way as permission results.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            _manager?.OnActivityResult(requestCode, resultCode, data);
        }
    }
}
