/*
 * Lists movements that are not yet completed, fetched from the API. The New button starts a chain
 * of bottom sheets: pick an origin site from the selectable sites, then one of its active linked
 * destinations, then enter a registration and notes. The new movement is sent with PUT and the
 * list reloads. A single sheet field holds whichever bottom sheet is current, and each step
 * dismisses the one before it.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "MovementsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MovementsActivity : CustomActivity
    {
        private ListView _lvMovements;
        /// <summary>
        /// The current bottom sheet; each step of the New flow replaces it.
        /// </summary>
        private BottomSheetDialog _sheet;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MovementsOverview);

            UserDialogs.Init(this);

            _lvMovements = FindViewById<ListView>(Resource.Id.lvMovements);

            FindViewById<Button>(Resource.Id.btnBackToMain).Click += (a, c) =>
            {
                // Back starts a new main menu and closes this list.
                StartActivity(typeof(MainMenuActivity));
                Finish();
            };

            FindViewById<Button>(Resource.Id.btnNew).Click += async (a, c) =>
            {
                UserDialogs.Instance.ShowLoading("Loading...");

                var result = await new WebApiHelper().Post("api/sites", null, WebApiHelper.HttpMethod.Get);

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                if (!result.isOK)
                {
                    ShowError("Error", "Something went wrong. Please try again");
                    return;
                }

                // Only sites flagged isFromSelectable are offered as the origin; the adapter gets
                // this same filtered list, so click positions index into it directly.
                var sites = JsonConvert.DeserializeObject<List<ModelHelper.Site>>(result.Content).Where(x => x.isFromSelectable).ToList();
                var lvFrom = ShowSiteList("Site from");
                lvFrom.Adapter = new SiteAdapter(this, sites);
                lvFrom.ItemClick += (s, e) =>
                {
                    var from = sites[e.Position];
                    // A null LinkedSites becomes an empty list, and inactive links are left out,
                    // so the "Site to" positions match the links list.
                    var links = (from.LinkedSites ?? new List<ModelHelper.SiteLink>()).Where(x => x.isActive).ToList();
                    var lvTo = ShowSiteList("Site to");
                    lvTo.Adapter = new SiteLinkAdapter(this, links);
                    // The handler captures the chosen origin and its filtered links for the
                    // registration form.
                    lvTo.ItemClick += (s2, e2) => ShowRegistration(from, links[e2.Position]);
                };
            };

            // The list loads once on creation and again after each successful save.
            LoadMovements();
        }

        private async void LoadMovements()
        {
            UserDialogs.Instance.ShowLoading("Loading...");

            var result = await new WebApiHelper().Post("api/movements", null, WebApiHelper.HttpMethod.Get);

            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            if (!result.isOK)
            {
                ShowError("Error", "Something went wrong. Please try again");
                return;
            }

            // Completed movements are dropped; every other status is listed.
            var items = JsonConvert.DeserializeObject<List<ModelHelper.Movements>>(result.Content)
                .Where(x => x.MovementStatus != ModelHelper.MovementStatus.Completed).ToList();
            _lvMovements.Adapter = new MovementsAdapter(this, items);
        }

        private ListView ShowSiteList(string title)
        {
            // Closes any sheet still open; on the first call the field is null and nothing is
            // dismissed.
            _sheet?.Dismiss();
            _sheet = new BottomSheetDialog(this);
            _sheet.SetContentView(Resource.Layout.bottom_menu_movements_list);
            _sheet.FindViewById<TextView>(Resource.Id.txt_listTitle).Text = title;
            _sheet.Show();
            return _sheet.FindViewById<ListView>(Resource.Id.lvList);
        }

        private void ShowRegistration(ModelHelper.Site from, ModelHelper.SiteLink to)
        {
            // Here the field holds the "Site to" sheet opened by ShowSiteList, which is the only
            // caller path into this method.
            _sheet.Dismiss();
            _sheet = new BottomSheetDialog(this);
            _sheet.SetContentView(Resource.Layout.bottom_menu_movements_reg);
            _sheet.FindViewById<TextView>(Resource.Id.txtFrom).Text = "From: " + from.Name;
            _sheet.FindViewById<TextView>(Resource.Id.txtTo).Text = "To: " + to.LinkedSiteName;

            var txtReg = _sheet.FindViewById<EditText>(Resource.Id.txtAddNewCarReg);
            var txtNotes = _sheet.FindViewById<EditText>(Resource.Id.txtNotes);

            _sheet.FindViewById<Button>(Resource.Id.btnSave).Click += async (a, c) =>
            {
                if (string.IsNullOrWhiteSpace(txtReg.Text))
                {
                    Toast.MakeText(this, "Please enter registration", ToastLength.Long).Show();
                    return;
                }

                // The form closes before the request is sent, so if the save fails the entered
                // values are gone and the user starts again from New.
                _sheet.Dismiss();

                UserDialogs.Instance.ShowLoading("Saving...");

                var newItem = new ModelHelper.MovementsHelper
                {
                    SiteFromId = from.SiteId,
                    SiteToId = to.LinkedSiteId,
                    UserId = LocalData.GetUserData().UserId,
                    Movement = new ModelHelper.Movements { Identyfier = txtReg.Text.Trim().ToUpper(), Notes = txtNotes.Text }
                };

                // PUT on the movements endpoint creates the record; GET on the same path lists
                // movements.
                var result = await new WebApiHelper().Post("api/movements", newItem, WebApiHelper.HttpMethod.Put);

                RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                if (result.isOK)
                {
                    Toast.MakeText(this, "Movement added", ToastLength.Long).Show();
                    // Reloading fetches the list again, so the new movement appears from the
                    // server's data.
                    LoadMovements();
                }
                else
                {
                    ShowError("Error", "Something went wrong. Please try again");
                }
            };
            _sheet.Show();
        }
    }
}
