using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities.JobTracker;
using Newtonsoft.Json;

namespace SolmeMex.Droid.Helpers
{
    class JtServiceListAdapter : BaseAdapter<JtPendingAdapter.ServiceListHelper>
    {
        List<JtPendingAdapter.ServiceListHelper> mItems;
        Context mContext;
        Android.App.AlertDialog _dialog;

        public JtServiceListAdapter(Context context, List<JtPendingAdapter.ServiceListHelper> items)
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
            return mItems[position].Id;
        }

        public override JtPendingAdapter.ServiceListHelper this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {


            View row = convertView;


            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.ListViewService, null, false);
            }

            var LayoutClicker = row.FindViewById<LinearLayout>(Resource.Id.imgClicker);

            var serviceImage = row.FindViewById<ImageView>(Resource.Id.imgClickerImage);

            var serviceName = row.FindViewById<TextView>(Resource.Id.txtServiceName);

            serviceImage.SetImageResource(Resource.Drawable.arrowright);
            serviceName.Text = mItems[position].ServiceName;
            if (mItems[position].IsRequired)
            {
                serviceImage.SetImageResource(Resource.Drawable.red_star);
            }
            if (mItems[position].IsCompleted)
            {
                serviceImage.SetImageResource(Resource.Drawable.Checked);
            }

            LocalOnclickListener clickerListener = new LocalOnclickListener
            {
                HandleOnClick = async () =>
                {

                    switch (mItems[position].ServiceName)
                    {
                        case "Diagram":
                            {

                                if (mItems[position].IsCompleted)
                                {
                                    Toast.MakeText(mContext, "Section already completed", ToastLength.Short).Show();
                                    return;
                                }


                                break;
                            }
                        case "EntryImage":
                            {

                                if (mItems[position].IsCompleted)
                                {
                                    Toast.MakeText(mContext, "Section already completed", ToastLength.Short).Show();
                                    return;
                                }


                                break;
                            }
                        case "Services":
                            {
                                var d = LocalData.GetData("JtPendingData");

                                var jobsList = JsonConvert.DeserializeObject<List<ModelHelper.JtJobs>>(d);

                                var job = jobsList.Where(x => x.Id == mItems[position].Id).FirstOrDefault();
                                if (mItems[position].IsCompleted && job.IsServiceBased)
                                {
                                    Android.App.AlertDialog.Builder alerti = new Android.App.AlertDialog.Builder(mContext);
                                    alerti.SetTitle("Information");
                                    alerti.SetIcon(Resource.Drawable.FINoImage);
                                    string storageAvailable = "";

                                    storageAvailable = "Selected services: \n\n" + string.Join(", \n", job.Services.Select(x => x.Name + " - " + x.Description));
                                    alerti.SetMessage(storageAvailable);
                                    alerti.SetPositiveButton("Close", (c, ev) =>
                                    {
                                        _dialog.Dismiss();
                                    });
                                    _dialog = alerti.Show();
                                    break;
                                }

                                break;
                            }


                        case "Notes":
                            {

                                if (mItems[position].IsCompleted)
                                {
                                    Toast.MakeText(mContext, "Section already completed", ToastLength.Short).Show();
                                    return;
                                }


                                break;
                            }
                        case "Signature":
                            {

                                if (mItems[position].IsCompleted)
                                {
                                    Toast.MakeText(mContext, "Section already completed", ToastLength.Short).Show();
                                    return;
                                }
                                break;
                            }
                    }
                }
            };

            row.SetOnClickListener(clickerListener);


            return row;
        }

        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public Action HandleOnClick { get; set; }

            public void OnClick(View v)
            {
                HandleOnClick();
            }
        }
    }
}
