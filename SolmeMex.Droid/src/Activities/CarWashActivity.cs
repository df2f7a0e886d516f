/*
 * Lists the car-wash entries stored on the phone, filters them from a search box, adds new ones
 * through a dialog and shows the server's history in a pop-up. OnCreate wires the buttons and
 * calls LoadList, which rebuilds the adapter from the local database. AddNew saves through
 * DatabaseService and then calls LoadList again. The static current field lets the nested
 * broadcast receiver reach the screen on show so it can reload the list, and OnDestroy releases
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;
using SolmeMex.Droid.Repositories;

using Acr.UserDialogs;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "CarWashActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CarWashActivity : CustomActivity
    {
        // The screen on show, reloaded by MyBroadcastReceiver when the Scheduler has synced.
        private static CarWashActivity current;
        /// <summary>
        /// LoadList rebuilds this on every call, and the search handler reads the field at each
        /// keystroke, so it always uses the newest adapter.
        /// </summary>
        private CarWashLocalAdapter adapter;
        private ListView lvList;
        private EditText txtSearch;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CarWash);

            // UserDialogs must be bound to this activity before the history handler can show its
            // loading overlay.
            UserDialogs.Init(this);
            // Set before LoadList, so any broadcast that arrives from here on reloads this
            // instance.
            current = this;

            lvList = FindViewById<ListView>(Resource.Id.lvList);
            txtSearch = FindViewById<EditText>(Resource.Id.svCarWashView);

            // Each keystroke applies the whole search text to the adapter's filter again.
            txtSearch.TextChanged += (a, c) => adapter.Filter.InvokeFilter(txtSearch.Text);
            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) => OnBackPressed();
            FindViewById<Button>(Resource.Id.btnAddNewCarWash).Click += (a, c) => AddNew();

            // History comes from the server, not the local database, so it needs a network
            // round-trip; if that fails, only an error dialog appears.
            FindViewById<Button>(Resource.Id.btnCarWashHistory).Click += async (a, c) =>
            {
                RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Please wait..."));

                // A GET to api/carwash with no body; its content is JSON for a list of car-wash
                // entries.
                var result = await new WebApiHelper().Post("api/carwash", null, WebApiHelper.HttpMethod.Get);

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                if (!result.isOK)
                {
                    ShowError("Error", "Something went wrong. Please try again");
                    return;
                }

                // A fresh list view is inflated on each tap, so each dialog shows the data just
                // fetched.
                var view = LayoutInflater.Inflate(Resource.Layout.CarWashList, null);
                view.FindViewById<ListView>(Resource.Id.itemsListview).Adapter =
                    new CarWashAdapter(this, JsonConvert.DeserializeObject<List<ModelHelper.CarWash>>(result.Content));

                // The Close button's empty handler only lets the dialog dismiss itself.
                new AlertDialog.Builder(this).SetTitle("History").SetView(view).SetNeutralButton("Close", (s, e) => { }).Show();
            };

            LoadList();
        }

        protected override void OnDestroy()
        {
            // Cleared only while it still points here, so a newer instance that has already
            // replaced it keeps its reference.
            if (current == this)
            {
                current = null;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Opens the main menu explicitly and finishes this screen rather than popping the back
        /// stack.
        /// </summary>
        public override void OnBackPressed()
        {
            StartActivity(typeof(MainMenuActivity));
            Finish();
        }

        // The entries not synced yet, newest first, through the search box's filter.
        private void LoadList()
        {
            // A new adapter replaces the old one so newly saved entries appear; sorting CreatedAt
            // in descending order puts the latest entry first.
            adapter = new CarWashLocalAdapter(this, new DatabaseService().GetCarWashes().OrderByDescending(x => x.CreatedAt).ToList());
            lvList.Adapter = adapter;

            // A new adapter starts unfiltered, so any text left in the search box is applied
            // again.
            if (txtSearch.Text.Length > 0)
            {
                adapter.Filter.InvokeFilter(txtSearch.Text);
            }
        }

        private void AddNew()
        {
            var userData = LocalData.GetUserData();
            // The location whose LocationId matches the user's car-wash setting; it is null when
            // no location matches or the user has no locations.
            var location = userData.Locations?.FirstOrDefault(x => x.LocationId == userData.UserSettings.CarWashLocationId);
            // Every code of every zone of that location, in one flat list; a missing zone or code
            // list counts as empty. The save handler indexes this list by spinner position.
            var codes = (location?.Zones ?? new List<ModelHelper.Zone>()).SelectMany(x => x.Codes ?? new List<ModelHelper.Code>()).ToList();
            var clients = userData.Clients ?? new List<ModelHelper.Client>();

            var view = LayoutInflater.Inflate(Resource.Layout.CarWashDetails, null);
            var txtReg = view.FindViewById<EditText>(Resource.Id.txtAddNewCarReg);
            var spCodes = view.FindViewById<Spinner>(Resource.Id.spCodes);
            var spClients = view.FindViewById<Spinner>(Resource.Id.spClients);
            var txtNotes = view.FindViewById<EditText>(Resource.Id.txtNotes);

            // One item per code, in the same order, reading "Name - Description", so
            // SelectedItemPosition indexes codes directly.
            spCodes.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, codes.Select(x => x.Name + " - " + x.Description).ToList());
            spClients.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, clients.Select(x => x.Name).ToList());

            // Not cancelable, so only the Cancel and Save buttons close it.
            var dialog = new AlertDialog.Builder(this).SetTitle("New entry").SetView(view).SetCancelable(false).Create();

            view.FindViewById<Button>(Resource.Id.btnCancelAddNew).Click += (a, c) => dialog.Dismiss();

            view.FindViewById<Button>(Resource.Id.btnSave).Click += (a, c) =>
            {
                // " ab12 cde " becomes "AB12 CDE", so the duplicate check and the stored value
                // share one form.
                var reg = txtReg.Text.Trim().ToUpper();
                var db = new DatabaseService();

                if (reg.Length == 0)
                {
                    Toast.MakeText(this, "Please enter registration", ToastLength.Short).Show();
                    return;
                }
                // A registration already in the local list is refused before anything is written.
                if (db.CheckCarWash(reg))
                {
                    Toast.MakeText(this, "Registration " + reg + " is already on the list", ToastLength.Short).Show();
                    return;
                }

                // SelectedItemPosition is -1 when a spinner has no items, which gives CodeId 0 and
                // a null client; with no location found, CustomerId is 0.
                var response = db.AddNewCarWash(new DatabaseService.CarWashHelper
                {
                    CreatedAt = DateTime.Now,
                    VehicleReg = reg,
                    CodeId = spCodes.SelectedItemPosition >= 0 ? codes[spCodes.SelectedItemPosition].CodeId : 0,
                    Client = spClients.SelectedItemPosition >= 0 ? clients[spClients.SelectedItemPosition].Name : null,
                    Notes = txtNotes.Text,
                    AddedBy = userData.User,
                    UserId = userData.UserId,
                    LocationId = userData.UserSettings.CarWashLocationId,
                    CustomerId = location?.Customer?.CustomerId ?? 0
                });

                // On failure the dialog stays open with what was typed, and the service's message
                // is shown.
                if (!response.Status)
                {
                    ShowError("Error", response.Message);
                    return;
                }

                // Only after a successful save does the dialog close and the list rebuild.
                dialog.Dismiss();
                LoadList();
            };

            dialog.Show();
        }

        /// <summary>
        /// On each broadcast it shows the optional "data" text and reloads the list of any open
        /// car-wash screen.
        /// </summary>
        public class MyBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                var data = intent.GetStringExtra("data");
                if (!string.IsNullOrEmpty(data))
                {
                    Toast.MakeText(context, data, ToastLength.Long).Show();
                }
                // current is null when no car-wash screen is alive, and then nothing is reloaded.
                current?.LoadList();
            }
        }
    }
}
