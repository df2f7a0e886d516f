/*
 * Binds a list of Stock records to rows of the AddAssetItem layout. Each row shows the creation
 * time, the number of images, how many of the two signatures are present, and the code name. Each
 * row also gets a click listener whose closure captures the row's position. A click opens an alert
 * dialog with client, code, location, zone, notes and vehicle details. Location and zone names
 * come from the user data the adapter read when it was created, matched by location id and by
 * which zone lists the stock's code id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Helpers
{
    internal class StockLookupAdapter : BaseAdapter<Stock>
    {
        private List<Stock> mItems;
        private Context mContext;
        /// <summary>
        /// Field initializers run before the constructor body, so user data is read once per
        /// adapter instance. Every dialog's location lookup uses this snapshot.
        /// </summary>
        private UserDataResponse UserData = LocalData.GetUserData();

        public StockLookupAdapter(Context context, List<Stock> items)
        {
            mItems = items;
            mContext = context;
        }

        public override int Count => mItems.Count;

        /// <summary>
        /// The row id is just its index; no identifier from the Stock itself is used.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Stock this[int position] => mItems[position];

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView;
            // A recycled row is reused as is. Every text and the click listener are set again
            // below, so nothing from the previous item stays visible.
            if (row == null)
            {
                row = LayoutInflater.From(mContext).Inflate(Resource.Layout.AddAssetItem, null, false);
            }

            var time = row.FindViewById<TextView>(Resource.Id.tvAddassetitemDate);
            time.Text = mItems[position].CreatedAt.ToString("dd/MM/yyyy HH:mm");

            var totalImages = row.FindViewById<TextView>(Resource.Id.tvAddassetitemTotalImages);
            totalImages.Text = mItems[position].Images.Count().ToString();

            var totalSignatures = row.FindViewById<TextView>(Resource.Id.tvAddassetitemTotalSignature);
            // The count ranges from 0 to 2, one for each non-empty signature. For example, a
            // signed user with a blank customer gives "1".
            var signatures = 0;
            if (!string.IsNullOrEmpty(mItems[position].SignatureUser))
            {
                signatures++;
            }
            if (!string.IsNullOrEmpty(mItems[position].SignatureCustomer))
            {
                signatures++;
            }
            totalSignatures.Text = signatures.ToString();

            var codeName = row.FindViewById<TextView>(Resource.Id.tvAddassetitemCode);
            codeName.Text = mItems[position].Code.Name;


            // The lambda captures position and reads mItems only when clicked, so it shows
            // whatever item sits at that index at click time.
            LocalOnclickListener listener = new LocalOnclickListener
            {
                HandleOnClick = () =>
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(mContext);

                    alert.SetTitle(mItems[position].Vehicle.CarReg);
                    var client = "Client: " + mItems[position].Client.Name;
                    var code = "Code: " + mItems[position].Code.Name;
                    var description = "Description: " + mItems[position].Code.Description;
                    var date = "Created: " + mItems[position].CreatedAt.ToString("dd/MM/yyyy HH:mm");
                    var location = UserData.Locations.Where(x => x.LocationId == mItems[position].LocationId).FirstOrDefault();
                    // When no location matches, location is null and the text is just "Location:
                    // ".
                    var locationText = "Location: " + location?.Name;
                    var selectedCode = mItems[position].Code;
                    // zoneId stays 0 if no zone lists the code. If several zones list it, the last
                    // one in the loop wins.
                    int zoneId = 0;
                    foreach (var zone in location?.Zones ?? new List<Zone>())
                    {
                        var zoneCode = zone.Codes.Where(x => x.CodeId == selectedCode.CodeId).FirstOrDefault();
                        if (zoneCode != null)
                        {
                            zoneId = zone.ZoneId;
                        }
                    }
                    // With zoneId 0, a zone is found only if one actually has id 0; otherwise the
                    // zone text ends empty.
                    var stockZone = location?.Zones?.Where(x => x.ZoneId == zoneId).FirstOrDefault();
                    var zoneText = "Zone: " + stockZone?.Name;
                    var notes = "Notes: " + mItems[position].Notes;
                    var vehicle = "Vehicle: " + mItems[position].Vehicle.Make + " " + mItems[position].Vehicle.Model;
                    alert.SetMessage(client + "\n" + code + "\n" + description + "\n" + date + "\n" + locationText + "\n" + zoneText + "\n" + notes +
                        "\n" + vehicle);

                    alert.SetCancelable(true);
                    alert.SetPositiveButton("Close", (senderAlert, args) =>
                    {
                        alert.Create().Hide();
                    });
                    alert.Show();

                }
            };
            row.SetOnClickListener(listener);
            return row;
        }

        /// <summary>
        /// Adapts a C# Action to Android's Java click interface. Deriving from Java.Lang.Object
        /// lets Android call OnClick.
        /// </summary>
        public class LocalOnclickListener : Java.Lang.Object, View.IOnClickListener
        {
            public void OnClick(View v)
            {
                // HandleOnClick must be assigned before a click arrives; invoking a null Action
                // throws NullReferenceException.
                HandleOnClick.Invoke();
            }

            public Action HandleOnClick { get; set; }
        }
    }
}
