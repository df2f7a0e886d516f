/*
 * Binds handover records to list rows that show the creation time and identifier, and opens a
 * details screen when a row is tapped. The whole record is serialized to JSON and passed under the
 * extra key id, so the details activity receives the data itself rather than an identifier to look
 * up.
 */
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using SolmeMex.Droid.Activities;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Helpers
{
    class HandoverAdapter : BaseAdapter<Handover>
    {
        List<Handover> mItems;
        Context mContext;

        public HandoverAdapter(Context context, List<Handover> items)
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
            // Ids are positions, not record ids.
            return position;
        }

        public override Handover this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;

            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.listview_handover_layout, null, false);
            }

            TextView dateText = row.FindViewById<TextView>(Resource.Id.dateText);
            // Uses the current culture's default DateTime format, unlike the fixed formats in the
            // other list adapters.
            dateText.Text = mItems[position].CreatedAt.ToString();

            TextView codeText = row.FindViewById<TextView>(Resource.Id.codeText);
            codeText.Text = mItems[position].Identyfier.ToString();

            var listener = new LocalOnclickListener();
            listener.HandleOnClick = (() =>
            {
                // Serialized at click time, so the item's contents at that moment are sent.
                string handoverJson = JsonConvert.SerializeObject(mItems[position]);
                var intent = new Intent(mContext, typeof(HandoverDetailsActivity));

                intent.PutExtra("id", handoverJson);
                mContext.StartActivity(intent);
            });

            row.SetOnClickListener(listener);
            return row;
        }

        /// <summary>
        /// Wraps a .NET Action so it can act as an Android click listener; HandleOnClick must be
        /// assigned before a click.
        /// </summary>
        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public void OnClick(View v)
            {
                HandleOnClick();
            }
            public Action HandleOnClick { get; set; }
        }
    }
}
