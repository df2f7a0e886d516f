/*
 * Binds pending job-tracker jobs to list rows that show the requested time, identifier,
 * description, customer name and a composed location, and colours each row's panel by status.
 * Tapping a row opens the job's details screen with its id and finishes the current activity, so
 * the list activity is not kept on the back stack.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities.JobTracker;
using static SolmeMex.Droid.Helpers.ModelHelper;
using System;
using System.Collections.Generic;

namespace SolmeMex.Droid.Helpers
{
    class JtPendingAdapter : BaseAdapter<JtJobs>
    {
        List<JtJobs> mItems; List<string> ls;
        AlertDialog _dialog;
        Context mContext;

        public JtPendingAdapter(Context context, List<JtJobs> items)
        {
            mItems = items;
            mContext = context;
        }

        public override int Count => mItems.Count;

        public override long GetItemId(int position)
        {
            // Uses the job's Id, so item ids are tied to records rather than positions.
            return mItems[position].Id;
        }

        public override JtJobs this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.listview_jobtracker_pendings_layout, null, false);
            }

            TextView dateText = row.FindViewById<TextView>(Resource.Id.dateText);
            // RequestedFor is nullable and read through Value, so a job without it throws
            // InvalidOperationException here.
            dateText.Text = mItems[position].RequestedFor.Value.ToString("dd/MM/yyyy HH:mm");
            TextView vehicleText = row.FindViewById<TextView>(Resource.Id.vehicleText);
            vehicleText.Text = mItems[position].Identyfier;
            TextView detailText = row.FindViewById<TextView>(Resource.Id.detailText);
            detailText.Text = mItems[position].Description;
            TextView clientText = row.FindViewById<TextView>(Resource.Id.clientText);
            clientText.Text = mItems[position].Location.Customer.Name;
            TextView locText = row.FindViewById<TextView>(Resource.Id.locationText);
            // The location is the name, followed by the postcode and then the town, each added
            // only when non-empty; for example name 'Yard', an empty postcode and town 'North'
            // give 'Yard, North'.
            string loc = mItems[position].Location.Name;
            if (!string.IsNullOrEmpty(mItems[position].Location.PostCode))
                loc = loc + ", " + mItems[position].Location.PostCode;
            if (!string.IsNullOrEmpty(mItems[position].Location.Town))
                loc = loc + ", " + mItems[position].Location.Town;
            locText.Text = loc;
            LinearLayout panel = row.FindViewById<LinearLayout>(Resource.Id.panel);
            // Pending and Accepted get different ARGB colours with the same alpha; any other
            // status leaves the panel's existing background unchanged.
            if (mItems[position].JtStatus == JtStatus.Pending)
            {
                panel.SetBackgroundColor(Color.ParseColor("#99ffcc00"));
            }
            if (mItems[position].JtStatus == JtStatus.Accepted)
            {
                panel.SetBackgroundColor(Color.ParseColor("#990173bc"));
            }

            var listener = new LocalOnclickListener();
            listener.HandleOnClick = (() =>
            {
                // Only the job id is passed, as a string; finishing afterwards needs mContext to
                // be an Activity.
                Intent intent = new Intent(mContext, typeof(JtPendingDetailsActivity));
                intent.PutExtra("JobId", mItems[position].Id.ToString());
                mContext.StartActivity(intent);
                ((Activity)mContext).Finish();
            });

            row.SetOnClickListener(listener);
            return row;
        }

        /// <summary>
        /// Adapts a .NET Action to Android's click listener interface; HandleOnClick is set for
        /// each row in GetView.
        /// </summary>
        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public void OnClick(View v)
            {
                HandleOnClick();
            }

            public Action HandleOnClick { get; set; }
        }

        /// <summary>
        /// Plain data holder for a service entry's id, customer id, name and identifier, plus
        /// completed and required flags.
        /// </summary>
        public class ServiceListHelper
        {
            public int Id { get; set; }
            public int JtCustomerId { get; set; }
            public string ServiceName { get; set; }
            public string Identyfier { get; set; }
            public bool IsCompleted { get; set; }
            public bool IsRequired { get; set; }
        }
    }
}
