/*
 * Binds a list of movement records to rows that show the origin site, destination site, identifier
 * and creation time, and opens a detail dialog when a row is tapped. The dialog has three buttons:
 * one cancels the movement after a confirmation prompt, one submits it to api/movements, and one
 * closes the dialog. Before submitting, mileage and fuel level are checked when the origin site's
 * Checks require them. A successful submit goes on to a signature screen, an images screen or a
 * success alert, depending on those Checks. The context is cast to Activity throughout, so the
 * adapter must be built with an Activity.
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
    /// <summary>
    /// Position-indexed adapter over the caller's list; the list is held by reference, so the
    /// caller's later changes to it appear after the list view refreshes.
    /// </summary>
    class MovementsAdapter : BaseAdapter<ModelHelper.Movements>
    {
        private List<ModelHelper.Movements> mItems;
        private Context mContext;

        public MovementsAdapter(Context context, List<ModelHelper.Movements> items)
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
            // The position serves as the id, so ids follow the list order rather than the movement
            // records.
            return position;
        }

        public override ModelHelper.Movements this[int position]
        {
            get { return mItems[position]; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;

            // Inflates only when no recycled row is passed in; a recycled row keeps its old texts
            // until they are overwritten below.
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.list_movements_row, null, false);
            }

            TextView txtSiteFrom = row.FindViewById<TextView>(Resource.Id.lbl_movementrow_sitefrom);
            TextView txtSiteTo = row.FindViewById<TextView>(Resource.Id.lbl_movementrow_siteto);
            TextView txtIdentifier = row.FindViewById<TextView>(Resource.Id.lbl_movementrow_identyfier);
            TextView txtDate = row.FindViewById<TextView>(Resource.Id.lbl_movementrow_createdat);

            txtSiteFrom.Text = mItems[position].SiteFromStr;
            txtSiteTo.Text = mItems[position].SiteToStr;
            txtIdentifier.Text = mItems[position].Identyfier;
            // Day/month/four-digit year with a 24-hour clock, as in the pattern string; the dialog
            // below uses the same pattern.
            txtDate.Text = mItems[position].CreatedAt.ToString("dd/MM/yyyy HH:mm");

            // A new listener is made on every bind and replaces any earlier one on a recycled row,
            // so a tap always acts on the row's current position.
            LocalOnclickListener listener = new LocalOnclickListener();
            listener.HandleOnClick = () =>
            {
                // Declared before the handlers so they can capture it; builder.Show() assigns it
                // further down, and the button handlers can only run once the dialog is on screen.
                AlertDialog _dialog = null;

                AlertDialog.Builder builder = new AlertDialog.Builder(mContext);
                LayoutInflater inflater = LayoutInflater.From(mContext);
                View view = inflater.Inflate(Resource.Layout.edit_reservation_dialog, null);

                TextView txtIdentyifier = view.FindViewById<TextView>(Resource.Id.lbl_datamovement_identyfier);
                TextView txtMovementDate = view.FindViewById<TextView>(Resource.Id.lbl_datamovement_date);
                TextView txtNotes = view.FindViewById<TextView>(Resource.Id.lbl_datamovement_notes);
                // These ids are looked up in the dialog's layout, not in the list row.
                TextView txtMovementSiteFrom = view.FindViewById<TextView>(Resource.Id.lbl_movementrow_sitefrom);
                TextView txtMovementSiteTo = view.FindViewById<TextView>(Resource.Id.lbl_movementrow_siteto);

                Button btnCancelMovement = view.FindViewById<Button>(Resource.Id.btn_resevation_add);
                Button btnOk = view.FindViewById<Button>(Resource.Id.btn_resevation_ok);
                Button btnClose = view.FindViewById<Button>(Resource.Id.btn_datamovement_cancel);

                txtIdentyifier.Text = mItems[position].Identyfier;
                txtMovementDate.Text = mItems[position].CreatedAt.ToString("dd/MM/yyyy HH:mm");
                txtNotes.Text = mItems[position].Notes;
                txtMovementSiteFrom.Text = mItems[position].SiteFromStr;
                txtMovementSiteTo.Text = mItems[position].SiteToStr;     
                
                LinearLayout mileageLayout = view.FindViewById<LinearLayout>(Resource.Id.lay_datamovement_mileage);
                LinearLayout fuelLevelLayout = view.FindViewById<LinearLayout>(Resource.Id.lay_datamovement_fuellevel);

                EditText txtMileage = view.FindViewById<EditText>(Resource.Id.txt_datamovement_mileage);
                Spinner spFuelLevel = view.FindViewById<Spinner>(Resource.Id.sp_datamovement_fuellevel);

                // Both optional inputs start hidden; the Checks tests below show them only when
                // the origin site asks for them.
                mileageLayout.Visibility = ViewStates.Gone;
                fuelLevelLayout.Visibility = ViewStates.Gone;

                // Captured when the dialog opens, so both button handlers send the id of the
                // movement that was tapped.
                ModelHelper.Movements item = mItems[position];

                btnCancelMovement.Click += async delegate (object sender, EventArgs e)
                {
                    // Only result.Ok decides whether the cancel goes ahead; the entered text is
                    // not read.
                    PromptResult result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                    {
                        InputType = InputType.Name,
                        OkText = "Delete it",
                        Title = "Confirmation"
                    });

                    if (result.Ok)
                    {
                        ((Activity)mContext).RunOnUiThread(() =>
                        {
                            // Sent through RunOnUiThread so the loading indicator is shown from
                            // the UI thread.
                            UserDialogs.Instance.ShowLoading("Please wait...");
                        });

                        WebApiHelper apiClient = new WebApiHelper();
                        // A cancel request carries only the movement id and the current user's id.
                        ModelHelper.MovementsHelper newItem = new MovementsHelper();
                        newItem.Movement = new Movements();

                        newItem.Movement.MovementsId = item.MovementsId;
                        newItem.UserId = LocalData.GetUserData().UserId;

                        WebApiHelper.HttpClientResponse response =
                        await apiClient.Post("api/movements/cancel", newItem, WebApiHelper.HttpMethod.Post);

                        ((Activity)mContext).RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });

                        // When the request fails, the loading indicator is hidden, nothing else is
                        // shown, and the dialog stays open.
                        if (response.isOK)
                        {
                            _dialog.Dismiss();
                            Intent intent = new Intent(mContext, typeof(MainMenuActivity));
                            // NewTask together with ClearTask starts the main menu in a fresh task
                            // with the earlier activities cleared, and the current activity is
                            // then finished.
                            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                            ((Activity)mContext).StartActivityForResult(intent, 0);
                            ((Activity)mContext).Finish();
                        }
                    }
                };

                // Mileage input is offered, and later required, only when the origin site's Checks
                // ask for it.
                if (item.SiteFrom.Checks.isMileage)
                {
                    mileageLayout.Visibility = ViewStates.Visible;
                }

                if (item.SiteFrom.Checks.isFuelLevel)
                {
                    // The first entry is a prompt value; the submit handler rejects it by
                    // comparing the selected text with the same literal, so both must change
                    // together. The other entries are sent as text, for example "75".
                    List<String> list = new List<String>();
                    list.Add("Please select");
                    list.Add("100");
                    list.Add("75");
                    list.Add("50");
                    list.Add("20");
                    list.Add("0");

                    ArrayAdapter<String> adapter = new ArrayAdapter<String>(mContext, Resource.Layout.support_simple_spinner_dropdown_item, list);
                    adapter.SetDropDownViewResource(Resource.Layout.support_simple_spinner_dropdown_item);
                    spFuelLevel.Adapter = adapter;
                    fuelLevelLayout.Visibility = ViewStates.Visible;
                }

                // Shows the loading indicator, checks the required inputs, posts the movement and
                // then picks the next screen.
                btnOk.Click += async (sender, e) =>
                {

                    ((Activity)mContext).RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.ShowLoading("Please wait...");
                    });

                    WebApiHelper apiClient = new WebApiHelper();
                    ModelHelper.MovementsHelper newItem = new MovementsHelper();
                    newItem.Movement = new Movements();

                    newItem.Movement.MovementsId = item.MovementsId;
                    newItem.UserId = LocalData.GetUserData().UserId;

                    if (item.SiteFrom.Checks.isMileage)
                    {
                        // Trim is used only for the emptiness check; the untrimmed text is sent as
                        // Mileage, so input made only of spaces is rejected.
                        if (String.IsNullOrEmpty(txtMileage.Text.Trim()))
                        {
                            Toast.MakeText(mContext, "Please enter mileage", ToastLength.Long).Show();
                            ((Activity)mContext).RunOnUiThread(() =>
                            {
                                // Each early return hides the loading indicator shown above,
                                // because nothing later in the handler would hide it on that path.
                                UserDialogs.Instance.HideLoading();
                            });
                            return;
                        }
                        else
                        {
                            newItem.Mileage = txtMileage.Text;
                        }
                    }

                    if (item.SiteFrom.Checks.isFuelLevel)
                    {
                        // The selected item is compared by its text, so any entry other than the
                        // prompt value is accepted.
                        if (spFuelLevel.SelectedItem.ToString() == "Please select")
                        {
                            Toast.MakeText(mContext, "Please select fuel level", ToastLength.Long).Show();
                            ((Activity)mContext).RunOnUiThread(() =>
                            {
                                UserDialogs.Instance.HideLoading();
                            });
                            return;
                        }
                        else
                        {
                            newItem.FuelLevel = spFuelLevel.SelectedItem.ToString();
                        }
                    }

                    // A completion sends the movement id, the user id and, when required, mileage
                    // and fuel level.
                    WebApiHelper.HttpClientResponse result =
                    await apiClient.Post("api/movements", newItem, WebApiHelper.HttpMethod.Post);

                    ((Activity)mContext).RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });

                    // Signature takes precedence over damage when both flags are set; each branch
                    // dismisses the detail dialog first.
                    if (result.isOK)
                    {
                        _dialog.Dismiss();
                        if (item.SiteFrom.Checks.isSignature)
                        {
                            Intent intent = new Intent(mContext, typeof(MovementSignatureActivity));
                            // The whole movement record is passed to the signature screen as JSON.
                            intent.PutExtra("movement", JsonConvert.SerializeObject(mItems[position]));
                            mContext.StartActivity(intent);
                        }
                        else if (item.SiteFrom.Checks.isDamage)
                        {
                            Intent intent = new Intent(mContext, typeof(MovementImagesActivity));
                            intent.PutExtra("Id", mItems[position].MovementsId);
                            intent.PutExtra("CarReg", mItems[position].Identyfier.ToUpper());
                            // CarReg is the identifier in upper case, and State is sent as the
                            // string "1".
                            intent.PutExtra("State", "1");
                            mContext.StartActivity(intent);
                        }
                        else
                        {
                            AlertDialog.Builder alert = new AlertDialog.Builder(mContext);
                            alert.SetTitle("Success");
                            alert.SetIcon(Resource.Drawable.Icon);
                            alert.SetMessage("Movement completed");
                            alert.SetPositiveButton("Close", (x, ev) =>
                            {
                                _dialog.Dismiss();
                                Intent intent = new Intent(mContext, typeof(MainMenuActivity));
                                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                                ((Activity)mContext).StartActivityForResult(intent, 0);
                                ((Activity)mContext).Finish();
                            });
                            // From here on _dialog refers to the success alert, so the Dismiss in
                            // its Close handler acts on that alert and not on the detail dialog,
                            // which was already dismissed.
                            _dialog = alert.Show();
                        }
                    }
                    else
                    {
                        // The detail dialog stays open after a failure, so the user can press OK
                        // again.
                        Toast.MakeText(mContext, "Something went wrong.", ToastLength.Long).Show();
                    }
                };

                builder.SetView(view);
                // Not cancelable, so Back and outside touches leave the dialog open; only its
                // buttons and the handlers above close it.
                builder.SetCancelable(false);
                _dialog = builder.Show();

                btnClose.Click += (sender, e) =>
                {
                    // Closes the dialog without sending anything to the server.
                    _dialog.Dismiss();
                };

            };
            // Replaces the row's listener, so only the latest bind's closure reacts to taps.
            row.SetOnClickListener(listener);

            return row;
        }

        /// <summary>
        /// Java-side click listener that forwards OnClick to a .NET delegate; HandleOnClick must be
        /// set before the first click, because invoking a null delegate throws
        /// NullReferenceException.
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
