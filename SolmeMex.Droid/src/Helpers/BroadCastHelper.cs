/*
 * Declares an enabled broadcast receiver for one custom intent action; OnReceive ignores every
 * intent it receives.
 */
using Android.App;
using Android.Content;

namespace SolmeMex.Droid.Helpers
{
    [IntentFilter(new[] { "com.ixnemex.cloudsnk.Broadcast" })]
    [BroadcastReceiver(Enabled = true)]

    public class BroadCastHelper : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {

        }
    }
}
