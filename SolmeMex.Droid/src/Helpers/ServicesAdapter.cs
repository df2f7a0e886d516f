/*
 * Binds a list of services to rows that show a name, a description and a check or uncheck icon,
 * and flips each item's IsSelected when its row is tapped. The selection is stored in the items
 * themselves, so the caller reads the chosen services from the same list it passed in.
 */
using static SolmeMex.Droid.Helpers.ModelHelper;
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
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
    class ServicesAdapter : BaseAdapter<ModelHelper.ServicesHelper>
    {
        private List<ModelHelper.ServicesHelper> mItems;
        private Context mContext;
        private AlertDialog _dialog;

        public ServicesAdapter(Context context, List<ModelHelper.ServicesHelper> items)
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
            // Uses the service's own Id instead of the position, so the id stays with the service
            // if the list order changes.
            return mItems[position].Service.Id;
        }

        public override ModelHelper.ServicesHelper this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;

            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.service_list_row, null, false);
            }
            LinearLayout  rootView = row.FindViewById<LinearLayout>(Resource.Id.lay_service);
            TextView txtName = row.FindViewById<TextView>(Resource.Id.lbl_service_name);
            TextView txtDescription = row.FindViewById<TextView>(Resource.Id.lbl_service_description);
            ImageView imgView = row.FindViewById<ImageView>(Resource.Id.img_service);

            txtName.Text = mItems[position].Service.Name;
            txtDescription.Text = mItems[position].Service.Description;

            // The icon is set from IsSelected on every bind, so a recycled row shows the state of
            // its new item rather than its previous one.
            if (mItems[position].IsSelected)
            {
                imgView.SetImageResource(Resource.Drawable.check);
            }
            else
            {
                imgView.SetImageResource(Resource.Drawable.uncheck);
            }

            LocalOnclickListener listener = new LocalOnclickListener();
            // A tap flips the model flag and the row's icon together, keeping the two in step
            // without refreshing the list.
            listener.HandleOnClick = () =>
            {
                if (mItems[position].IsSelected)
                {
                    imgView.SetImageResource(Resource.Drawable.uncheck);
                    mItems[position].IsSelected = false;
                }
                else
                {
                    imgView.SetImageResource(Resource.Drawable.check);
                    mItems[position].IsSelected = true;
                }
                
            };
            row.SetOnClickListener(listener);

            return row;
        }

        /// <summary>
        /// Forwards Java OnClick calls to the HandleOnClick delegate, which must be set before the
        /// first tap.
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
