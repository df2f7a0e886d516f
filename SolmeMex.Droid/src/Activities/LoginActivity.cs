/*
 * Checks that the username and password fields are filled and the device is online, then posts the
 * credentials to the login endpoint. A successful response is parsed for an access token and user
 * data, which are stored locally before the main menu is opened and this activity closes. On
 * failure, the status code text picks one of three error dialogs. The loading indicator is shown
 * before the awaited post and hidden after it on the UI thread.
 */
using System.Net;

using Android.App;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Activities
{
    /// <summary>
    /// This is the launcher entry point, locked to portrait.
    /// </summary>
    [Activity(Label = "SolmeMex", MainLauncher = true, Theme = "@style/Theme.AppTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class LoginActivity : CustomActivity
    {
        /// <summary>
        /// Holds the most recently shown error dialog; each new error replaces the reference.
        /// </summary>
        private AlertDialog _dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.login_activity);

            // Binds UserDialogs to this activity so that ShowLoading and HideLoading have a window
            // to draw on.
            UserDialogs.Init(this);

            var txtUsername = FindViewById<EditText>(Resource.Id.txtUsername);
            var txtPassword = FindViewById<EditText>(Resource.Id.txtPassword);
            var btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            var txtVersion = FindViewById<TextView>(Resource.Id.txtVersion);

            txtVersion.Text = "Version " + LocalData.APP_VERSION;

            btnLogin.Click += async (a, c) =>
            {
                if (string.IsNullOrEmpty(txtUsername.Text))
                {
                    Toast.MakeText(this, "Username can not be empty", ToastLength.Short).Show();
                    txtUsername.RequestFocus();
                    return;
                }
                if (string.IsNullOrEmpty(txtPassword.Text))
                {
                    Toast.MakeText(this, "Password can not be empty", ToastLength.Short).Show();
                    txtPassword.RequestFocus();
                    return;
                }
                // The network is checked only after both fields pass, so empty fields are reported
                // even when the device is offline.
                if (!NetworkCheck.isConnected())
                {
                    _dialog = ShowError("Error", "Check your internet connection.");
                    return;
                }

                RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Logging in..."));

                var webapi = new WebApiHelper();
                // Only the username is trimmed; the password is sent exactly as typed, including
                // any surrounding spaces.
                var model = new User { Username = txtUsername.Text.Trim(), Password = txtPassword.Text };
                var result = await webapi.Post("api/account/login", model, WebApiHelper.HttpMethod.Post);

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                // Only when isOK is false are the other branches reached, and then StatusCode is
                // compared with the enum's name as text, so "Unauthorized" matches only if the
                // helper reports that exact string.
                if (result.isOK)
                {
                    var login = JsonConvert.DeserializeObject<LoginResponse>(result.Content);
                    LocalData.AddData("token", login.access_token);
                    LocalData.AddData("UserData", login.userdata);

                    StartActivity(typeof(MainMenuActivity));
                    // Finishing removes the login screen from the back stack, so pressing back in
                    // the main menu does not return here.
                    Finish();
                }
                else if (result.StatusCode == HttpStatusCode.Unauthorized.ToString())
                {
                    RunOnUiThread(() => _dialog = ShowError("Error", "Wrong username or password"));
                }
                else if (result.StatusCode == HttpStatusCode.RequestTimeout.ToString())
                {
                    RunOnUiThread(() => _dialog = ShowError("Error", "The server did not answer. Please try again"));
                }
                else
                {
                    RunOnUiThread(() => _dialog = ShowError("Error", "Something went wrong. Please try again"));
                }
            };
        }
    }
}
