/*
 * Shows one worksheet in three tabs of a bottom navigation bar, each tab bound to its own
 * FrameLayout and fragment type. Show makes only the chosen frame visible. The first time a frame
 * is shown, Show also creates that tab's fragment with the "Worksheet" extra as its argument, and
 * _loaded records which frames already have one. Selecting the details tab in OnCreate loads the
 * first tab, and back reopens the worksheet list.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Fragments;

namespace SolmeMex.Droid.Activities
{
    // One worksheet (the "Worksheet" extra, its JSON): each tab's fragment goes into its own container once, and the
    // fragments replace themselves in it afterwards.
    [Activity(Label = "WorksheetDetailsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class WorksheetDetailsActivity : CustomActivity
    {
        /// <summary>
        /// Container ids that already hold a fragment. Switching back to a tab only unhides its
        /// frame, so the fragment and its state are not rebuilt.
        /// </summary>
        private readonly HashSet<int> _loaded = new HashSet<int>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.WorksheetDetails);

            var navigation = FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation_worksheet);
            navigation.NavigationItemSelected += (a, c) =>
            {
                switch (c.Item.ItemId)
                {
                    case Resource.Id.menu_worksheet_details: Show(Resource.Id.frameLayoutFragWorksheetDetails, typeof(WorksheetDetailsFragment)); break;
                    case Resource.Id.menu_worksheet_labour: Show(Resource.Id.fragment_container, typeof(WorksheetLabourFragment)); break;
                    case Resource.Id.menu_worksheet_signature: Show(Resource.Id.content_frame, typeof(WorksheetSignatureFragment)); break;
                }
            };
            // Setting the selected item raises NavigationItemSelected, which is how the details
            // tab's fragment gets created on start.
            navigation.SelectedItemId = Resource.Id.menu_worksheet_details;
        }

        private void Show(int container, System.Type fragmentType)
        {
            // Every tab's frame is listed here so that the others get hidden; a new tab needs its
            // frame added to this array too.
            foreach (var id in new[] { Resource.Id.frameLayoutFragWorksheetDetails, Resource.Id.fragment_container, Resource.Id.content_frame })
            {
                FindViewById<FrameLayout>(id).Visibility = id == container ? ViewStates.Visible : ViewStates.Gone;
            }
            if (!_loaded.Add(container))
            {
                return;
            }

            var bundle = new Bundle();
            bundle.PutString("Worksheet", Intent.GetStringExtra("Worksheet"));
            var fragment = Fragment.Instantiate(this, Java.Lang.Class.FromType(fragmentType).Name);
            fragment.Arguments = bundle;
            var transaction = FragmentManager.BeginTransaction();
            transaction.Replace(container, fragment);
            transaction.Commit();
        }

        public override void OnBackPressed()
        {
            StartActivity(typeof(WorksheetOverviewActivity));
            Finish();
        }
    }
}
