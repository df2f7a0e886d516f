/*
 * Shows one worksheet, passed in as JSON under the "Worksheet" argument, in read-only TextViews
 * and fills a parallel set of EditTexts with the same values; linearLayoutLeft and
 * linearLayoutRight hold the two sets, and buttons swap which one is visible. Saving copies the
 * edit fields into the shared _worksheet, posts it to the web API, and replaces this fragment with
 * a fresh instance. That instance is built from the server's response on success, or from a JSON
 * snapshot taken before the edits on failure. The complete button opens a bottom sheet whose
 * confirm action posts to the completion endpoint and returns to the overview activity. Dates are
 * written and parsed with fixed invariant-culture patterns, so the text in the date fields must
 * keep that shape for saving to work.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Acr.UserDialogs;
using SolmeMex.Droid.Helpers;
using Newtonsoft.Json;
using static SolmeMex.Droid.Helpers.WebApiHelper;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Fragments
{
    /// <summary>
    /// Fragment that displays a worksheet and lets the user edit it or mark it complete; it is
    /// recreated rather than refreshed after each save.
    /// </summary>
    public class WorksheetDetailsFragment : Fragment
    {

        /// <summary>
        /// Set only in OnCreateView from Arguments and then read straight away, so the fragment
        /// must be given a "Worksheet" string argument. The save handler changes this instance in
        /// place.
        /// </summary>
        Worksheet _worksheet;
        /// <summary>
        /// Read once when the fragment is constructed; its UserId goes with every post made here.
        /// </summary>
        private ModelHelper.UserDataResponse UserData = LocalData.GetUserData();
        /// <summary>
        /// A new dialog is stored here on each tap of the complete button, so the cancel and quote
        /// handlers dismiss the sheet that is currently showing.
        /// </summary>
        private BottomSheetDialog _bottomDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager adds the returned view; container
            // only supplies the layout parameters.
            var view = inflater.Inflate(Resource.Layout.FragWorksheetDetailsFragment, container, false);

            // The JSON comes either from the caller or from the save handler below, which passes
            // the server response or the pre-edit snapshot.
            if(Arguments != null)
            {
                var data = Arguments.GetString("Worksheet");
                _worksheet = JsonConvert.DeserializeObject<Worksheet>(data);

            }

            var txtEquipment = view.FindViewById<TextView>(Resource.Id.txtEquipmentWorksheet);
            var txtCustomer = view.FindViewById<TextView>(Resource.Id.txtCustomerWorksheet);
            var txtAddress = view.FindViewById<TextView>(Resource.Id.txtAddressWoksheet);
            var txtDescription = view.FindViewById<TextView>(Resource.Id.txtDescriptionWorksheet);
            var btnWorksheetComplete = view.FindViewById<ImageButton>(Resource.Id.btnWorksheetComplete);
            var txtContact = view.FindViewById<TextView>(Resource.Id.txtContactWorksheet);
            var txtType = view.FindViewById<TextView>(Resource.Id.txtJobTypeWorksheet);
            var txtStartTime = view.FindViewById<TextView>(Resource.Id.txtStartTimeWorksheet);
            var txtEndTime = view.FindViewById<TextView>(Resource.Id.txtFinishTimeWorksheet);
            var txtTravelTime = view.FindViewById<TextView>(Resource.Id.txtTravelTimeWorksheet);
            var txtReference = view.FindViewById<TextView>(Resource.Id.txtReferenceWorksheet);
            var txtPO = view.FindViewById<TextView>(Resource.Id.txtPOWorksheet);
            var txtNextService = view.FindViewById<TextView>(Resource.Id.txtNextServiceWorksheet);

            var txtEditDescription = view.FindViewById<EditText>(Resource.Id.txtEditDescriptionWorksheet);
            var txtEditEquipment = view.FindViewById<EditText>(Resource.Id.txtEditEquipmentWorksheet);
            var txtEditCustomer = view.FindViewById<EditText>(Resource.Id.txtEditCustomerWorksheet);
            var txtEditAddress = view.FindViewById<EditText>(Resource.Id.txtEditAddressWorksheet);
            var txtEditType = view.FindViewById<EditText>(Resource.Id.txtEditTypeWorksheet);
            var txtEditPO = view.FindViewById<EditText>(Resource.Id.txtEditPOWorksheet);
            var txtEditReference = view.FindViewById<EditText>(Resource.Id.txtEditReferenceWorksheet);
            var txtEditNextService = view.FindViewById<EditText>(Resource.Id.txtEditNextServiceWorksheet);
            var txtEditStarttime = view.FindViewById<EditText>(Resource.Id.txtEditStarttimeWorksheet);
            var txtEditFinishtime = view.FindViewById<EditText>(Resource.Id.txtEditFinishtimeWorksheet);
            var txtEditTravelTime = view.FindViewById<EditText>(Resource.Id.txtEditTravelTimeWorksheet);

     
            txtEquipment.Text = _worksheet.Equipment;
            txtCustomer.Text = _worksheet.Customer;
            // The display joins address and postcode with a space. The edit field below gets
            // Address alone, so saving does not fold the postcode into Address.
            txtAddress.Text = _worksheet.Address + " " + _worksheet.Postcode;
            txtDescription.Text = _worksheet.Description;
            txtContact.Text = _worksheet.ContactTel + " " + _worksheet.Contact;
            txtType.Text = _worksheet.JobType;
            // Formatted with the same "dd/MM/yyyy HH:mm" invariant pattern that ParseExact uses on
            // save. When there is no value, the edit field stays empty and saving leaves StartTime
            // untouched.
            if(_worksheet.StartTime.HasValue)
            {
                txtStartTime.Text = _worksheet.StartTime.Value.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                txtEditStarttime.Text = txtStartTime.Text;
            }

            if(_worksheet.FinishTime.HasValue)
            {
                txtEndTime.Text = _worksheet.FinishTime.Value.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                txtEditFinishtime.Text = txtEndTime.Text;
            }

            // Uses the current culture, as does Convert.ToDecimal on save, so the displayed number
            // parses back the same way on the same device.
            txtTravelTime.Text = _worksheet.TravelTime.ToString();
            txtReference.Text = _worksheet.Reference;
            txtPO.Text = _worksheet.PO;
            // Date only, matching the "dd/MM/yyyy" pattern parsed on save.
            if (_worksheet.NextService.HasValue)
            {
                txtNextService.Text = _worksheet.NextService.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                txtEditNextService.Text = txtNextService.Text;
            }

            var imgBtnEditNextService = view.FindViewById<ImageView>(Resource.Id.imgBtnEditNextService);
            var imgBtnEditStarttime = view.FindViewById<ImageView>(Resource.Id.imgBtnEditStarttime);
            var imgBtnEditFinishtime = view.FindViewById<ImageView>(Resource.Id.imgBtnEditFinishtime);

            // Only dates from today onward can be picked. The field changes only when the user
            // confirms, because a cancelled prompt leaves result.Ok false.
            imgBtnEditNextService.Click += (a, c) =>
            {
                UserDialogs.Instance.DatePrompt(new DatePromptConfig
                {
                    Title = "Select next service date",
                    MinimumDate = DateTime.Now,
                    OnAction = (result) =>
                    {
                        if (result.Ok)
                            txtEditNextService.Text = result.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    },
                    IsCancellable = true
                });
            };
            // Asks for a date and then a time. Both prompts are non-cancellable, so date.Value and
            // time.Value are read without checks. Dates up to seven days in the past are allowed,
            // and the time picker starts at LocalData.GetGMTDateTime()'s time of day.
            imgBtnEditStarttime.Click += async (a, c) =>
            {

                var date = await UserDialogs.Instance.DatePromptAsync(new DatePromptConfig
                {
                    Title = "Select next service date",
                    SelectedDate = DateTime.Now,
                    MinimumDate = DateTime.Now.AddDays(-7),
                    IsCancellable = false

                });

                var time = await UserDialogs.Instance.TimePromptAsync(new TimePromptConfig
                {
                    Title = "Select Start time",
                    SelectedTime = LocalData.GetGMTDateTime().TimeOfDay,
                    Use24HourClock = true,
                    IsCancellable = false

                });

                // Hours are padded by hand and minutes with "00" so the text fits "dd/MM/yyyy
                // HH:mm" for ParseExact. For example, 9 h 5 min gives "… 09:05" and 14 h 30 min
                // gives "… 14:30".
                if (time.Value.Hours < 10)
                    txtEditStarttime.Text = date.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " 0" + time.Value.Hours.ToString() + ":" + time.Value.Minutes.ToString("00");
                else
                    txtEditStarttime.Text = date.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " " + time.Value.Hours.ToString() + ":" + time.Value.Minutes.ToString("00");

            };
            // Same two-step date and time prompt as the start time, writing to the finish-time
            // field.
            imgBtnEditFinishtime.Click += async (a, c) =>
            {

                var date = await UserDialogs.Instance.DatePromptAsync(new DatePromptConfig
                {
                    Title = "Select next service date",
                    SelectedDate = DateTime.Now,
                    MinimumDate = DateTime.Now.AddDays(-7),
                    IsCancellable = false

                });

                var time = await UserDialogs.Instance.TimePromptAsync(new TimePromptConfig
                {
                    Title = "Select Start time",
                    SelectedTime = LocalData.GetGMTDateTime().TimeOfDay,
                    Use24HourClock = true,
                    IsCancellable = false

                });

                // Same padding as the start time. A time of 7:00 becomes "… 07:00".
                if (time.Value.Hours < 10)
                    txtEditFinishtime.Text = date.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " 0" + time.Value.Hours.ToString() + ":" + time.Value.Minutes.ToString("00");
                else
                    txtEditFinishtime.Text = date.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + " " + time.Value.Hours.ToString() + ":" + time.Value.Minutes.ToString("00");

            };
            // Seeds the edit fields from the displayed text, so an unchanged field saves back the
            // value it was shown with.
            txtEditDescription.Text = txtDescription.Text;
            txtEditEquipment.Text = txtEquipment.Text;
            txtEditCustomer.Text = txtCustomer.Text;
            txtEditAddress.Text = _worksheet.Address;
            txtEditType.Text = txtType.Text;
            txtEditPO.Text = txtPO.Text;
            txtEditReference.Text = txtReference.Text;
            txtEditTravelTime.Text = txtTravelTime.Text;
        
            
            

            // Leaves the details screen by starting the overview activity and finishing the
            // current one.
            var btnClose = view.FindViewById<ImageView>(Resource.Id.imgBtnCloseDetails);
            btnClose.Click += (a, c) =>
            {

                Activity.StartActivity(typeof(SolmeMex.Droid.Activities.WorksheetOverviewActivity));
                Activity.Finish();     
            };

            // The bottom sheet and its views are built anew on every tap, so each tap attaches its
            // handlers to fresh views.
            btnWorksheetComplete.Click += (a, c) =>
            {

                _bottomDialog = new BottomSheetDialog(Activity);
                _bottomDialog.SetContentView(Resource.Layout.BottomViewWorksheetActions);

                var btnConfirmCompleteWorksheet = _bottomDialog.FindViewById<TextView>(Resource.Id.btnConfirmComleteWorksheetBottom);
                var btnCancelCompleteWorksheet = _bottomDialog.FindViewById<TextView>(Resource.Id.btnDeclineCompleteWorksheetBottom);
                var btnRequestQuote = _bottomDialog.FindViewById<TextView>(Resource.Id.btnRequestQuote);


                // Posts only the worksheet id and user id to the completion endpoint. On success
                // the user is sent back to the overview. On failure, or on an exception, the
                // loading dialog closes and a toast appears.
                btnConfirmCompleteWorksheet.Click += async (o, r) =>
                {
                    try
                    {
                        // Dialog and toast calls are marshalled with RunOnUiThread, so they reach
                        // the main thread wherever the code after the await resumes.
                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.ShowLoading("Please wait");
                        });

                        var wh = new WebApiHelper();
                        var header = new WorksheetHelper();
                        header.WorksheetId = _worksheet.WorksheetId;
                        header.UserId = UserData.UserId;

                        var res = await wh.Post("/api/worksheet/complete", header, HttpMethod.Post);

                        if (res.isOK)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.HideLoading();
                            });
                            // The new activity is started before this one finishes. The toast uses
                            // Activity, which is still referenced after Finish.
                            Activity.StartActivity(typeof(SolmeMex.Droid.Activities.WorksheetOverviewActivity));
                            Activity.Finish();
                            Activity.RunOnUiThread(() =>
                            {
                                    Toast.MakeText(Activity, "Worksheet completed", ToastLength.Long).Show();
                            });
                        }
                        else
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.HideLoading();
                            });
                            Activity.RunOnUiThread(() =>
                            {
                                Toast.MakeText(Activity, "Something went wrong", ToastLength.Long).Show();
                            });
                        }

                    }
                    catch (Exception ex)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });
                        Activity.RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "Something went wrong.", ToastLength.Long).Show();
                        });
                    }

                    
                };
                // Dismisses the sheet, hides linearLayoutLeft, shows linearLayoutRight, and makes
                // the complete button invisible while keeping its space in the layout.
                btnCancelCompleteWorksheet.Click += (o, r) =>
                {
                    _bottomDialog.Dismiss();
                    var layoutEdit = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutRight);
                    var layoutDetails = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutLeft);
                    layoutDetails.Visibility = ViewStates.Gone;
                    layoutEdit.Visibility = ViewStates.Visible;
                    btnWorksheetComplete.Visibility = ViewStates.Invisible;
                };
                // Only closes the sheet; no request is sent.
                btnRequestQuote.Click += (o, r) =>
                {
                    _bottomDialog.Dismiss();
                    
                };

                _bottomDialog.Show();

            };
            var btnEditWorksheetDetails = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutBtnEdit);
            var btnSaveDescription = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutBtnSave);

            // The reverse of the cancel action: it hides linearLayoutRight, shows
            // linearLayoutLeft, and shows the complete button again.
            btnEditWorksheetDetails.Click += (a, c) =>
            {
                var layoutEdit = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutRight);
                var layoutDetails = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutLeft);
                layoutEdit.Visibility = ViewStates.Gone;
                layoutDetails.Visibility = ViewStates.Visible;
                btnWorksheetComplete.Visibility = ViewStates.Visible;

            };

            // Copies the edit fields into _worksheet, posts it, and in both outcomes swaps in a
            // new instance of this fragment in frameLayoutFragWorksheetDetails. Exceptions from
            // parsing or from the post are caught and shown as a toast.
            btnSaveDescription.Click += async (a, c) =>
            {
               

                try
                {
                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.ShowLoading("Please wait");
                    });

                 
                    var wh = new WebApiHelper();
                    var header = new WorksheetHelper();

                    // Snapshot taken before any field is changed, so the failure branch can
                    // rebuild the screen with the pre-edit values.
                    string originalWorksheet = JsonConvert.SerializeObject(_worksheet);
                    _worksheet.Description = txtEditDescription.Text;
                    _worksheet.Customer = txtEditCustomer.Text;
                    _worksheet.Address = txtEditAddress.Text;
                    _worksheet.Equipment = txtEditEquipment.Text;
                    _worksheet.JobType = txtEditType.Text;
                    // Empty or non-numeric text makes Convert.ToDecimal throw, and the catch below
                    // turns that into the "Something went wrong." toast.
                    _worksheet.TravelTime = Convert.ToDecimal(txtEditTravelTime.Text);
                    // When isRequested is true, edits to PO and Reference are ignored and the
                    // existing values are sent.
                    if (!_worksheet.isRequested)
                    {
                        _worksheet.PO = txtEditPO.Text;
                        _worksheet.Reference = txtEditReference.Text;
                    }

                   
        

                    // Empty fields are skipped so that unset times stay null. Non-empty text must
                    // match the pattern exactly, or ParseExact throws into the catch.
                    if(!string.IsNullOrEmpty(txtEditStarttime.Text))
                    {
                        var date = DateTime.ParseExact(txtEditStarttime.Text,"dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                        _worksheet.StartTime = date;
                    }

                    if (!string.IsNullOrEmpty(txtEditFinishtime.Text))
                    {
                        var date = DateTime.ParseExact(txtEditFinishtime.Text, "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
                        _worksheet.FinishTime = date;
                    }

                    // Parsed with the date-only pattern that the next-service picker writes.
                    if(!string.IsNullOrEmpty(txtEditNextService.Text))

                    {
                        var date = DateTime.ParseExact(txtEditNextService.Text,"dd/MM/yyyy", CultureInfo.InvariantCulture);
                        _worksheet.NextService = date;
                    }


                    // The full edited worksheet is sent together with its id and the user id.
                    header.Worksheet = _worksheet;
                    header.WorksheetId = _worksheet.WorksheetId;
                    header.UserId = UserData.UserId;
                    var res = await wh.Post("/api/worksheet", header, HttpMethod.Post);

                    // On success, res.Content becomes the new fragment's argument, so the response
                    // body must deserialize as a Worksheet in OnCreateView.
                    if (res.isOK)
                    {
                        Fragment frag = null;
                        var bundle = new Bundle();
                        bundle.PutString("Worksheet", res.Content);
                        // The fragment is created by its Java class name and given the bundle
                        // before the transaction commits.
                        frag = WorksheetDetailsFragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetDetailsFragment)).Name);
                        frag.Arguments = bundle;

                        var transaction = FragmentManager.BeginTransaction();
                        transaction.Replace(Resource.Id.frameLayoutFragWorksheetDetails, frag);
                        transaction.Commit();
                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });
                    }
                    else
                    {
                        // On failure, the new fragment is built from originalWorksheet, so the
                        // edits vanish from the screen. This branch shows no toast.
                        Fragment frag = null;
                        var bundle = new Bundle();
                        bundle.PutString("Worksheet", originalWorksheet);
                        frag = WorksheetDetailsFragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetDetailsFragment)).Name);
                        frag.Arguments = bundle;

                        var transaction = FragmentManager.BeginTransaction();
                        transaction.Replace(Resource.Id.frameLayoutFragWorksheetDetails, frag);
                        transaction.Commit();
                        Activity.RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });
                    }


                    
                } 
                catch (Exception ex)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });
                    Activity.RunOnUiThread(() =>
                    {
                        Toast.MakeText(Activity, "Something went wrong.", ToastLength.Long).Show();
                    });
                }

            };
            // Runs before any click handler can fire, so every later UserDialogs.Instance call
            // finds the library initialised with this activity.
            UserDialogs.Init(Activity);
            return view;
        }

        /// <summary>
        /// Posts the current _worksheet with the user id but no WorksheetId. It returns true only
        /// when the response reports isOK, and false otherwise.
        /// </summary>
        private async Task<bool> UpdateWorksheet()
        {
            bool output = false;

            var wh = new WebApiHelper();
            var header = new WorksheetHelper();
            header.Worksheet = _worksheet;
            header.UserId = UserData.UserId;
            // The path here has no leading slash, unlike the two paths posted in OnCreateView.
            var res = await wh.Post("api/worksheet", header, HttpMethod.Post);

            if(res.isOK)
            {
                output = true;
            }

            return output;
        }

    }
}
