/*
 * Fetches the worksheets with a GET on "api/worksheet" behind a loading dialog and lists each as
 * "Reference - Customer - Status". The no-worksheets text shows only when the list is empty.
 * Tapping a row passes that worksheet as JSON in the "Worksheet" extra to WorksheetDetailsActivity
 * and finishes this one. The back button and system back both return to the main menu.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Acr.UserDialogs;
using Newtonsoft.Json;
using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "WorksheetOverviewActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class WorksheetOverviewActivity : CustomActivity
    {
        /// <summary>
        /// async void OnCreate: the layout and back button are set before the await, while the list
        /// and its click handler are set only after the request returns.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WorksheetOverview);
            UserDialogs.Init(this);

            var lvWorksheets = FindViewById<ListView>(Resource.Id.lvList);
            var txtNoWorksheets = FindViewById<TextView>(Resource.Id.txtNoWorksheetsFound);
            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) => OnBackPressed();

            RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Loading worksheets..."));
            var result = await new WebApiHelper().Post("api/worksheet", null, WebApiHelper.HttpMethod.Get);
            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            if (!result.isOK)
            {
                // On failure no adapter or click handler is attached, so the list stays empty.
                ShowError("Error", "Something went wrong. Please try again");
                return;
            }

            var worksheets = JsonConvert.DeserializeObject<List<ModelHelper.Worksheet>>(result.Content);
            txtNoWorksheets.Visibility = worksheets.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            lvWorksheets.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1,
                worksheets.Select(w => w.Reference + " - " + w.Customer + " - " + w.Status).ToList());
            // The handler indexes the local worksheets list, and the adapter rows follow its
            // order.
            lvWorksheets.ItemClick += (a, c) =>
            {
                var intent = new Intent(this, typeof(WorksheetDetailsActivity));
                intent.PutExtra("Worksheet", JsonConvert.SerializeObject(worksheets[c.Position]));
                StartActivity(intent);
                Finish();
            };
        }

        public override void OnBackPressed()
        {
            StartActivity(typeof(MainMenuActivity));
            Finish();
        }
    }
}
