/*
 * Shows one task's details. The "Task" string extra, which holds the task's JSON from
 * TasksOverviewActivity, is copied into a Bundle and given as arguments to a TaskChecksFragment
 * placed in content_frame_task. The cancel button reopens the task list and finishes this
 * activity.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using SolmeMex.Droid.Fragments;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "TaskDetailsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TaskDetailsActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TaskDetails);

            FindViewById<ImageButton>(Resource.Id.btnCancelTaskDetails).Click += (a, c) =>
            {
                StartActivity(typeof(TasksOverviewActivity));
                // Finishing keeps this activity off the back stack, just as the overview finished
                // itself when it opened this one.
                Finish();
            };

            var args = new Bundle();
            args.PutString("Task", Intent.GetStringExtra("Task"));
            var fragment = Fragment.Instantiate(this, Java.Lang.Class.FromType(typeof(TaskChecksFragment)).Name, args);
            FragmentManager.BeginTransaction().Replace(Resource.Id.content_frame_task, fragment).Commit();
        }
    }
}
