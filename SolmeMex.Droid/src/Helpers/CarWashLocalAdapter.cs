/*
 * Binds car-wash entries to rows showing the date, the registration and the counts of before and
 * after images, and opens an action dialog when a row is tapped. From that dialog the user opens
 * the image screen for either stage, marks the entry complete, or removes it with a reason.
 * Completing and removing both restart CarWashActivity and finish the current one, so the list is
 * rebuilt rather than patched. Removing a synced entry asks the web API first and deletes the
 * local row only on success. The nested filter narrows mItems by registration while keeping the
 * unfiltered list in _originalData.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Content;
using SolmeMex.Droid.Activities;
using Plugin.Connectivity;
using Android.Runtime;
using static SolmeMex.Droid.Helpers.ModelHelper;
using static SolmeMex.Droid.Repositories.DatabaseService;
using Acr.UserDialogs;
using Android.App;
using Android.App.Job;
using System.Net;
using SolmeMex.Droid.Helpers;
using Newtonsoft.Json;
using System.Linq;
using SolmeMex.Droid.Repositories;

namespace SolmeMex.Droid.Helpers
{
    class CarWashLocalAdapter : BaseAdapter<CarWashHelper>
    {
        /// <summary>
        /// Rows currently shown. PublishResults replaces this with the filtered list, so positions
        /// refer to it and not to the full data.
        /// </summary>
        private List<CarWashHelper> mItems;
        /// <summary>
        /// Null until the first filtering run, which saves the unfiltered list here so later
        /// constraints always search all entries rather than the previous result.
        /// </summary>
        private List<CarWashHelper> _originalData;
        private Context mContext;

        public CarWashLocalAdapter(Context context, List<CarWashHelper> items)
        {
            mItems = items;
            mContext = context;
        
            // The filter is created once per adapter and keeps a reference back to it so it can
            // swap mItems.
            Filter = new CarWashListFilter(this);
        }

        public override int Count
        {
            get { return mItems.Count; }
        }

        public override long GetItemId(int position)
        {
            return mItems[position].Id;
        }

        public override CarWashHelper this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.listview_carwash, null, false);
            }

            var txtDate = row.FindViewById<TextView>(Resource.Id.carWash_date);
            // Day-first format with a 24-hour clock and two-digit day and month.
            txtDate.Text = mItems[position].CreatedAt.ToString("dd/MM/yyyy HH:mm");
            var txtVehReg = row.FindViewById<TextView>(Resource.Id.vehReg);
            txtVehReg.Text = mItems[position].VehicleReg.ToString();

            // Completed entries show the registration in green; open ones show it in black.
            if (mItems[position].Completed)
            {
                txtVehReg.SetTextColor(Android.Graphics.Color.ParseColor("#5FBA7D"));
            }
            else
            {
                txtVehReg.SetTextColor(Android.Graphics.Color.Black);
            }

            var imgBefore = row.FindViewById<TextView>(Resource.Id.carWash_imgCountBefore);
            var imgAfter = row.FindViewById<TextView>(Resource.Id.carWash_imgCountAfter);

            // Starts empty, so an entry with no image JSON reaches the completion check below with
            // zero before and zero after images.
            List<CarWashImages> images = new List<CarWashImages>();
            if (string.IsNullOrEmpty(mItems[position].Images))
            {
                imgBefore.Text = "0";
                imgAfter.Text = "0";
            }
            else
            {
                // Images holds a JSON array of image records, each counted by its ImageType. For
                // example, two 'Before' records and one 'After' record show 2 and 1. Types other
                // than these two exact, case-sensitive strings are counted in neither.
                images = JsonConvert.DeserializeObject<List<CarWashImages>>(mItems[position].Images);
                imgBefore.Text = images.Where(x => x.ImageType == "Before").Count().ToString();
                imgAfter.Text = images.Where(x => x.ImageType == "After").Count().ToString();
            }

            LocalOnclickListener listener = new LocalOnclickListener();
            // A new dialog view is inflated on every tap. The button handlers below close over
            // this tap's position and over the images list parsed in this binding.
            listener.HandleOnClick = () =>
            {
                AlertDialog _dialog = null;
                AlertDialog.Builder builder = new AlertDialog.Builder(mContext);
                LayoutInflater inflater = LayoutInflater.From(mContext);
                View view = inflater.Inflate(Resource.Layout.alert_oil_change, null);

                var txtVehRegNo = view.FindViewById<TextView>(Resource.Id.vehReg);              

                // Control ids come from the alert_oil_change layout; the before and after image
                // buttons reuse its btnStart and btnTaskVeh ids.
                var btnComplete = view.FindViewById<Button>(Resource.Id.carwash_btnComplete);
                var btnClose = view.FindViewById<ImageButton>(Resource.Id.alert_clos);
                var btnAfterImg = view.FindViewById<Button>(Resource.Id.alert_outstanding_btnTaskVeh);
                var btnBeforeImg = view.FindViewById<Button>(Resource.Id.alert_outstanding_btnStart);
                var btnRemove = view.FindViewById<Button>(Resource.Id.alert_outstanding_btnRemove);

                txtVehRegNo.Text = mItems[position].VehicleReg;

                btnComplete.Click += (a, c) =>
                {
                    // Uses the row's in-memory Completed flag, not the database copy, to refuse a
                    // second completion.
                    if(mItems[position].Completed)
                    {
                        ((Activity)mContext).RunOnUiThread(() =>
                        {
                            Toast.MakeText(mContext, "Entry already marked as completed", ToastLength.Short).Show();
                        });
                    }
                    else
                    {
                        var userData = LocalData.GetUserData();

                        // Both stages must have at least one image only when the user's settings
                        // require images. The first missing stage ends the handler before the
                        // confirmation is shown.
                        if (userData.UserSettings.isImageRequired)
                        {
                            if (images.Where(x => x.ImageType == "Before").Count() == 0)
                            {
                                ((Activity)mContext).RunOnUiThread(() =>
                                {
                                    Toast.MakeText(mContext, "'Before' images are not taken. Please take an image and try again.", ToastLength.Short).Show();
                                });

                                return;
                            }

                            if (images.Where(x => x.ImageType == "After").Count() == 0)
                            {
                                ((Activity)mContext).RunOnUiThread(() =>
                                {
                                    Toast.MakeText(mContext, "'After' images are not taken. Please take an image and try again.", ToastLength.Short).Show();
                                });

                                return;
                            }
                        }

                        AlertDialog.Builder alertCpl = new AlertDialog.Builder(mContext);
                        alertCpl.SetMessage("Do you want to complete ?");
                        alertCpl.SetPositiveButton("Yes, complete", async (senderAlert, argss) =>
                        {
                            ((Activity)mContext).RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.ShowLoading("Please wait...");
                            });

                            // Reloads the entry by id and saves it with Completed set, so its
                            // other stored fields come from the database rather than from the row
                            // object.
                            DatabaseService database = new DatabaseService();
                            int carWashid = Convert.ToInt32(mItems[position].Id);
                            CarWashHelper carWash = database.GetCarWash(carWashid);
                            carWash.Completed = true;
                            database.UpdateCarWash(carWash);

                            ((Activity)mContext).RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.HideLoading();
                            });

                            JobScheduler jobScheduler = (JobScheduler)((Activity)mContext).GetSystemService(Context.JobSchedulerService);

                            // A job is scheduled only when this app has no pending jobs at all, so
                            // an existing job of any kind prevents a second one. The new job uses
                            // id 1 and may run on any network type.
                            if (jobScheduler.AllPendingJobs.Count == 0)
                            {
                                JobInfo jobInfo = JobSchedulerHelpers.CreateJobBuilderUsingJobId<Scheduler>((Activity)mContext, 1)
                                    .SetRequiredNetworkType(NetworkType.Any)
                                    .Build();
                                jobScheduler.Schedule(jobInfo);

                            }
                            ((Activity)mContext).StartActivity(typeof(CarWashActivity));
                            ((Activity)mContext).Finish();
                        });

                        // No only drops the builder; the dialog itself closes because alert dialog
                        // buttons dismiss it by default.
                        alertCpl.SetNeutralButton("No", (senderAlert, args) =>
                        {
                            alertCpl.Dispose();
                        });

                        alertCpl.SetTitle("Confirmation");

                        var complete = alertCpl.Create();
                        complete.Show();


                    }

                };




                // The two image buttons differ only in the ImgState extra, 'After' here and
                // 'Before' below. The id is sent as a string and the registration in upper case.
                btnAfterImg.Click += (a, c) =>
                {

                    Intent intent = new Intent(mContext, typeof(CarWashImagesActivity));
                    intent.PutExtra("CarWashId", mItems[position].Id.ToString());
                    intent.PutExtra("CarReg", mItems[position].VehicleReg.ToUpper());
                    intent.PutExtra("ImgState", "After");
                    mContext.StartActivity(intent);
                };

                btnBeforeImg.Click += (a, c) =>
                {
                    Intent intent = new Intent(mContext, typeof(CarWashImagesActivity));
                    intent.PutExtra("CarWashId", mItems[position].Id.ToString());
                    intent.PutExtra("CarReg", mItems[position].VehicleReg.ToUpper());
                    intent.PutExtra("ImgState", "Before");
                    mContext.StartActivity(intent);
                };

                btnRemove.Click += async (a, c) =>
                {
                    AlertDialog.Builder alertCpl = new AlertDialog.Builder(mContext);
                    // Removal needs a reason typed into this separate, non-cancelable dialog,
                    // inflated with the same inflater as the action dialog.
                    View alertremarkView = inflater.Inflate(Resource.Layout.textbox_remark, null);

                    var txtNote = alertremarkView.FindViewById<TextView>(Resource.Id.textboxRemark_text);
                    var btnCancel = alertremarkView.FindViewById<Button>(Resource.Id.textboxRemark_btnCancel);
                    var btnSave = alertremarkView.FindViewById<Button>(Resource.Id.textboxRemark_btnOk);

                    AlertDialog remarkDialog = null;

                    btnCancel.Click += (r, s) =>
                    {
                        alertCpl.Dispose();
                        remarkDialog?.Dismiss();
                    };

                    btnSave.Click += async (t, v) =>
                    {
                        // Only exactly empty text is rejected; a reason made of spaces passes.
                        if (txtNote.Text != string.Empty)
                        {
                            ((Activity)mContext).RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.ShowLoading("Please wait...");
                            });

                            DatabaseService database = new DatabaseService();
                            int carWashid = Convert.ToInt32(mItems[position].Id);
                            CarWashHelper carWash = database.GetCarWash(carWashid);
                            int syncedcarwashid = carWash.SyncedCarWashId;

                            // Short-circuit: a synced entry (SyncedCarWashId above zero) skips
                            // local deletion here, so data is true and the API call below decides.
                            // An unsynced entry is deleted at once, and data holds RemoveCarWash's
                            // result.
                            var data = syncedcarwashid > 0 || database.RemoveCarWash(carWashid);

                            // Since data is always true when syncedcarwashid is above zero, this
                            // branch runs exactly for synced entries.
                            if (data && syncedcarwashid > 0)
                            {
                                //call api.
                                WebApiHelper http = new WebApiHelper();

                                // The reason is URL-escaped so spaces and symbols survive in the
                                // query string; for example, 'broken pump' is sent as
                                // broken%20pump.
                                var response = await http.Post($"api/carwash/remove?id={syncedcarwashid}&note=" + Uri.EscapeDataString(txtNote.Text), null, WebApiHelper.HttpMethod.Post);

                                ((Activity)mContext).RunOnUiThread(() =>
                                {
                                    UserDialogs.Instance.HideLoading();
                                });

                                // StatusCode is a string, so a timeout is recognised by comparing
                                // it with the enum's name text. Any other failure gets the generic
                                // retry message.
                                if (response.isOK)
                                {
                                    // The local row is deleted only after the server accepted the
                                    // removal, so a failed request leaves the entry in the list
                                    // for another try.
                                    database.RemoveCarWash(carWashid);
                                    Intent intent = new Intent(mContext, typeof(CarWashActivity));
                                    // NewTask with ClearTask clears any existing task before
                                    // CarWashActivity starts.
                                    intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                                    ((Activity)mContext).StartActivityForResult(intent, 0);
                                    ((Activity)mContext).Finish();

                                    ((Activity)mContext).RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(mContext, "Entry has been removed", ToastLength.Short).Show();
                                    });
                                }
                                else if (response.StatusCode == HttpStatusCode.RequestTimeout.ToString())
                                {
                                    ((Activity)mContext).RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(mContext, "Request timeout. Check your internet connection", ToastLength.Short).Show();
                                    });
                                }
                                else
                                {
                                    ((Activity)mContext).RunOnUiThread(() =>
                                    {
                                        Toast.MakeText(mContext, "Entry could not be removed. Please try again", ToastLength.Short).Show();
                                    });
                                }

                            }
                            else
                            {
                                ((Activity)mContext).RunOnUiThread(() =>
                                {
                                    // Reached for every entry whose syncedcarwashid is zero or
                                    // less, after its local RemoveCarWash call.
                                    UserDialogs.Instance.HideLoading();
                                });

                                ((Activity)mContext).RunOnUiThread(() =>
                                {
                                    Toast.MakeText(mContext, "Entry has been removed", ToastLength.Short).Show();
                                });

                                ((Activity)mContext).StartActivity(typeof(CarWashActivity));
                                ((Activity)mContext).Finish();
                            }

                        }
                        else
                        {
                            ((Activity)mContext).RunOnUiThread(() =>
                            {
                                Toast.MakeText(mContext, "Please enter reason", ToastLength.Short).Show();
                            });

                            // On an empty reason the dialog stays open, focus returns to the text
                            // box and the keyboard is forced open.
                            txtNote.RequestFocus();
                            Android.Views.InputMethods.InputMethodManager ipm = (Android.Views.InputMethods.InputMethodManager)mContext.GetSystemService(Context.InputMethodService);
                            ipm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.None);
                        }


                    };

                    alertCpl.SetView(alertremarkView);
                    alertCpl.SetCancelable(false);
                    remarkDialog = alertCpl.Create();
                    remarkDialog.Show();
                };

                builder.SetView(view);
                builder.SetCancelable(false);
                // Show returns the dialog stored in _dialog. The close handler is attached
                // afterwards and dismisses only this action dialog.
                _dialog = builder.Show();

                btnClose.Click += (a, c) =>
                {
                    _dialog.Dismiss();
                };



            };

            // Reassigned on every bind, so a recycled row opens the dialog for its current
            // position.
            row.SetOnClickListener(listener);


            return row;
        }

        public Filter Filter { get; private set; }

        public override void NotifyDataSetChanged()
        {
            // notify dataset changed
            base.NotifyDataSetChanged();
        }

        /// <summary>
        /// Wraps an Action for Android's click interface. HandleOnClick must be assigned before a
        /// click, since OnClick invokes it unconditionally.
        /// </summary>
        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public void OnClick(View v)
            {
                HandleOnClick();
            }
            public Action HandleOnClick { get; set; }
        }
        //filter
        private class CarWashListFilter : Filter
        {
            private readonly CarWashLocalAdapter _adapter;

            /// <summary>
            /// Constructs a new CarWashListFilter
            /// </summary>
            /// <param name="adapter">Adapter.</param>
            public CarWashListFilter(CarWashLocalAdapter adapter)
            {
                _adapter = adapter;
            }

            /// <summary>
            /// Performs the filtering
            /// </summary>
            /// <returns>The filtering.</returns>
            /// <param name="constraint">Constraint.</param>
            protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
            {
                // create a FilterResult object
                var returnObj = new FilterResults();
                // create a list to store the filtered values
                var filteredResults = new List<CarWashHelper>();
                // store the original values in the orgininalData variable
                if (_adapter._originalData == null)
                {
                    // Captured once, on the first run. PublishResults later replaces mItems with
                    // new lists, but _originalData keeps pointing to the full list.
                    _adapter._originalData = _adapter.mItems;
                }
                if (constraint == null)
                {
                    // A null constraint returns a result with Values and Count left unset.
                    return returnObj;
                }
                // Case-insensitive substring match on VehicleReg: for example, constraint 'ab1'
                // keeps 'XAB12' but not 'XA1B'. An empty constraint keeps every entry.
                if (_adapter._originalData != null && _adapter._originalData.Any())
                {
                    // perform the filter operation on the list and add the results to the filteredResults list
                    filteredResults.AddRange(_adapter._originalData.Where(carWash => carWash.VehicleReg.ToLower().Contains(constraint.ToString().ToLower())));
                }
                // set the filtered values
                returnObj.Values = FromArray(filteredResults.Select(r => r.ToJavaObject()).ToArray());
                // set the count
                returnObj.Count = filteredResults.Count;
                // Releases the managed wrapper of the Java constraint after its text has been
                // read.
                constraint.Dispose();
                return returnObj;
            }

            /// <summary>
            /// Publishes the results
            /// </summary>
            /// <param name="constraint">Constraint.</param>
            /// <param name="results">Results.</param>
            protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
            {
                // The Java results are converted back into CarWashHelper objects and replace
                // mItems, so Count and GetView show only the matches until the next filter run.
                using (var values = results.Values)
                    _adapter.mItems = values.ToArray<Java.Lang.Object>()
                        .Select(r => r.ToNetObject<CarWashHelper>()).ToList();

                // refresh the list with filtered data
                _adapter.NotifyDataSetChanged();

                constraint.Dispose();
                results.Dispose();

            }
        }
    }
}
