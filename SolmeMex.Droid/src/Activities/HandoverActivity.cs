/*
 * Lists handovers from the API and keeps the last good response on the phone, so the list can
 * still appear offline. A successful GET to api/handover is saved before it is used. A failed one
 * falls back to the saved copy, and an error appears only when there is no saved copy.
 */
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Widget;

using Acr.UserDialogs;
using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "HandoverActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class HandoverActivity : CustomActivity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.HandoverList);

            UserDialogs.Init(this);

            var lvHandoverView = FindViewById<ListView>(Resource.Id.lvHandoverView);

            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) =>
            {
                StartActivity(typeof(MainMenuActivity));
                Finish();
            };

            RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Loading handovers..."));

            var result = await new WebApiHelper().Post("api/handover", null, WebApiHelper.HttpMethod.Get);

            RunOnUiThread(() => UserDialogs.Instance.HideLoading());

            // Holds the response body at first; it is replaced by the saved copy when the request
            // fails.
            var data = result.Content;
            if (result.isOK)
            {
                // Each successful response overwrites the saved copy, so the offline list is the
                // one from the last good load.
                LocalData.SaveHandoverList(data);
            }
            else
            {
                data = LocalData.GetHandoverList();
                if (string.IsNullOrEmpty(data))
                {
                    ShowError("Error", "Could not load the handovers. Please try again");
                    return;
                }
                // The toast tells the user the list may be out of date.
                Toast.MakeText(this, "Offline: showing the saved handovers", ToastLength.Long).Show();
            }

            // Both paths give the same JSON form of a handover list.
            lvHandoverView.Adapter = new HandoverAdapter(this, JsonConvert.DeserializeObject<List<ModelHelper.Handover>>(data));
        }
    }
}
