using Android.App;
using Android.OS;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "MovementSignatureActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MovementSignatureActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
