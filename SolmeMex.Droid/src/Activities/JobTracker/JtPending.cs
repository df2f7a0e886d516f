/*
 * Lists pending jobs from the JSON stored under "JtPendingData" in LocalData and reloads it from
 * the web API on demand. OnCreate wires the back and refresh buttons, then returns to the main
 * menu if nothing is stored; otherwise it deserializes, sorts and binds the jobs to a
 * JtPendingAdapter. A successful refresh overwrites the stored JSON before rebinding, so other
 * screens reading that key see the new data.
 */
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;

using Acr.UserDialogs;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtPending", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.AppTheme")]
    public class JtPending : CustomActivity
    {
        private AlertDialog _dialog;
        private JtPendingAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PendingJobActivity);

            UserDialogs.Init(this);

            var back = FindViewById<ImageButton>(Resource.Id.btn_back);
            var refresh = FindViewById<ImageButton>(Resource.Id.btn_refresh);

            var lvPendingView = FindViewById<ListView>(Resource.Id.lvPendingView);

            back.Click += (a, c) => 
            {
                StartActivity(typeof(JtMainMenu));
                Finish();
            };

            refresh.Click += async (a, c) => 
            {
                // The loading overlay is shown before the request and hidden once it completes,
                // whatever the result.
                RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Refreshing data..."));
           
                var webapi = new WebApiHelper();
                var result = await webapi.Post("api/jt/getpendingdata", null, WebApiHelper.HttpMethod.Get);

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                if (result.isOK)
                {	
                    LocalData.AddData("JtPendingData", result.Content);

            	    var data = JsonConvert.DeserializeObject<List<ModelHelper.JtJobs>>(result.Content);
                    // Sorts by JtStatus descending, then by RequestedFor ascending; the nullable's
                    // Value is read, so each job needs RequestedFor set.
                    data = data.OrderByDescending(x => x.JtStatus).ThenBy(x => x.RequestedFor.Value).ToList();

            	    adapter = new JtPendingAdapter(this, data);
            	    lvPendingView.Adapter = adapter;

                    Toast.MakeText(this, "Jobs refreshed", ToastLength.Short).Show();
                }
                else
                {
                    RunOnUiThread(() =>
                    {
            		    _dialog = ShowError("Error", "Something went wrong. Please try again");
                    });
                }
            };

            var localData = LocalData.GetData("JtPendingData");

            // The handlers are already wired, but with no stored data the activity returns to the
            // main menu and finishes without binding a list.
            if(string.IsNullOrEmpty(localData))
            {
                StartActivity(typeof(JtMainMenu));
                this.Finish();
                return;
            }

            var newData = JsonConvert.DeserializeObject<List<ModelHelper.JtJobs>>(localData);
            newData = newData.OrderByDescending(x => x.JtStatus).ThenBy(x => x.RequestedFor.Value).ToList();

        	adapter = new JtPendingAdapter(this, newData);
        	lvPendingView.Adapter = adapter;
        }
    }
}
