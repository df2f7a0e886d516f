using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "CarWashActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CarWashActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public class MyBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                var data = intent.GetStringExtra("data");
                if (!string.IsNullOrEmpty(data))
                {
                    Toast.MakeText(context, data, ToastLength.Long).Show();
                }
            }
        }
    }
}
