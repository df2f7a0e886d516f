/*
 * Binds a list of form records to rows of a shared general list layout for an Android list view.
 * The adapter keeps a reference to the caller's list, so changes to that list appear once the
 * adapter is notified. Each row shows the form name in one text view and the form id in the other.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Helpers
{
    class FormsAdapter : BaseAdapter<ModelHelper.Form>
    {
        List<ModelHelper.Form> mItems;
        Context mContext;

        public FormsAdapter(Context context, List<ModelHelper.Form> items)
        {
            mItems = items;
            mContext = context;

        }
        public override int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Ids are row positions, not form ids, so they shift if the list is reordered.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override ModelHelper.Form this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {


            View row = convertView;


            // A recycled row is reused when one is passed in, and a new row is inflated only when
            // none is supplied.
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.GeneralListView, null, false);
            }

            var title = row.FindViewById<TextView>(Resource.Id.txt_list);

            var body = row.FindViewById<TextView>(Resource.Id.txt_listTitle);

            body.Text = mItems[position].FormId.ToString();
            title.Text = mItems[position].Name;


            return row;
        }
    }
}
