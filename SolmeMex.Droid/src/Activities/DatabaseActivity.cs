/*
 * Shows a device-maintenance screen that lists logged errors and lets the user wipe car wash
 * records that have already been synced. On creation it reads errors and synced car washes from a
 * new DatabaseService, showing errors newest first and the synced count in a label. The delete
 * button asks for confirmation, then removes each synced record's image files and the database
 * row, reports how many rows were removed, and refreshes the count.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using SolmeMex.Droid.Helpers;
using SolmeMex.Droid.Repositories;
using Newtonsoft.Json;
using static SolmeMex.Droid.Repositories.DatabaseService;

namespace SolmeMex.Droid.Activities
{
	[Activity(Label = "DatabaseActivity", Theme = "@style/Theme.AppTheme",
			ScreenOrientation = ScreenOrientation.Portrait)]
	public class DatabaseActivity : CustomActivity
	{        
        #region overriden methods

        /// <summary>
        /// Synced car washes as last read from the database; the delete handler iterates it and
        /// reloads it afterwards.
        /// </summary>
        private List<CarWashHelper> _carwashList;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.Database);
			#region instantiate variables

			var btnClose = FindViewById<ImageButton>(Resource.Id.btnCloseDb);
			var btnDeleteCarwash = FindViewById<Button>(Resource.Id.btnDeleteCarwash);
			var txtCarWash = FindViewById<TextView>(Resource.Id.txtCarWashRecord);
			var lstError = FindViewById<ListView>(Resource.Id.lvErrors);                     

			#endregion      

            var db = new DatabaseService();
            var datasource = new List<string>();
            // Newest errors come first, each shown as one "CreatedAt - Message" line.
            foreach (var item in db.GetErrors().OrderByDescending(x=>x.CreatedAt))
            {
                datasource.Add(item.CreatedAt.ToString() + " - " + item.Message);
            }
            var adapter = new ArrayAdapter<string>(this,
                Android.Resource.Layout.SimpleListItem1, datasource);
            lstError.Adapter = adapter;            

            _carwashList = db.GetSyncedCarWashes();

            // The label shows the number of records returned by GetSyncedCarWashes when the screen
            // opens.
            txtCarWash.Text = "Car Wash synced entries: " + _carwashList.Count;


			#region listeners

			btnDeleteCarwash.Click += (a, c) =>
				{                                      
					AlertDialog.Builder alert = new AlertDialog.Builder(this);
					alert.SetMessage("Please confirm you want to wipe all entries from the device including images ?");
					alert.SetPositiveButton("Yes, Delete", (senderAlert, argss) =>
					{
						RunOnUiThread(() =>
						{
							alert.Create().Hide();
						});                        					

                        var count = 0;
                        // Only entries whose Synced flag is true are processed, even though the
                        // list already comes from GetSyncedCarWashes.
                        var carwashes = _carwashList.Where(x => x.Synced);

						foreach (var wash in carwashes)
						{
                            // Images holds a JSON array of CarWashImages, and each ImageUrl is
                            // used as a local file path to delete before the record itself is
                            // removed.
                            if (!string.IsNullOrEmpty(wash.Images))
                            {
                                var images = JsonConvert.DeserializeObject<List<CarWashImages>>(wash.Images);
                                if (images.Count > 0)
                                {
                                    foreach (var image in images)
                                    {
                                        File.Delete(image.ImageUrl);
                                    }
                                }                                
                            }
							var response = db.RemoveSyncedCarWashes(wash.Id);
                            // Only a true Status counts; for example, five records with one failed
                            // removal report "4 entries deleted".
                            if (response.Status)
                            {
                                count++;
                            }
						}                                                
                        ShowOk("Success", count + " entries deleted");
                        // Re-reading the list makes the label show what actually remains,
                        // including any records that failed to delete.
                        _carwashList = db.GetSyncedCarWashes();
                        txtCarWash.Text = "Car Wash synced entries: " + _carwashList.Count;
					});
					alert.SetNegativeButton("No", (senderAlert, argss) =>
					{
						RunOnUiThread(() =>
						{
							alert.Create().Hide();
						});
					});
					alert.SetTitle("Confirm");
					alert.Create().Show();
					
				};

			// Starts the main menu and finishes this activity.
			btnClose.Click += (a, c) =>
				{
					StartActivity(typeof(MainMenuActivity));
					Finish();
				};

			#endregion
		}		
        
		#endregion
	}
}
