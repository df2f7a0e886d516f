/*
 * Acts as a gate and a launcher. Without both a stored token and stored user data it sends the
 * user to login on a cleared task. Otherwise it shows one button per module that is enabled in the
 * customer settings. Each module button opens its activity and closes the menu. Log off clears the
 * token and returns to login.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using SolmeMex.Droid.Activities.JobTracker;
using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "MainMenuActivity", Theme = "@style/Theme.AppTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainMenuActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Both values must be non-empty; either one missing sends the user to login before any
            // layout is set.
            if (string.IsNullOrEmpty(LocalData.GetToken()) || string.IsNullOrEmpty(LocalData.GetData("UserData")))
            {
                ToLogin();
                return;
            }

            SetContentView(Resource.Layout.MainMenu);

            var userData = LocalData.GetUserData();
            // A missing settings object is replaced by a fresh instance, so module visibility
            // falls back to that instance's defaults instead of throwing.
            var settings = userData.CustomerSettings ?? new ModelHelper.CustomerSettings();

            FindViewById<TextView>(Resource.Id.txtLoggedInAs).Text = "Logged in as " + userData.User + " (" + userData.Customer + ")";

            AddModule(Resource.Id.btnJobTrackerLaunch, settings.isModuleJobTracker, typeof(JtMainMenu));
            AddModule(Resource.Id.btnCarWashLaunch, settings.isModuleCarWash, typeof(CarWashActivity));
            AddModule(Resource.Id.btnWorksheet, settings.isModuleWorksheet, typeof(WorksheetOverviewActivity));
            AddModule(Resource.Id.btnTasksLaunch, settings.isModuleTask, typeof(TasksOverviewActivity));
            AddModule(Resource.Id.btnMovements, settings.isModuleMovements, typeof(MovementsActivity));
            AddModule(Resource.Id.btnHandover, settings.isModuleHandover, typeof(HandoverActivity));
            AddModule(Resource.Id.btnStockLaunch, settings.isModuleStock, typeof(StockActivity));
            AddModule(Resource.Id.btnForms, settings.isModuleForms, typeof(FormsActivity));
            // The database module is always shown, whatever the customer settings say.
            AddModule(Resource.Id.btnDatabase, true, typeof(DatabaseActivity));

            FindViewById<Button>(Resource.Id.btnLogOff).Click += (a, c) =>
            {
                // Only the token is blanked, which is enough for the check at the top of OnCreate
                // to redirect on the next visit.
                LocalData.AddData("token", "");
                ToLogin();
            };
        }

        private void AddModule(int buttonId, bool enabled, Type activity)
        {
            var button = FindViewById<Button>(buttonId);
            // Gone, rather than invisible, leaves hidden buttons with no layout space; the click
            // handler is attached either way.
            button.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
            button.Click += (a, c) =>
            {
                StartActivity(activity);
                Finish();
            };
        }

        private void ToLogin()
        {
            var intent = new Intent(this, typeof(LoginActivity));
            // NewTask with ClearTask empties the back stack, so login becomes the only activity
            // left.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
            Finish();
        }
    }
}
