using Android.App;
using Android.OS;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtMainMenu", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtMainMenu : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
