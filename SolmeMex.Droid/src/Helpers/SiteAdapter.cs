/*
 * Binds a list of sites to rows of the shared list_site_row layout, showing each site's numeric id
 * and its name.
 */
using static SolmeMex.Droid.Helpers.ModelHelper;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities;
using Newtonsoft.Json;

namespace SolmeMex.Droid.Helpers
{
    class SiteAdapter : BaseAdapter<ModelHelper.Site>
    {
        private List<ModelHelper.Site> mItems;
        private Context mContext;

        public SiteAdapter(Context context, List<ModelHelper.Site> items)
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
            // The position serves as the id.
            return position;
        }

        public override ModelHelper.Site this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;

            if (row == null)
            {
                // Inflates only when no recycled row is given; recycled rows have both texts
                // overwritten below.
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.list_site_row, null, false);
            }

            TextView txtName = row.FindViewById<TextView>(Resource.Id.lbl_site_row_name);
            TextView txtId = row.FindViewById<TextView>(Resource.Id.lbl_site_row_id);

            txtId.Text = mItems[position].SiteId.ToString();
            // Name must not be null, because ToString is called on it.
            txtName.Text = mItems[position].Name.ToString();

            return row;
        }
    }
}
