/*
 * Displays the customer and engineer signatures of one worksheet and lets the user add whichever
 * is missing. The worksheet arrives as JSON under the "Worksheet" argument; OnCreateView
 * deserializes it, takes the first signature of each type, and either shows an add button or
 * downloads the stored image off the UI thread. Adding opens a bottom sheet with a name field and
 * a signature pad, writes the drawing to a PNG in the public Pictures folder, uploads it with
 * FileUpload.UploadToBlob, then PUTs the returned endpoint to api/worksheet/signature. On success
 * the fragment replaces itself with a fresh instance built from the server's worksheet JSON, so
 * the screen redraws with the new signature.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;
using Xamarin.Controls;
using System.IO;
using System.Collections.Generic;
using Android.Support.Design.Widget;
using Android.Graphics;
using Acr.UserDialogs;
using SolmeMex.Droid.Activities;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace SolmeMex.Droid.Fragments
{
    public class WorksheetSignatureFragment : Fragment
    {
        /// <summary>
        /// Filled from the "Worksheet" argument in OnCreateView; after a successful add its
        /// Signatures list is overwritten with the server's copy.
        /// </summary>
        private Worksheet _worksheet;
        /// <summary>
        /// Recreated on every add-button click; the Add handler dismisses it before the upload
        /// starts.
        /// </summary>
        private BottomSheetDialog _bottomDialog;
        /// <summary>
        /// Set by the button that opened the dialog, just before the dialog is shown, and read when
        /// the Signature object is built.
        /// </summary>
        private SignatureType _signType;
        /// <summary>
        /// Read once when the fragment object is constructed; its UserId is sent with every
        /// signature request.
        /// </summary>
        private UserDataResponse UserData = LocalData.GetUserData();
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Builds the view and wires up every handler. The "Worksheet" argument must be present,
        /// because _worksheet.Signatures is read right after it is deserialized.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.worksheet_signature, container, false);
            if (Arguments != null)
            {
                String worksheet = Arguments.GetString("Worksheet");
                _worksheet = JsonConvert.DeserializeObject<Worksheet>(worksheet);
            }
            // Binds the dialog library to the host activity so the loading overlays used below can
            // be displayed.
            UserDialogs.Init(Activity);

            var txtCustomerSignature = view.FindViewById<TextView>(Resource.Id.txtCustomerSignature);
            var txtEngineerSignature = view.FindViewById<TextView>(Resource.Id.txtEngineerName);
            var imgEngineer = view.FindViewById<ImageView>(Resource.Id.imgEngineerSignature);
            var imgCustomer = view.FindViewById<ImageView>(Resource.Id.imgCustomerSignature);

            // FirstOrDefault yields null when no signature of that type exists, which selects the
            // "not added" branch below; when there are several, only the first is shown.
            Signature customerSignature = _worksheet.Signatures.Where(x => x.Type == SignatureType.Customer).FirstOrDefault();
            Signature engineerSignature = _worksheet.Signatures.Where(x => x.Type == SignatureType.Engineer).FirstOrDefault();

            Button btnAddCustomer = view.FindViewById<Button>(Resource.Id.btnAddCustomer);
            Button btnAddEngineer = view.FindViewById<Button>(Resource.Id.btnAddEngineer);

            var imgBack = view.FindViewById<ImageView>(Resource.Id.imgBackWorksheet);
            // Back starts the overview activity and finishes this one, so the back arrow does not
            // return here.
            imgBack.Click += delegate
            {
                StartActivity(typeof(WorksheetOverviewActivity));
                Activity.Finish();
            };
            // No customer signature: show placeholder text, hide the image view and offer the add
            // button.
            if (customerSignature == null)
            {
                txtCustomerSignature.Text = "Signature not added yet";
                imgCustomer.Visibility = ViewStates.Gone;
                btnAddCustomer.Visibility = ViewStates.Visible;
            }
            else
            {
                imgCustomer.Visibility = ViewStates.Visible;
                btnAddCustomer.Visibility = ViewStates.Gone;
                txtCustomerSignature.Text = customerSignature.Name;
                // Both lambdas are queued on the UI thread in order, so the loading overlay is
                // shown before the download lambda begins.
                Activity.RunOnUiThread(() =>
                {
                    UserDialogs.Instance.ShowLoading("Loading signature...");
                });
                // Task.Run moves the blocking WebClient download to the thread pool; the
                // continuation then sets the bitmap and hides the overlay from the UI thread's
                // context. When both signatures exist, two show/hide pairs run against the same
                // UserDialogs instance.
                Activity.RunOnUiThread(async () =>
                {
                    var decodedImage = await Task.Run(() => GetImageBitmapFromUrl(customerSignature.Endpoint));
                    imgCustomer.SetImageBitmap(decodedImage);
                    UserDialogs.Instance.HideLoading();
                });
            }
            // Engineer branch mirrors the customer branch above, using the engineer views and
            // signature.
            if (engineerSignature == null)
            {
                txtEngineerSignature.Text = "Signature not added yet";
                imgEngineer.Visibility = ViewStates.Gone;
                btnAddEngineer.Visibility = ViewStates.Visible;
            }
            else
            {
                imgEngineer.Visibility = ViewStates.Visible;
                btnAddEngineer.Visibility = ViewStates.Gone;
                txtEngineerSignature.Text = engineerSignature.Name;
                Activity.RunOnUiThread(() =>
                {
                    UserDialogs.Instance.ShowLoading("Loading signature...");
                });
                Activity.RunOnUiThread(async () =>
                {
                    var decodedImage = await Task.Run(() => GetImageBitmapFromUrl(engineerSignature.Endpoint));
                    imgEngineer.SetImageBitmap(decodedImage);
                    UserDialogs.Instance.HideLoading();
                });
            }
            if (customerSignature != null)
            {
                btnAddCustomer.Visibility = ViewStates.Gone;
            }
            if (engineerSignature != null)
            {
                btnAddEngineer.Visibility = ViewStates.Gone;
            }
            // Each click builds a new bottom sheet with its own name field, pad and Add handler,
            // so handlers do not pile up on a reused dialog.
            btnAddCustomer.Click += delegate
            {
                _bottomDialog = new BottomSheetDialog(Activity);
                _bottomDialog.SetContentView(Resource.Layout.add_signature);
                _signType = SignatureType.Customer;
                EditText txtSignatureName = _bottomDialog.FindViewById<EditText>(Resource.Id.txtSignatureName);
                SignaturePadView signatureView = _bottomDialog.FindViewById<SignaturePadView>(Resource.Id.signatureView);
                Button btnAddSignature = _bottomDialog.FindViewById<Button>(Resource.Id.btnAddSignature);
                // An empty name shows a toast and returns while the sheet stays open; otherwise
                // the sheet closes before the slow save and upload begin.
                btnAddSignature.Click += async delegate
                {
                    if (string.IsNullOrEmpty(txtSignatureName.Text))
                    {
                        Toast.MakeText(Activity, "Please enter name", ToastLength.Short).Show();
                        return;
                    }
                    _bottomDialog.Dismiss();

                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.ShowLoading("Please wait...");
                    });
                    // A GUID file name in the public Pictures directory keeps each temporary PNG
                    // unique.
                    string docPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
                    string file = System.IO.Path.Combine(docPath, System.Guid.NewGuid().ToString() + ".png");
                    // The pad renders its strokes black on a white background as a PNG stream,
                    // which is copied into the temporary file before the upload reads it.
                    using (var bitmap = await signatureView.GetImageStreamAsync(SignatureImageFormat.Png, Android.Graphics.Color.Black, Android.Graphics.Color.White))
                    using (var dest = File.OpenWrite(file))
                    {
                        await bitmap.CopyToAsync(dest);
                        bitmap.Dispose();
                    }
                    // The upload result is the stored image's endpoint; a null or empty string
                    // counts as failure. The local file is deleted once the upload call returns,
                    // whatever its result.
                    string response = await FileUpload.UploadToBlob(file);
                    File.Delete(file);
                    if (!string.IsNullOrEmpty(response))
                    {
                        // Request body: current user, this worksheet's id, and a single Signature
                        // pointing at the uploaded endpoint with the typed name and the type
                        // chosen by the opening button.
                        WebApiHelper helper = new WebApiHelper();
                        WorksheetHelper worksheetHelper = new WorksheetHelper();
                        worksheetHelper.UserId = UserData.UserId;
                        worksheetHelper.WorksheetId = _worksheet.WorksheetId;
                        worksheetHelper.Signature = new Signature() { Endpoint = response, Name = txtSignatureName.Text, Type = _signType };

                        // Sent through WebApiHelper.Post with HttpMethod.Put; isOK decides between
                        // the refresh path and the failure toast.
                        WebApiHelper.HttpClientResponse result = await helper.Post("api/worksheet/signature", worksheetHelper, WebApiHelper.HttpMethod.Put);
                        if (result.isOK)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Toast.MakeText(Activity, "Added", ToastLength.Short).Show();
                            });
                            Activity.RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.HideLoading();
                            });
                            // The response body is parsed as a Worksheet. The same JSON becomes
                            // the argument of the replacement fragment, so the new instance shows
                            // the added signature.
                            var worksheet = JsonConvert.DeserializeObject<Worksheet>(result.Content);
                            _worksheet.Signatures = worksheet.Signatures;
                            Fragment fragment = null;
                            Android.OS.Bundle bundle = new Android.OS.Bundle();
                            bundle.PutString("Worksheet", result.Content);
                            // Creates a new instance of this fragment by its Java class name and
                            // swaps it into content_frame, which rebuilds the whole view.
                            fragment = Fragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetSignatureFragment)).Name);
                            fragment.Arguments = bundle;
                            var fragmentTransaction = FragmentManager.BeginTransaction();
                            fragmentTransaction.Replace(Resource.Id.content_frame, fragment);
                            fragmentTransaction.Commit();
                            // Returning here skips the failure toast below.
                            return;
                        }
                    }
                    // Reached when the upload returned nothing or the API call was not OK; the
                    // overlay is hidden and the user can try again.
                    Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Activity, "Something went wrong. Please try again", ToastLength.Short).Show();
                    });
                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });
                };


                _bottomDialog.Show();
            };
            // Engineer add flow: identical to the customer flow except for the signature type and
            // the success message.
            btnAddEngineer.Click += delegate
            {
                _bottomDialog = new BottomSheetDialog(Activity);
                _bottomDialog.SetContentView(Resource.Layout.add_signature);
                _signType = SignatureType.Engineer;
                EditText txtSignatureName = _bottomDialog.FindViewById<EditText>(Resource.Id.txtSignatureName);
                SignaturePadView signatureView = _bottomDialog.FindViewById<SignaturePadView>(Resource.Id.signatureView);
                Button btnAddSignature = _bottomDialog.FindViewById<Button>(Resource.Id.btnAddSignature);
                btnAddSignature.Click += async delegate
                {
                    if (string.IsNullOrEmpty(txtSignatureName.Text))
                    {
                        Toast.MakeText(Activity, "Please enter name", ToastLength.Short).Show();
                        return;
                    }
                    _bottomDialog.Dismiss();

                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.ShowLoading("Please wait...");
                    });
                    string docPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
                    string file = System.IO.Path.Combine(docPath, System.Guid.NewGuid().ToString() + ".png");
                    using (var bitmap = await signatureView.GetImageStreamAsync(SignatureImageFormat.Png, Android.Graphics.Color.Black, Android.Graphics.Color.White))
                    using (var dest = File.OpenWrite(file))
                    {
                        await bitmap.CopyToAsync(dest);
                        bitmap.Dispose();
                    }
                    string response = await FileUpload.UploadToBlob(file);
                    File.Delete(file);
                    if (!string.IsNullOrEmpty(response))
                    {
                        WebApiHelper helper = new WebApiHelper();
                        WorksheetHelper worksheetHelper = new WorksheetHelper();
                        worksheetHelper.UserId = UserData.UserId;
                        worksheetHelper.WorksheetId = _worksheet.WorksheetId;
                        worksheetHelper.Signature = new Signature() { Endpoint = response, Name = txtSignatureName.Text, Type = _signType };

                        WebApiHelper.HttpClientResponse result = await helper.Post("api/worksheet/signature", worksheetHelper, WebApiHelper.HttpMethod.Put);
                        if (result.isOK)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                Toast.MakeText(Activity, "Signature added", ToastLength.Short).Show();
                            });
                            Activity.RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.HideLoading();
                            });
                            var worksheet = JsonConvert.DeserializeObject<Worksheet>(result.Content);
                            _worksheet.Signatures = worksheet.Signatures;
                            Fragment fragment = null;
                            Android.OS.Bundle bundle = new Android.OS.Bundle();
                            bundle.PutString("Worksheet", result.Content);
                            fragment = Fragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetSignatureFragment)).Name);
                            fragment.Arguments = bundle;
                            var fragmentTransaction = FragmentManager.BeginTransaction();
                            fragmentTransaction.Replace(Resource.Id.content_frame, fragment);
                            fragmentTransaction.Commit();
                            return;
                        }
                    }
                    Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Activity, "Something went wrong. Please try again", ToastLength.Short).Show();
                    });
                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });
                };


                _bottomDialog.Show();
            };
            return view;
        }

        /// <summary>
        /// Blocking download, so it is only called inside Task.Run. It returns null for an empty
        /// response, and BitmapFactory also yields null for bytes it cannot decode, which leaves
        /// the ImageView empty.
        /// </summary>
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap decodedBitmap = null;
            using (var webClient = new System.Net.WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    decodedBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return decodedBitmap;
        }

        /// <summary>
        /// Sends the signature as a one-item Signatures list along with UserId, using the same
        /// endpoint and PUT method as the click handlers; it returns true only when the response is
        /// OK.
        /// </summary>
        private async Task<bool> AddSignature(Signature signature)
        {
            bool output = false;
            WebApiHelper helper = new WebApiHelper();
            WorksheetHelper worksheetHelper = new WorksheetHelper();
            worksheetHelper.Signatures = new List<Signature>();
            worksheetHelper.Signatures.Add(signature);
            worksheetHelper.UserId = UserData.UserId;
            WebApiHelper.HttpClientResponse result = await helper.Post("api/worksheet/signature", worksheetHelper, WebApiHelper.HttpMethod.Put);
            if (result.isOK)
            {
                output = true;
            }
            return output;
        }
    }
}
