using Android.App;
using Android.OS;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "HandoverDetailsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HandoverDetailsActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
