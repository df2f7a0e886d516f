/*
 * Lists the tasks from a GET on "api/task" and opens TaskDetailsActivity for the tapped one,
 * passing it as JSON in the "Task" extra and finishing this activity. _tasks links the two steps:
 * LoadTasks replaces it with the deserialized list and builds one row per task in the same order,
 * so the click handler's row position indexes the matching task. A loading dialog wraps the
 * request. A failed request shows an error and leaves the list without an adapter.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Acr.UserDialogs;
using Newtonsoft.Json;
using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "TasksOverviewActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TasksOverviewActivity : CustomActivity
    {
        private List<ModelHelper.Tasks> _tasks = new List<ModelHelper.Tasks>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TaskOverview);
            UserDialogs.Init(this);

            var lvTaskView = FindViewById<ListView>(Resource.Id.lvTaskView);

            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) =>
            {
                StartActivity(typeof(MainMenuActivity));
                Finish();
            };

            lvTaskView.ItemClick += (a, c) =>
            {
                var intent = new Intent(this, typeof(TaskDetailsActivity));
                intent.PutExtra("Task", JsonConvert.SerializeObject(_tasks[c.Position]));
                StartActivity(intent);
                Finish();
            };

            LoadTasks(lvTaskView);
        }

        /// <summary>
        /// async void: OnCreate returns before the request ends, and the list is filled only when
        /// the awaited call resumes.
        /// </summary>
        private async void LoadTasks(ListView lvTaskView)
        {
            RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Loading tasks..."));

            var result = await new WebApiHelper().Post("api/task", null, WebApiHelper.HttpMethod.Get);

            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            if (!result.isOK)
            {
                RunOnUiThread(() => ShowError("Error", "Something went wrong. Please try again"));
                return;
            }

            _tasks = JsonConvert.DeserializeObject<List<ModelHelper.Tasks>>(result.Content);
            // A task with no RequestedFor leaves the middle empty, e.g. "T1 -  - Open".
            var rows = _tasks.Select(x => x.Identyfier + " - " + x.RequestedFor?.ToString("dd/MM/yyyy HH:mm") + " - " + x.Status).ToList();
            lvTaskView.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, rows);
        }
    }
}
