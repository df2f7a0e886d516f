/*
 * Takes a movement passed as a JSON extra and collects a signer name and a drawn signature. It
 * renders the signature to a PNG in the public Pictures folder, uploads that file to blob storage,
 * and deletes the local copy. It then posts the movement with the signature details and the
 * current user id. Either a failed upload or a failed post ends in the same error dialog; success
 * returns to a fresh main menu.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;
using Xamarin.Controls;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "MovementSignatureActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MovementSignatureActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MovementSignature);

            UserDialogs.Init(this);

            // The "movement" extra must hold a JSON-serialised Movements object; its Identyfier is
            // shown as the registration.
            var movement = JsonConvert.DeserializeObject<ModelHelper.Movements>(Intent.GetStringExtra("movement"));

            var txtName = FindViewById<EditText>(Resource.Id.txtSignatureName);
            var signatureView = FindViewById<SignaturePadView>(Resource.Id.signatureView);

            FindViewById<TextView>(Resource.Id.txtCarReg).Text = movement.Identyfier;

            FindViewById<Button>(Resource.Id.btnSaveSignature).Click += async (a, c) =>
            {
                // A name made only of whitespace is rejected as well as an empty one.
                if (string.IsNullOrWhiteSpace(txtName.Text))
                {
                    Toast.MakeText(this, "Please enter name", ToastLength.Long).Show();
                    return;
                }
                if (signatureView.IsBlank)
                {
                    Toast.MakeText(this, "Please sign", ToastLength.Long).Show();
                    return;
                }

                UserDialogs.Instance.ShowLoading("Please wait...");

                string docPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
                // A new GUID file name keeps repeated saves from overwriting each other.
                string file = System.IO.Path.Combine(docPath, Guid.NewGuid().ToString() + ".png");
                // Strokes are black on white. Both streams are disposed before the upload, so the
                // file is complete when it is read.
                using (var bitmap = await signatureView.GetImageStreamAsync(SignatureImageFormat.Png, Color.Black, Color.White))
                using (var dest = File.OpenWrite(file))
                {
                    await bitmap.CopyToAsync(dest);
                }
                string url = await FileUpload.UploadToBlob(file);
                // The local PNG is deleted whether or not the upload returned a URL.
                File.Delete(file);

                // Stays null when the upload fails, so the success check below covers both failure
                // paths with a single condition.
                WebApiHelper.HttpClientResponse result = null;
                if (!string.IsNullOrEmpty(url))
                {
                    movement.SignatureUrl = url;
                    // The URL is stored in both SignatureUrl and Signature.Endpoint; the name is
                    // trimmed and the signature is typed as Customer.
                    movement.Signature = new ModelHelper.Signature { Endpoint = url, Name = txtName.Text.Trim(), Type = ModelHelper.SignatureType.Customer };
                    var helper = new ModelHelper.MovementsHelper { Movement = movement, UserId = LocalData.GetUserData().UserId };
                    result = await new WebApiHelper().Post("api/movements/signature", helper, WebApiHelper.HttpMethod.Post);
                }

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                if (result != null && result.isOK)
                {
                    Toast.MakeText(this, "Signature saved", ToastLength.Long).Show();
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
    }
}
