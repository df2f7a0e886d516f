/*
 * Lets the user choose services for a job and posts the choice to the web API. OnCreate finds the
 * job from the "JobId" intent extra and lists the cached services for that job's location, each
 * wrapped with a selection flag. The same list instance goes to the adapter and to the save
 * handler, so the handler sees the flags set on those objects. A successful save caches the
 * response under "JtPendingData" and reopens the pending details screen with the same JobId, as
 * the back button also does.
 */
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using SolmeMex.Droid.Helpers;
using Microsoft.AppCenter.Crashes;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtServicesActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtServicesActivity : CustomActivity
    {
        /// <summary>
        /// Holds the most recent error dialog that ShowError returns.
        /// </summary>
        private AlertDialog _dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.JtServicesLayout);
            // Must run before the save handler calls UserDialogs.Instance.ShowLoading.
            UserDialogs.Init(this);
            ImageButton backBtn = FindViewById<ImageButton>(Resource.Id.backButton);
            ImageButton saveBtn = FindViewById<ImageButton>(Resource.Id.saveButton);
            ListView listView = FindViewById<ListView>(Resource.Id.itemsListview);
            var job = GetJtJobFromId(Intent.GetStringExtra("JobId") ?? "");

            //Handle back button
            backBtn.Click += delegate
            {
                Intent intent = new Intent(this, typeof(JtPendingDetailsActivity));
                intent.PutExtra("JobId", job.Id.ToString());
                StartActivity(intent);
                Finish();
            };

            ModelHelper.LoginData data = LocalData.GetJtCachedData();

            // Finds the cached location whose Id matches the job's location, then uses its Id to
            // filter the services.
            var station =
                data.Locations.Where(x => x.Id == job.Location.Id)
                    .FirstOrDefault();

            List<ModelHelper.ServicesHelper> list = new List<ModelHelper.ServicesHelper>();

            foreach (var service in data.Services.Where(x => x.Location.Id == station.Id).ToList())
            {
                // Every entry starts unselected, so the user has to pick services before saving.
                list.Add(new ModelHelper.ServicesHelper { Service = service, IsSelected = false });
            }

            ServicesAdapter adapter = new ServicesAdapter(this, list);
            listView.Adapter = adapter;

            saveBtn.Click += async delegate
            {
                //Handle save button
                ModelHelper.JobHelper model = new ModelHelper.JobHelper();
                model.Services = new List<ModelHelper.JtServices>();

                foreach (var s in list)
                {
                    if (s.IsSelected)
                    {
                        model.Services.Add(s.Service);
                    }
                }

                // An empty selection shows a toast and returns before any network check or API
                // call.
                if (model.Services.Count() == 0)
                {
                    Toast.MakeText(this, "No services selected", ToastLength.Short).Show();
                    return;
                }

                model.Id = job.Id;

                if (NetworkCheck.isConnected() == true)
                {
                    // The loading overlay is shown before the await and hidden right after it,
                    // whatever the response.
                    RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Please wait"));
                    WebApiHelper webApi = new WebApiHelper();

                    var response = await webApi.Post("api/jt/addservices", model, WebApiHelper.HttpMethod.Post);

                    RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                    if (response.isOK == true)
                    {
                        RunOnUiThread(() => Toast.MakeText(this, "Services added", ToastLength.Short).Show());

                        //Save response to local
                        LocalData.AddData("JtPendingData", response.Content);

                        //go to details page
                        Intent intent = new Intent(this, typeof(JtPendingDetailsActivity));
                        intent.PutExtra("JobId", job.Id.ToString());
                        StartActivity(intent);
                        Finish();
                    }
                    else
                    {
                        // A non-OK response keeps the user on this screen with the selection
                        // unchanged.
                        RunOnUiThread(() => _dialog = ShowError("Error", "Something went wrong"));
                    }
                }
                else
                {
                    RunOnUiThread(() => _dialog = ShowError("Error", "Check your internet connection"));
                }
            };
        }
        /// <summary>
        /// The empty override ignores the device back key, so the back button on the screen is the
        /// only way to leave without saving.
        /// </summary>
        public override void OnBackPressed()
        {
            //do nothing
        }

    }
}
