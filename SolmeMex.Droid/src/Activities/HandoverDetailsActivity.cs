/*
 * Shows one handover, passed in whole as JSON in the intent rather than looked up. Its fields
 * appear as text and its images in a grid, and tapping a thumbnail opens a pager over the same
 * images, starting at the one tapped.
 */
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;

using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "HandoverDetailsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HandoverDetailsActivity : CustomActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HandoverDetails);

            // Despite its key, the "id" extra carries the whole serialised handover.
            var json = Intent.GetStringExtra("id");
            if (string.IsNullOrEmpty(json))
            {
                // Without it there is nothing to show, so the screen closes at once.
                Finish();
                return;
            }
            var handover = JsonConvert.DeserializeObject<ModelHelper.Handover>(json);

            FindViewById<TextView>(Resource.Id.txtIdentyfier).Text = handover.Identyfier;
            FindViewById<TextView>(Resource.Id.txtCreatedAt).Text = handover.CreatedAt.ToString();
            // CompletedAt is nullable, and ?. gives null text for a handover not yet completed.
            FindViewById<TextView>(Resource.Id.txtCompletedAt).Text = handover.CompletedAt?.ToString();
            FindViewById<TextView>(Resource.Id.txtStartNotes).Text = handover.StartNotes;
            FindViewById<TextView>(Resource.Id.txtFinishNotes).Text = handover.FinishNotes;
            FindViewById<TextView>(Resource.Id.txtNameCustomerStart).Text = handover.NameCustomerStart;
            FindViewById<TextView>(Resource.Id.txtNameCustomerFinish).Text = handover.NameCustomerFinish;

            // A null image list becomes an empty one, so both adapters can take it.
            var images = handover.Images ?? new List<ModelHelper.Asset>();
            var gvImages = FindViewById<GridView>(Resource.Id.gvImages);
            gvImages.Adapter = new GridViewDisplayAdapter(this, images);
            // The grid and the pager share one list, so the tapped position is also the page to
            // open; each tap builds a new dialog.
            gvImages.ItemClick += (a, c) =>
            {
                var dialog = new Dialog(this);
                dialog.SetContentView(Resource.Layout.HandoverImageViewer);
                var pager = dialog.FindViewById<ViewPager>(Resource.Id.viewPager);
                pager.Adapter = new ImageAdapter(this, images);
                pager.CurrentItem = c.Position;
                dialog.Show();
            };
        }
    }
}
