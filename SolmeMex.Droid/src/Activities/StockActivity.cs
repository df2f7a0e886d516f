/*
 * Uses one list view for two levels: the locations held in the stored user data, and the stock at
 * a chosen location fetched from the API. The _location field records the level, with null meaning
 * locations. At stock level a New button opens a form that builds a stock record from a
 * registration, a code drawn from any zone of the location, and an optional client. The form PUTs
 * the record and then opens the image screen with the returned id. Back from stock level returns
 * to locations; back from locations goes to the main menu.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "StockActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class StockActivity : CustomActivity
    {
        /// <summary>
        /// Read once in OnCreate; later changes to the stored user data are not seen here.
        /// </summary>
        private UserDataResponse _userData;
        /// <summary>
        /// Null while locations are shown; set only after a stock load succeeds.
        /// </summary>
        private Location _location;
        private ListView _lvLookup;
        private TextView _txtLocation;
        private Button _btnNew;
        /// <summary>
        /// Keeps the new-stock dialog so the save handler can close it after a successful PUT.
        /// </summary>
        private AlertDialog _dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.StockLookupList);

            UserDialogs.Init(this);

            _userData = LocalData.GetUserData();
            _lvLookup = FindViewById<ListView>(Resource.Id.lvLookupView);
            _txtLocation = FindViewById<TextView>(Resource.Id.txtLocation);
            _btnNew = FindViewById<Button>(Resource.Id.btnNew);

            // Location rows have no click of their own; stock rows open their details dialog themselves.
            _lvLookup.ItemClick += (a, c) =>
            {
                if (_lvLookup.Adapter is LocationAdapter locations)
                {
                    // Clicks are acted on only while the location adapter is attached, so the row
                    // position maps to a location.
                    LoadStock(locations[c.Position]);
                }
            };
            _btnNew.Click += (a, c) => NewStock();

            ShowLocations();
        }

        private void ShowLocations()
        {
            // Resetting the location tells OnBackPressed that the next back press leaves the
            // screen.
            _location = null;
            _txtLocation.Text = "Locations";
            _btnNew.Visibility = ViewStates.Gone;
            // A null Locations list shows as empty instead of throwing.
            _lvLookup.Adapter = new LocationAdapter(this, _userData.Locations ?? new List<Location>());
        }

        private async void LoadStock(Location location)
        {
            UserDialogs.Instance.ShowLoading("Loading...");

            var webapi = new WebApiHelper();
            var result = await webapi.Post("api/stock?locationId=" + location.LocationId, null, WebApiHelper.HttpMethod.Get);

            RunOnUiThread(() =>
            {
                UserDialogs.Instance.HideLoading();
            });

            if (!result.isOK)
            {
                RunOnUiThread(() => ShowError("Error", "Something went wrong. Please try again"));
                return;
            }

            var stock = JsonConvert.DeserializeObject<List<Stock>>(result.Content);
            // The level changes only after a successful load, so on error the view stays on
            // locations.
            _location = location;
            _txtLocation.Text = location.Name;
            _btnNew.Visibility = ViewStates.Visible;
            _lvLookup.Adapter = new StockLookupAdapter(this, stock);
            // An empty result still switches to stock level, so the New button can add the first
            // item.
            if (stock.Count == 0)
            {
                Toast.MakeText(this, "No stock at this location", ToastLength.Long).Show();
            }
        }

        private void NewStock()
        {
            // A local copy keeps the save handler tied to this location even if _location changes
            // while the dialog is open.
            var location = _location;
            // Codes from all zones are flattened in order, and the spinner index maps into this
            // list: zone A with [X, Y] and zone B with [Z] give positions 0, 1 and 2 for X, Y and
            // Z.
            var codes = (location.Zones ?? new List<Zone>()).SelectMany(x => x.Codes ?? new List<Code>()).ToList();
            var clients = _userData.Clients ?? new List<Client>();

            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            View formView = LayoutInflater.Inflate(Resource.Layout.Stock, null);
            var txtCarReg = formView.FindViewById<EditText>(Resource.Id.txtCarReg);
            var spCodes = formView.FindViewById<Spinner>(Resource.Id.spCodes);
            var spClients = formView.FindViewById<Spinner>(Resource.Id.spClients);
            var txtNote = formView.FindViewById<EditText>(Resource.Id.txtStockNote);

            // Each spinner entry reads "Name - Description", in the same order as the codes list.
            spCodes.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, codes.Select(x => x.Name + " - " + x.Description).ToArray());
            spClients.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, clients.Select(x => x.Name).ToArray());

            formView.FindViewById<Button>(Resource.Id.btnSave).Click += async (a, c) =>
            {
                if (string.IsNullOrWhiteSpace(txtCarReg.Text))
                {
                    Toast.MakeText(this, "Please enter registration", ToastLength.Long).Show();
                    return;
                }
                // A spinner with no entries reports position -1, so a location without codes
                // cannot be saved.
                if (spCodes.SelectedItemPosition < 0)
                {
                    Toast.MakeText(this, "Please select a code", ToastLength.Long).Show();
                    return;
                }

                var stock = new Stock
                {
                    Vehicle = new Vehicles { CarReg = txtCarReg.Text.Trim().ToUpper() },
                    LocationId = location.LocationId,
                    Code = codes[spCodes.SelectedItemPosition],
                    Client = spClients.SelectedItemPosition >= 0 ? clients[spClients.SelectedItemPosition] : null,
                    Notes = txtNote.Text
                };

                UserDialogs.Instance.ShowLoading("Saving...");

                var webapi = new WebApiHelper();
                var result = await webapi.Post("api/stock", stock, WebApiHelper.HttpMethod.Put);

                RunOnUiThread(() =>
                {
                    UserDialogs.Instance.HideLoading();
                });

                if (!result.isOK)
                {
                    RunOnUiThread(() => ShowError("Error", "Something went wrong. Please try again"));
                    return;
                }

                _dialog.Dismiss();
                var intent = new Intent(this, typeof(StockImagesActivity));
                // The response body is taken as the new id with surrounding quotes removed, for
                // example "\"abc\"" becomes abc.
                intent.PutExtra("StockId", result.Content.Trim().Trim('"'));
                intent.PutExtra("CarReg", stock.Vehicle.CarReg);
                // The image screen starts with an empty list serialised as JSON.
                intent.PutExtra("ImgList", JsonConvert.SerializeObject(new List<ImageItem>()));
                StartActivity(intent);
                Finish();
            };

            alert.SetTitle("New stock at " + location.Name);
            alert.SetView(formView);
            // Cancel only closes the dialog; nothing is sent.
            alert.SetNegativeButton("Cancel", (a, c) => { });
            _dialog = alert.Show();
        }

        public override void OnBackPressed()
        {
            // At stock level, back returns to the location list instead of leaving the screen.
            if (_location != null)
            {
                ShowLocations();
                return;
            }
            StartActivity(typeof(MainMenuActivity));
            Finish();
        }
    }
}
