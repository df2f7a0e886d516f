/*
 * Binds a list of car-wash records to a list view and lets the user search them by registration.
 * Each row shows the creation time, the registration and how many Before and After images the
 * record holds. Tapping a row opens a dialog where the user can open the image screen for either
 * stage or mark the job complete. Completion needs at least one image of each stage, a
 * confirmation and a successful post to the web API, after which the app returns to the main menu.
 * The nested filter keeps the full list in a shared field, so each search runs against all
 * records; it then swaps the adapter's item list and refreshes the view.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities;
using static SolmeMex.Droid.Helpers.ModelHelper;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace SolmeMex.Droid.Helpers
{
    class CarWashAdapter : BaseAdapter<CarWash>
    {
        /// <summary>
        /// Items currently displayed; the filter replaces this list with each search result, so row
        /// positions refer to it.
        /// </summary>
        List<CarWash> mItems;
        /// <summary>
        /// Full unfiltered list, taken from mItems on the first filter run and searched on every
        /// later run; null until then.
        /// </summary>
        List<CarWash> _originalData;
        /// <summary>
        /// Cast to Activity in the click handlers, so it must be an Activity for those paths to
        /// work.
        /// </summary>
        Context mContext;

        public CarWashAdapter(Context context, List<CarWash> items)
        {
            mItems = items;
            mContext = context;
            Filter = new CarWashListFilter(this);
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override long GetItemId(int position)
        {
            // Uses the record's CarWashId rather than the position, so an item keeps its id when
            // filtering moves it.
            return mItems[position].CarWashId;
        }

        public override CarWash this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses a recycled row when the list view supplies one; every text field and the
            // click listener are reassigned below for the current item.
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.listview_carwashes_layout, null, false);
            }

            TextView dateText = row.FindViewById<TextView>(Resource.Id.dateText);
            dateText.Text = mItems[position].CreatedAt.ToString("dd/MM/yyyy HH:mm");

            TextView vehicleText = row.FindViewById<TextView>(Resource.Id.vehicleText);
            vehicleText.Text = mItems[position].Vehicle.CarReg.ToString();

            TextView beforeCountText = row.FindViewById<TextView>(Resource.Id.beforeCountText);
            // Counts the item's images by stage; the Complete button checks the same counts, so a
            // row showing 0 in either column cannot be completed.
            beforeCountText.Text = mItems[position].Images.Where(x => x.ImgState == ImgState.Before).Count().ToString();

            TextView afterCountText = row.FindViewById<TextView>(Resource.Id.afterCountText);
            afterCountText.Text = mItems[position].Images.Where(x => x.ImgState == ImgState.After).Count().ToString();

            var listener = new LocalOnclickListener();
            listener.HandleOnClick = (() =>
            {
                // Declared before the dialog exists so that the Cancel handler, attached after
                // Show returns the dialog, can dismiss it.
                AlertDialog _dialog = null;
                var builder = new AlertDialog.Builder(mContext);
                LayoutInflater inflater = LayoutInflater.From(mContext);
                View dialog = inflater.Inflate(Resource.Layout.bottomsheet_layout3, null);
                TextView regsText = dialog.FindViewById<TextView>(Resource.Id.titleId);
                Button btnComplete = dialog.FindViewById<Button>(Resource.Id.btnComplete);
                Button btnCancel = dialog.FindViewById<Button>(Resource.Id.btnCancel);
                Button btnAfterImg = dialog.FindViewById<Button>(Resource.Id.btnAfterImg);
                Button btnBeforeImg = dialog.FindViewById<Button>(Resource.Id.btnBeforeImg);

                regsText.Text = mItems[position].Vehicle.CarReg;

                btnComplete.Click += delegate
                {
                    // Completion needs at least one Before image and then at least one After
                    // image; the first stage found missing stops the handler with a toast.
                    if (mItems[position].Images.Where(x => x.ImgState == ImgState.Before).Count() == 0)
                    {
                        ((Activity)mContext).RunOnUiThread(() =>
                            Toast.MakeText(mContext, "'Before' images are not taken. Please take an image and try again.", ToastLength.Long).Show());
                        return;
                    }
                    if (mItems[position].Images.Where(x => x.ImgState == ImgState.After).Count() == 0)
                    {
                        ((Activity)mContext).RunOnUiThread(() =>
                            Toast.MakeText(mContext, "'After' images are not taken. Please take an image and try again.", ToastLength.Long).Show());
                        return;
                    }

                    AlertDialog.Builder alertCpl = new AlertDialog.Builder(mContext);
                    alertCpl.SetMessage("Do you want to complete ?");
                    // Runs only after confirmation: it shows a blocking loading indicator, posts a
                    // CarWash carrying just the CarWashId to api/carwash, then hides the indicator
                    // before acting on the result.
                    alertCpl.SetPositiveButton("Yes, complete", async (senderAlert, argss) =>
                    {
                        ((Activity)mContext).RunOnUiThread(() =>
                            UserDialogs.Instance.ShowLoading("Please wait...", null));
                            WebApiHelper api = new WebApiHelper();

                            CarWash data = new CarWash();
                            data.CarWashId = mItems[position].CarWashId;
                            var result = await api.Post("api/carwash", data, WebApiHelper.HttpMethod.Post);

                            ((Activity)mContext).RunOnUiThread(() =>
                                UserDialogs.Instance.HideLoading());

                            // On success the app goes back to the main menu. A timeout is detected
                            // by comparing the StatusCode string with the enum name
                            // RequestTimeout. Any other result only hides the indicator and shows
                            // no message.
                            if (result.isOK == true)
                            {
                                Intent intent = new Intent(mContext, typeof(MainMenuActivity));
                                // NewTask together with ClearTask clears the existing task, so the
                                // main menu starts as its only activity; the current activity is
                                // also finished.
                                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                                ((Activity)mContext).StartActivityForResult(intent, 0);

                                ((Activity)mContext).Finish();

                                ((Activity)mContext).RunOnUiThread(() =>
                                    Toast.MakeText(mContext, "Job completed successfully", ToastLength.Long).Show());
                            }
                            else if (result.StatusCode == HttpStatusCode.RequestTimeout.ToString())
                            {
                                ((Activity)mContext).RunOnUiThread(() =>
                                    Toast.MakeText(mContext, "Request timeout. Check your internet connection", ToastLength.Long).Show());
                            }
                    });
                    alertCpl.SetNeutralButton("No", (senderAlert, argss) =>
                    {
                        alertCpl.Dispose();
                    });
                    alertCpl.SetTitle("Confirmation");
                    alertCpl.Create().Show();
                };

                btnAfterImg.Click += delegate
                {
                    Intent intent = new Intent(mContext, typeof(CarWashImagesActivity));
                    // The images screen receives the id as a string, the upper-cased registration
                    // and the stage name After; the Before button below sends the same extras with
                    // Before.
                    intent.PutExtra("CarWashId", mItems[position].CarWashId.ToString());
                    intent.PutExtra("CarReg", mItems[position].Vehicle.CarReg.ToUpper());
                    intent.PutExtra("ImgState", "After");
                    mContext.StartActivity(intent);
                };

                btnBeforeImg.Click += delegate
                {
                    Intent intent = new Intent(mContext, typeof(CarWashImagesActivity));
                    intent.PutExtra("CarWashId", mItems[position].CarWashId.ToString());
                    intent.PutExtra("CarReg", mItems[position].Vehicle.CarReg.ToUpper());
                    intent.PutExtra("ImgState", "Before");
                    mContext.StartActivity(intent);
                };
                builder.SetView(dialog);
                // Not cancelable, so Back or a tap outside leaves it open; the Cancel button
                // closes it.
                builder.SetCancelable(false);
                _dialog = builder.Show();

                btnCancel.Click += delegate
                {
                    _dialog.Dismiss();
                };
            });

            row.SetOnClickListener(listener);
            return row;
        }

        /// <summary>
        /// Created once in the constructor; searches run through this object and update the list in
        /// PublishResults.
        /// </summary>
        public Filter Filter { get; private set; }

        public override void NotifyDataSetChanged()
        {
            base.NotifyDataSetChanged();
        }

        /// <summary>
        /// Bridges Android's Java click interface to a .NET Action; HandleOnClick must be set
        /// before a click arrives, or OnClick throws a NullReferenceException.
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
        /// Filters by registration against the full list and hands the results back across the Java
        /// boundary as Java objects, converting them to CarWash again when publishing.
        /// </summary>
        class CarWashListFilter : Filter
        {
            private readonly CarWashAdapter _adapter;

            public CarWashListFilter(CarWashAdapter adapter)
            {
                _adapter = adapter;
            }

            protected override Filter.FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                var returnObj = new Filter.FilterResults();
                var resultsData = new List<CarWash>();

                // Takes a snapshot of the displayed list on the first run. PublishResults later
                // replaces mItems, so searching _originalData keeps each search working on all
                // records instead of narrowing the previous result.
                if (_adapter._originalData == null)
                    _adapter._originalData = _adapter.mItems;

                // A null constraint returns empty results with no values and a count of zero.
                if (constraint == null)
                    return returnObj;

                // Case-insensitive substring match on the registration; for example the constraint
                // 'b1' matches 'AB12', and an empty constraint matches every record.
                if (_adapter._originalData != null && _adapter._originalData.Any())
                {
                    // Compare constraint to all names lower 
                    resultsData.AddRange(
                        _adapter._originalData.Where(
                            carWash => carWash.Vehicle.CarReg.ToLower().Contains(constraint.ToString().ToLower())));
                }

                // Set the Java Object values
                returnObj.Values = FromArray(resultsData.Select(r => r.ToJavaObject()).ToArray());

                returnObj.Count = resultsData.Count;

                constraint.Dispose();

                return returnObj;
            }

            protected override void PublishResults(Java.Lang.ICharSequence constraint, Filter.FilterResults results)
            {
                // Runs on the UI thread: rebuilds mItems from the Java objects, replacing the list
                // the adapter displays, then refreshes the view.
                using (var values = results.Values)
                    _adapter.mItems = values.ToArray<Java.Lang.Object>()
                        .Select(r => r.ToNetObject<CarWash>()).ToList();

                _adapter.NotifyDataSetChanged();

                // Don't do this and see GREF counts rising
                constraint.Dispose();
                results.Dispose();
            }
        }
    }
}
