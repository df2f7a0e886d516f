/*
 * Job-tracker menu. OnCreate schedules the background JtScheduler job when the app has none
 * pending, then fetches reference data and caches it under "JtCachedData". The Pending button
 * fetches pending jobs, caches them under "JtPendingData" for the job screens that read them
 * through GetJtJobFromId, and opens the pending list.
 */
using Android.App;
using Android.App.Job;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtMainMenu", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtMainMenu : CustomActivity
    {
        /// <summary>
        /// Holds the last error dialog shown by this screen.
        /// </summary>
        private AlertDialog _dialog;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.JtMenu);

            UserDialogs.Init(this);

            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) => OnBackPressed();

            FindViewById<Button>(Resource.Id.btnPending).Click += async (a, c) =>
            {
                RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Loading jobs..."));

                var result = await new WebApiHelper().Post("api/jt/getpendingdata", null, WebApiHelper.HttpMethod.Get);

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                if (result.isOK)
                {
                    // The cache is written before JtPending opens, since the job screens read jobs
                    // from it and not from the API.
                    LocalData.AddData("JtPendingData", result.Content);
                    StartActivity(typeof(JtPending));
                    Finish();
                }
                else
                {
                    RunOnUiThread(() => _dialog = ShowError("Error", "Something went wrong. Please try again"));
                }
            };

            JobScheduler jobScheduler = (JobScheduler)GetSystemService(JobSchedulerService);
            // AllPendingJobs counts all the app's pending jobs, so this schedules only when there
            // are none at all and leaves an existing schedule alone.
            if (jobScheduler.AllPendingJobs.Count == 0)
            {
                // Job id 2, allowed on any network type.
                jobScheduler.Schedule(this.CreateJobBuilderUsingJobId<JtScheduler>(2).SetRequiredNetworkType(NetworkType.Any).Build());
            }

            // This runs after the button wiring, so the Pending button can be tapped while this
            // load is in flight.
            RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Loading data..."));

            var data = await new WebApiHelper().Post("api/jt/getdata", null, WebApiHelper.HttpMethod.Get);

            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            if (data.isOK)
            {
                // On failure, any copy cached earlier stays in place.
                LocalData.AddData("JtCachedData", data.Content);
            }
            else
            {
                RunOnUiThread(() => _dialog = ShowError("Error", "Can not retrieve data. Check your internet connection."));
            }
        }

        public override void OnBackPressed()
        {
            // Back always leads to the main menu.
            StartActivity(typeof(MainMenuActivity));
            Finish();
        }
    }
}
