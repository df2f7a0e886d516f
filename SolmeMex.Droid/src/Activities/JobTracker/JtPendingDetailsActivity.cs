/*
 * Shows one pending job-tracker job, found by the "JobId" extra among the cached pending jobs,
 * with its modules and buttons for the notes, services, signature, images and audit steps. The
 * location comes from the cached reference data when that has the job's location, and otherwise
 * from the job itself. That location decides which modules are listed and whether the audit button
 * appears. Each step opens its own screen with the job id and finishes this one, and a saved audit
 * caches the server's new pending list and reopens this screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using Acr.UserDialogs;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtPendingDetailsActivity", Theme = "@style/Theme.AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtPendingDetailsActivity : CustomActivity
    {
        /// <summary>
        /// The last dialog opened here: images, audit or error.
        /// </summary>
        private AlertDialog _dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.JtPendingDetails);

            UserDialogs.Init(this);

            // A missing extra is passed on as an empty string.
            var job = GetJtJobFromId(Intent.GetStringExtra("JobId") ?? "");
            var data = LocalData.GetJtCachedData();
            // A cached location with the same Id takes precedence; the copy inside the job is used
            // only when the cache has no match.
            var location = data.Locations.FirstOrDefault(x => x.Id == job.Location.Id) ?? job.Location;

            FindViewById<TextView>(Resource.Id.txtIdentyfier).Text = job.Identyfier;
            FindViewById<TextView>(Resource.Id.txtDescription).Text = job.Description;
            FindViewById<TextView>(Resource.Id.txtLocation).Text = location.Name;
            FindViewById<TextView>(Resource.Id.textViewStatus).Text = job.JtStatus.ToString();

            // Only active modules whose customer Id equals the location's; when both are missing,
            // null equals null and the module is kept. Each row carries the job's id and
            // identifier.
            var modules = data.Modules
                .Where(x => x.IsActive && x.JtCustomer?.Id == location.Customer?.Id)
                .Select(x => new JtPendingAdapter.ServiceListHelper
                {
                    Id = job.Id,
                    JtCustomerId = x.JtCustomer?.Id ?? 0,
                    ServiceName = x.Name,
                    Identyfier = job.Identyfier,
                    IsRequired = x.IsRequired,
                    IsCompleted = IsCompleted(job, x.Name)
                }).ToList();

            FindViewById<ListView>(Resource.Id.lvList).Adapter = new JtServiceListAdapter(this, modules);

            FindViewById<ImageButton>(Resource.Id.btn_back).Click += (a, c) => OnBackPressed();
            FindViewById<Button>(Resource.Id.btnNotes).Click += (a, c) => Open(typeof(JtNoteActivity), job);
            FindViewById<Button>(Resource.Id.btnServices).Click += (a, c) => Open(typeof(JtServicesActivity), job);
            FindViewById<Button>(Resource.Id.btnSignature).Click += (a, c) => Open(typeof(JtSignatureActivity), job);

            FindViewById<Button>(Resource.Id.btnImages).Click += (a, c) =>
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.JtImages, null);
                alert.SetView(view);
                alert.SetPositiveButton("Close", (s, e) => { });
                _dialog = alert.Create();
                // The image adapter gets the dialog as well as the job's images.
                view.FindViewById<ViewPager>(Resource.Id.viewPager).Adapter = new JtImageAdapter(this, job.Images, _dialog);
                _dialog.Show();
            };

            var btnAudit = FindViewById<Button>(Resource.Id.btnAudit);
            // Gone rather than invisible, so the button takes no space when the location needs no
            // audit.
            btnAudit.Visibility = location.RequireAudit ? ViewStates.Visible : ViewStates.Gone;
            btnAudit.Click += (a, c) =>
            {
                // A saved audit with at least one answer blocks a second one; a null audit or a
                // null answer list lets it through.
                if (job.Audit?.Answers?.Count > 0)
                {
                    Toast.MakeText(this, "Section already completed", ToastLength.Short).Show();
                    return;
                }

                // Active questions in Order, each wrapped with IsSelected false; the Save handler
                // reads IsSelected from these same objects after the adapter has shown them.
                var questions = location.AuditQuestions.Where(x => x.isActive).OrderBy(x => x.Order)
                    .Select(x => new ModelHelper.AuditHelper { Question = x, IsSelected = false }).ToList();

                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View view = LayoutInflater.Inflate(Resource.Layout.JtAudits, null);
                view.FindViewById<ListView>(Resource.Id.lvAudit).Adapter = new AuditAdapter(this, questions);
                alert.SetTitle("Audit");
                alert.SetView(view);
                alert.SetNegativeButton("Cancel", (s, e) => { });
                alert.SetPositiveButton("Save", async (s, e) =>
                {
                    // The audit is set on the job before the POST because the whole job is the
                    // request body; ticked questions give "Yes", the rest "No".
                    job.Audit = new ModelHelper.JtAudit
                    {
                        Answers = questions.Select(x => new ModelHelper.JtAuditAnswers
                        {
                            Order = x.Question.Order,
                            Question = x.Question.Question,
                            Answer = x.IsSelected ? "Yes" : "No",
                            Comment = x.Question.Comment
                        }).ToList()
                    };

                    RunOnUiThread(() => UserDialogs.Instance.ShowLoading("Saving..."));

                    var result = await new WebApiHelper().Post("api/jt/addaudit", job, WebApiHelper.HttpMethod.Post);

                    RunOnUiThread(() => UserDialogs.Instance.HideLoading());

                    if (result.isOK)
                    {
                        // The response replaces the cached pending list, so the reopened screen
                        // sees the saved audit.
                        LocalData.AddData("JtPendingData", result.Content);
                        Toast.MakeText(this, "Audit saved", ToastLength.Short).Show();
                        // Reopens this screen for the same job and finishes this instance.
                        Open(typeof(JtPendingDetailsActivity), job);
                    }
                    else
                    {
                        // Cleared on failure so the already-completed check does not block a
                        // retry.
                        job.Audit = null;
                        RunOnUiThread(() => _dialog = ShowError("Error", "Something went wrong. Please try again"));
                    }
                });
                _dialog = alert.Show();
            };
        }

        /// <summary>
        /// Maps a module name to the job part that shows it is done; "Notes", for example, counts
        /// as done once the job has at least one note, and an unknown name is never done.
        /// </summary>
        private static bool IsCompleted(ModelHelper.JtJobs job, string module)
        {
            switch (module)
            {
                // ?.Count > 0 is false when the list is null.
                case "Notes": return job.Notes?.Count > 0;
                case "Services": return job.Services?.Count > 0;
                case "Signature": return job.Signature != null;
                case "Diagram": return job.Diagram != null;
                case "EntryImage": return job.ImageEntry != null;
                default: return false;
            }
        }

        /// <summary>
        /// The step screen receives only the job id, as text, and this screen is finished.
        /// </summary>
        private void Open(Type activity, ModelHelper.JtJobs job)
        {
            var intent = new Intent(this, activity);
            intent.PutExtra("JobId", job.Id.ToString());
            StartActivity(intent);
            Finish();
        }

        /// <summary>
        /// Back returns to the pending list.
        /// </summary>
        public override void OnBackPressed()
        {
            StartActivity(typeof(JtPending));
            Finish();
        }

        /// <summary>
        /// Only shows the optional "data" text as a long toast; unlike the car-wash receiver, it
        /// reloads nothing.
        /// </summary>
        public class MyJtBroadcastReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                var data = intent.GetStringExtra("data");
                if (!string.IsNullOrEmpty(data))
                {
                    Toast.MakeText(context, data, ToastLength.Long).Show();
                }
            }
        }
    }
}
