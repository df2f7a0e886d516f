/*
 * Binds job-tracker service sections to list rows. Each row shows the section name and a status
 * icon, and each row gets its own click listener. The click handler branches on the section name.
 * Completed Diagram, EntryImage, Notes and Signature sections show an "already completed" toast. A
 * completed, service-based Services section opens a dialog that lists its selected services, read
 * from locally stored pending job data. All other clicks end without any action.
 */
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
        /// <summary>
        /// Holds the dialog that is currently shown, so its Close button can dismiss it.
        /// </summary>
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

        /// <summary>
        /// Returns the item's own Id rather than its position.
        /// </summary>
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

            var serviceImage = row.FindViewById<ImageView>(Resource.Id.imgClickerImage);

            var serviceName = row.FindViewById<TextView>(Resource.Id.txtServiceName);

            // The icon checks run in order, so later ones win. The arrow is the default, a red
            // star marks a required section, and a check mark replaces both once the section is
            // completed. For example, an item that is both required and completed shows the check.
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

            // A new listener is created on every GetView call, replacing any listener on a
            // recycled row. It captures position, so a click acts on the item currently bound to
            // that row.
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
                                // Pending jobs are stored locally as JSON under the JtPendingData
                                // key, and the job for this row is found by matching Id.
                                var pendingData = LocalData.GetData("JtPendingData");

                                var jobsList = JsonConvert.DeserializeObject<List<ModelHelper.JtJobs>>(pendingData);

                                var job = jobsList.Where(x => x.Id == mItems[position].Id).FirstOrDefault();
                                // The dialog appears only when the section is completed and the
                                // job is service-based; otherwise the click does nothing.
                                if (mItems[position].IsCompleted && job.IsServiceBased)
                                {
                                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(mContext);
                                    alert.SetTitle("Information");
                                    alert.SetIcon(Resource.Drawable.FINoImage);
                                    // Each service becomes "Name - Description", and the entries
                                    // are joined by a comma and a newline.
                                    string message = "Selected services: \n\n" + string.Join(", \n", job.Services.Select(x => x.Name + " - " + x.Description));
                                    alert.SetMessage(message);
                                    alert.SetPositiveButton("Close", (c, ev) =>
                                    {
                                        _dialog.Dismiss();
                                    });
                                    _dialog = alert.Show();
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

        /// <summary>
        /// Bridges Android's Java click interface to a C# delegate. It derives from
        /// Java.Lang.Object because Android callback interfaces need a Java peer object.
        /// </summary>
        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public Action HandleOnClick { get; set; }

            public void OnClick(View v)
            {
                // HandleOnClick must be set before the row is clicked. The async lambda assigned
                // to it runs as an async void Action, so OnClick returns without waiting for it.
                HandleOnClick();
            }
        }
    }
}
