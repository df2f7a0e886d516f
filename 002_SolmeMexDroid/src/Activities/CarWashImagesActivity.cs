using Android.App;
using Android.OS;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "CarWashImagesActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CarWashImagesActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
