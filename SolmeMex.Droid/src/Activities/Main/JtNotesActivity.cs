/*
 * Shows the Notes layout and initializes UserDialogs for this activity; no views are looked up and
 * no handlers are wired, so it only displays the layout.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Widget;

using SolmeMex.Droid.Helpers;
using Acr.UserDialogs;

namespace SolmeMex.Droid.Activities.Main
{
    [Activity(Label = "JtNotesActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtNotesActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Notes);

            UserDialogs.Init(this);
        }
    }
}
