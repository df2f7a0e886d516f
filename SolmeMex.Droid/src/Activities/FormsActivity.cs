/*
 * Lists the forms fetched from the API, with a back button to the main menu. OnCreate is async: it
 * shows a loading overlay, awaits the GET to api/forms, hides the overlay, then shows an error or
 * binds the list. Nothing is cached, so a failed load leaves the list empty.
 */
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "FormsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class FormsActivity : CustomActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.FormsList);

            UserDialogs.Init(this);

            var lvForms = FindViewById<ListView>(Resource.Id.lvForms);

            // Opens the main menu explicitly and finishes this screen rather than returning
            // through the back stack.
            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) =>
            {
                StartActivity(typeof(MainMenuActivity));
                Finish();
            };

            RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Loading forms..."));

            var result = await new WebApiHelper().Post("api/forms", null, WebApiHelper.HttpMethod.Get);

            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            // On failure the list gets no adapter.
            if (!result.isOK)
            {
                ShowError("Error", "Could not load the forms. Please try again");
                return;
            }

            lvForms.Adapter = new FormsAdapter(this, JsonConvert.DeserializeObject<List<ModelHelper.Form>>(result.Content));
        }
    }
}
