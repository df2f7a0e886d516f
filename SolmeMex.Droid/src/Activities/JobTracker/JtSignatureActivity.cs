/*
 * Collects a signer's name and a drawn signature for a job, then sends them to the server. When
 * Save is pressed, the name and pad are checked and a network check gates the rest. The pad is
 * rendered to a temporary PNG in the public Pictures folder and uploaded with
 * FileUpload.UploadToBlob. The returned endpoint and the name are attached to a JobHelper carrying
 * the job's id and posted to api/jt/addsignature. On success the response content is stored under
 * JtPendingData and the pending-details screen opens for the same job.
 */
using System;
using System.IO;
using System.Net.Http;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;
using Xamarin.Controls;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtSignatureActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape)]
    public class JtSignatureActivity : CustomActivity
    {
        /// <summary>
        /// Holds the most recent error dialog; each ShowError call in the handler replaces it.
        /// </summary>
        private AlertDialog _dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_jobtracker_signature);

            // Must run before the click handler's ShowLoading and HideLoading calls, which go
            // through UserDialogs.Instance.
            Acr.UserDialogs.UserDialogs.Init(this);


            EditText txtName = FindViewById<EditText>(Resource.Id.txtName);
            SignaturePadView signatureView = FindViewById<SignaturePadView>(Resource.Id.signatureView);

            Button btnSave = FindViewById<Button>(Resource.Id.btnSave);
            // The job is resolved once, when the activity is created, and reused by every Save
            // click; a missing JobId extra is passed on as an empty string.
            JtJobs job = GetJtJobFromId(Intent.GetStringExtra("JobId") ?? "");
            btnSave.Click += async (a, c) =>
            {
                var api = new WebApiHelper();

                if (string.IsNullOrEmpty(txtName.Text))
                {
                    Toast.MakeText(this, "Name can not be empty", ToastLength.Short).Show();
                    txtName.RequestFocus();
                    return;
                }
                if (signatureView.IsBlank)
                {
                    Toast.MakeText(this, "Signature can not be empty", ToastLength.Short).Show();
                    return;
                }
                // When offline, only the error dialog is shown; the loader is never started on
                // this path.
                if (NetworkCheck.isConnected())
                {
                    RunOnUiThread(() =>
                    {
                        Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please wait...");
                    });
                    var model = new JobHelper
                    {
                        Id = job.Id
                    };
                    WebApiHelper.HttpClientResponse response;
                    try
                    {
                        string docPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
                        string file = System.IO.Path.Combine(docPath, System.Guid.NewGuid().ToString() + ".png");
                        // Renders the pad as a PNG with black strokes on a white background at
                        // scale 1.
                        using (Stream bitmap = (await signatureView.GetImageStreamAsync(SignatureImageFormat.Png, Android.Graphics.Color.Black, Android.Graphics.Color.White, 1f, true, true)))
                        {
                            using (FileStream dest = System.IO.File.OpenWrite(file))
                            {
                                await bitmap.CopyToAsync(dest);
                                bitmap.Dispose();
                            }

                        }
                        var endpoint = await FileUpload.UploadToBlob(file);
                        model.Signature = new JtSignature { Name = txtName.Text, Endpoint = endpoint };
                        // Reached only after the upload returns, so the temporary file is removed
                        // only on that path.
                        System.IO.File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while rendering, writing or uploading leaves model.Signature
                        // null, which the check below turns into an error dialog.
                        ReportError(ex);
                    }
                    // The null-conditional covers both cases: Signature never set because of an
                    // exception, and an upload that returned a null or empty endpoint.
                    if (string.IsNullOrEmpty(model.Signature?.Endpoint))
                    {
                        RunOnUiThread(() =>
                        {
                            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                            _dialog = ShowError("Error", "Can not save the signature. Please try again.");
                        });
                        return;
                    }

                    // The loader stays visible until this call returns and is then hidden whatever
                    // the result.
                    response = await api.Post("api/jt/addsignature", model, WebApiHelper.HttpMethod.Post);
                    RunOnUiThread(() =>
                    {
                        Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    });
                    if (response.isOK)
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Signature added", ToastLength.Short).Show();
                        });
                        // The response content is stored before the details activity starts, and
                        // this activity finishes so it is not left on the back stack.
                        LocalData.AddData("JtPendingData", response.Content);
                        var i = new Intent(this, typeof(JtPendingDetailsActivity));
                        i.PutExtra("JobId", job.Id.ToString());
                        StartActivity(i);
                        Finish();
                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            // Dismissing the error still opens the details screen for the same job
                            // and closes this one, so a failed post also leaves the signature
                            // screen.
                            _dialog = ShowError("Error", "Can not retrieve data. Check your internet connection.", () =>
                            {
                                var i = new Intent(this, typeof(JtPendingDetailsActivity));
                                i.PutExtra("JobId", job.Id.ToString());
                                StartActivity(i);
                                Finish();
                            });
                        });
                        return;
                    }
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        _dialog = ShowError("Error", "Check your internet connection.");
                    });
                }
            };
        }
        /// <summary>
        /// Overridden with an empty body, so the back button does nothing and the screen is left
        /// only through the save flow.
        /// </summary>
        public override void OnBackPressed()
        {
            //do nothing
            //disable back
        }
    }
}
