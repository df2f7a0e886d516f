/*
 * Binds a list of locations to rows of the shared general list layout, the same way the forms
 * adapter does. Each row shows the location name in one text view and its id in the other. A
 * recycled row is reused, and a new row is inflated only when none is supplied.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Helpers
{
    class LocationAdapter : BaseAdapter<ModelHelper.Location>
    {
        List<ModelHelper.Location> mItems;
        Context mContext;

        public LocationAdapter(Context context, List<ModelHelper.Location> items)
        {
            mItems = items;
            mContext = context;

        }
        public override int Count
        {
            get { return mItems.Count; }
        }

        public override long GetItemId(int position)
        {
            // Ids are row positions, not location ids, so they shift if the list changes order.
            return position;
        }

        public override ModelHelper.Location this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {


            View row = convertView;


            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.GeneralListView, null, false);
            }

            var title = row.FindViewById<TextView>(Resource.Id.txt_list);

            var body = row.FindViewById<TextView>(Resource.Id.txt_listTitle);

            // txt_listTitle receives the location id as text, and txt_list receives the location
            // name.
            body.Text = mItems[position].LocationId.ToString();
            title.Text = mItems[position].Name;

      
            return row;
        }
    }
}
