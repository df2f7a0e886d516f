/*
 * Shows a job's notes and lets the user add one. OnCreate resolves the job from the "JobId" intent
 * extra, fills the list from its Notes, and wires the back and add buttons. The add dialog's Done
 * key and save button each post the note to the web API, store the returned content under
 * "JtPendingData" in LocalData, look the job up again and rebuild the list. The open dialog is
 * kept in _dialog so the handlers can dismiss it.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Acr.UserDialogs;

using SolmeMex.Droid.Helpers;

namespace SolmeMex.Droid.Activities.JobTracker
{
    [Activity(Label = "JtNoteActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class JtNoteActivity : CustomActivity
    {
        /// <summary>
        /// Holds whichever dialog was shown last: the add-note form from alert.Show, or the error
        /// dialog from ShowError.
        /// </summary>
        private AlertDialog _dialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.NoteActivity);

            // UserDialogs is initialized with this activity before the handlers call ShowLoading
            // and HideLoading.
            UserDialogs.Init(this);

            var back = FindViewById<ImageButton>(Resource.Id.btn_back);
            var add = FindViewById<ImageButton>(Resource.Id.btn_add_note);
            var lvNotesView = FindViewById<ListView>(Resource.Id.lvNotesView);

            // A missing extra is passed as an empty string rather than null; the handlers below
            // capture this job, so its Id is the one posted and reopened.
            var job = GetJtJobFromId(Intent.GetStringExtra("JobId") ?? "");

            back.Click += (a, c) => 
            {
                // Goes back by starting the details screen again with the same JobId; Finish then
                // removes this activity.
                var myIntent = new Intent(this, typeof(JtPendingDetailsActivity));
                myIntent.PutExtra("JobId", job.Id.ToString());
                StartActivity(myIntent);
                Finish();
            };

            add.Click += (a, c) => 
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                View formView = LayoutInflater.Inflate(Resource.Layout.AddNote, null);

                EditText txtNote = formView.FindViewById<EditText>(Resource.Id.txt_note);
                LinearLayout btnCancel = formView.FindViewById<LinearLayout>(Resource.Id.btn_cancel);
                LinearLayout btnSave = formView.FindViewById<LinearLayout>(Resource.Id.btn_save);

                txtNote.ImeOptions = ImeAction.Done;
                txtNote.EditorAction += async (sender, e) =>
                {
                    // Starts unhandled so other IME actions and the empty-text case keep the
                    // default editor behavior; only a submission marks the event handled.
                    e.Handled = false;
                    if (e.ActionId == ImeAction.Done || e.ActionId == ImeAction.Send)
                    {
                        // Only null or empty text is rejected; whitespace-only text is posted.
                        if (string.IsNullOrEmpty(txtNote.Text))
                        {
                            Toast.MakeText(this, "Please enter note", ToastLength.Long).Show();
                            return;
                        }

                        e.Handled = true;
                        // The form closes before the request, so on failure the typed text is gone
                        // and the dialog must be reopened.
                        _dialog.Dismiss();

                        UserDialogs.Instance.ShowLoading("Saving...");

                        var webapi = new WebApiHelper();
                        // The note travels in the query string with a null body;
                        // Uri.EscapeDataString keeps spaces and ampersands from breaking the
                        // parameters.
                        var result = await webapi.Post("api/jt/addnote?id=" + job.Id.ToString() + "&note=" + Uri.EscapeDataString(txtNote.Text), null, WebApiHelper.HttpMethod.Post);

                        RunOnUiThread(() =>
                        {
                            UserDialogs.Instance.HideLoading();
                        });

                        if (result.isOK)
                        {                        
                            // The response replaces the stored "JtPendingData", the same key
                            // JtPending reads and refreshes, and the job is then looked up again
                            // before the list is rebuilt.
                            LocalData.AddData("JtPendingData", result.Content);

                            ModelHelper.JtJobs updatedJob = GetJtJobFromId(job.Id.ToString());

                            // Each row reads as day/month/year and 24-hour time, a dash, then the
                            // note text.
                            var adapterNote = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, updatedJob.Notes.Select(x => x.CreatedAt.ToString("dd/MM/yyyy HH:mm") + " - " + x.Note).ToArray());

                            lvNotesView.Adapter = adapterNote;

                            Toast.MakeText(this, "Note added", ToastLength.Long).Show();
                        }
                        else
                        {
                            RunOnUiThread(() => _dialog = ShowError("Error", "Something went wrong. Please try again"));
                        }

                        // Closes the keyboard after a Done or Send submission, whether the post
                        // succeeded or not.
                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(txtNote.WindowToken, HideSoftInputFlags.NotAlways);
                    }
                };
                btnCancel.Click += (s, t) => { _dialog.Dismiss(); };
                // Same flow as the Done key handler, without the keyboard step.
                btnSave.Click += async (s, t) => 
                {
                    if (string.IsNullOrEmpty(txtNote.Text))
                    {
                        Toast.MakeText(this, "Please enter note", ToastLength.Long).Show();

                        return;
                    }

                    _dialog.Dismiss();

                    UserDialogs.Instance.ShowLoading("Saving...");

                    var webapi = new WebApiHelper();
                    var result = await webapi.Post("api/jt/addnote?id=" + job.Id.ToString() + "&note=" + Uri.EscapeDataString(txtNote.Text), null, WebApiHelper.HttpMethod.Post);

                    RunOnUiThread(() =>
                    {
                        UserDialogs.Instance.HideLoading();
                    });

                    if (result.isOK)
                    {
                        LocalData.AddData("JtPendingData", result.Content);

                        ModelHelper.JtJobs updatedJob = GetJtJobFromId(job.Id.ToString());

                        var adapterNote = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, updatedJob.Notes.Select(x => x.CreatedAt.ToString("dd/MM/yyyy HH:mm") + " - " + x.Note).ToArray());

                        lvNotesView.Adapter = adapterNote;

                        Toast.MakeText(this, "Note added", ToastLength.Long).Show();
                    }
                    else
                    {
                        RunOnUiThread(() => _dialog = ShowError("Error", "Something went wrong. Please try again"));
                    }
                };

                alert.SetView(formView);

                _dialog = alert.Show();
            };

            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, job.Notes.Select(x => x.CreatedAt.ToString("dd/MM/yyyy HH:mm") + " - " + x.Note).ToArray());

            lvNotesView.Adapter = adapter; 
        }

        /// <summary>
        /// Left empty so the hardware back key does nothing; leaving goes through the back button.
        /// </summary>
        public override void OnBackPressed()
        {
        }
    }
}
