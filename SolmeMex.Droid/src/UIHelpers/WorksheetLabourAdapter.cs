/*
 * ListView adapter over a list of Labour entries. Each row shows the creation time, the
 * description, and how many images and parts the entry has, reusing the recycled row when ListView
 * passes one.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.UIHelpers
{
    class WorksheetLabourAdapter : BaseAdapter<Labour>
    {
        List<Labour> mItems;
        Context mContext;

        public WorksheetLabourAdapter(Context context, List<Labour> items)
        {
            // The caller's list is kept by reference, and null becomes an empty list so Count is
            // 0.
            mItems = items ?? new List<Labour>();
            mContext = context;
        }

        public override int Count => mItems.Count;

        public override long GetItemId(int position)
        {
            // Row ids are the entries' LabourId, not their position.
            return mItems[position].LabourId;
        }

        public override Labour this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.WorksheetLabourList, null, false);
            }

            var labour = mItems[position];
            row.FindViewById<TextView>(Resource.Id.txtLabourCreated).Text = labour.CreatedAt.ToString("dd/MM/yyyy HH:mm");
            row.FindViewById<TextView>(Resource.Id.txtLabourJobDescription).Text = labour.Description;
            // A null list shows as zero, e.g. "Images: 0".
            row.FindViewById<TextView>(Resource.Id.txtLabourImages).Text = "Images: " + (labour.Images?.Count ?? 0);
            row.FindViewById<TextView>(Resource.Id.txtLabourParts).Text = "Parts: " + (labour.Parts?.Count ?? 0);

            return row;
        }
    }
}
