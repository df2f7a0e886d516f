/*
 * ListView adapter over parts. Each row shows a part's name, number, quantity and price, reusing
 * the recycled row when given one, and a null list is treated as empty.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;
using Android.Widget;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.UIHelpers
{
    class WorksheetPartsAddAdapter : BaseAdapter<Parts>
    {
        List<Parts> mItems;
        Context mContext;

        public WorksheetPartsAddAdapter(Context context, List<Parts> items)
        {
            mItems = items ?? new List<Parts>();
            mContext = context;
        }

        public override int Count => mItems.Count;

        public override long GetItemId(int position)
        {
            // Ids are positions, so a part's id changes when an earlier item is removed.
            return position;
        }

        public override Parts this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            // A recycled row still holds its old texts, so every field is set below each time.
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.WorksheetPartsList, null, false);
            }

            var part = mItems[position];
            row.FindViewById<TextView>(Resource.Id.txtPartNameList).Text = part.Name;
            row.FindViewById<TextView>(Resource.Id.txtPartNumberList).Text = part.Number;
            row.FindViewById<TextView>(Resource.Id.txtPartQuantityList).Text = part.Quantity.ToString();
            // Two decimals with a dot whatever the device locale, e.g. 12.5 shows as "12.50".
            row.FindViewById<TextView>(Resource.Id.txtPartPriceList).Text = part.Price.ToString("0.00", CultureInfo.InvariantCulture);

            return row;
        }
    }
}
