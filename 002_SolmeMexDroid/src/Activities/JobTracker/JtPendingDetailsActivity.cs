using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtPendingDetailsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtPendingDetailsActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public class MyJtBroadcastReceiver : BroadcastReceiver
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
