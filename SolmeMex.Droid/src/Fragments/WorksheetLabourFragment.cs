/*
 * Lists the labour entries of a worksheet received as JSON in the fragment arguments. The add
 * button passes the same worksheet JSON to WorksheetLabourCreateFragment in the same container.
 * The back button starts WorksheetOverviewActivity and finishes the current activity.
 */
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities;
using SolmeMex.Droid.Constants;
using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;
using SolmeMex.Droid.UIHelpers;
using Newtonsoft.Json;
using Refractored.Fab;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SolmeMex.Droid.Fragments
{
    public class WorksheetLabourFragment : Fragment
    {
        private UserDataResponse UserData = LocalData.GetUserData();

        private Worksheet _worksheet;
        private BottomSheetDialog _bottomDialog;
        List<Labour> list;
        ListView lvLabourView;
        LinearLayout txtNoLabourFound;
        WorksheetLabourAdapter adapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.worksheet_labour, container, false);

            // The create fragment returns here with new arguments, after a submit or a cancel, so
            // the list is always rebuilt from the JSON passed in.
            if (this.Arguments != null)
            {
                var objWorksheet = this.Arguments.GetString("Worksheet");
                this._worksheet = JsonConvert.DeserializeObject<Worksheet>(objWorksheet);
            }

            UserDialogs.Init(this.Activity);

            ImageView btnBackToDashboard = view.FindViewById<ImageView>(Resource.Id.btnBackToDashboard);
            btnBackToDashboard.Click += (a, c) =>
            {
                Activity.StartActivity(typeof(WorksheetOverviewActivity));
                Activity.Finish();
            };

            lvLabourView = view.FindViewById<ListView>(Resource.Id.lvLabourView);

            FloatingActionButton btnLabourAddNew = view.FindViewById<FloatingActionButton>(Resource.Id.btnLabourAddNew);

            txtNoLabourFound = view.FindViewById<LinearLayout>(Resource.Id.txtNoLabourFound);

            btnLabourAddNew.Click += (a, c) =>
            {
                Fragment newFragment = null;
                var bundle = new Bundle();
                // The current worksheet goes to the create form, which needs its WorksheetId and
                // passes it back on cancel.
                bundle.PutString("Worksheet", JsonConvert.SerializeObject(_worksheet));
                newFragment = Fragment.Instantiate(Activity, Java.Lang.Class.FromType(typeof(WorksheetLabourCreateFragment)).Name);
                newFragment.Arguments = bundle;

                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Replace(Resource.Id.fragment_container, newFragment);
                ft.Commit();
            };

            this.LoadLabour();

            return view;
        }

        /// <summary>
        /// Binds the worksheet's Labours list to the list view and shows the "no labour"
        /// placeholder only when the list is empty; it reads _worksheet, so the arguments must have
        /// carried a worksheet.
        /// </summary>
        private void LoadLabour()
        {
            list = _worksheet.Labours;
            adapter = new WorksheetLabourAdapter(Activity, list);
            lvLabourView.Adapter = adapter;

            if (list.Count() > 0)
            {
                txtNoLabourFound.Visibility = ViewStates.Gone;
            }
            else
            {
                txtNoLabourFound.Visibility = ViewStates.Visible;
            }
        }
    }
}
