/*
 * Base class for the app's screens, holding shared helpers: an OK dialog that also serves for
 * errors, a lookup of a cached job-tracker job by id, and error reporting to both App Center and
 * the local database. The lookup reads the "JtPendingData" JSON that the job-tracker screens
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;

using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;

using SolmeMex.Droid.Helpers;
using SolmeMex.Droid.Repositories;

namespace SolmeMex.Droid.Activities
{
    public class CustomActivity : Activity
    {
        // onOk, when given, runs when the user taps OK.
        public AlertDialog ShowError(string title, string message, Action onOk = null)
        {
            return ShowOk(title, message, onOk);
        }

        /// <summary>
        /// The dialog is already shown when it is returned, so callers can keep it and dismiss it
        /// later.
        /// </summary>
        public AlertDialog ShowOk(string title, string message, Action onOk = null)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetTitle(title);
            alert.SetMessage(message);
            alert.SetPositiveButton("OK", (senderAlert, args) => onOk?.Invoke());
            var dialog = alert.Create();
            dialog.Show();
            return dialog;
        }

        /// <summary>
        /// Returns null when nothing is cached or when no job's Id, as text, equals id.
        /// </summary>
        public ModelHelper.JtJobs GetJtJobFromId(string id)
        {
            var data = LocalData.GetData("JtPendingData");
            if (string.IsNullOrEmpty(data))
            {
                return null;
            }

            var jobs = JsonConvert.DeserializeObject<List<ModelHelper.JtJobs>>(data);
            return jobs?.FirstOrDefault(x => x.Id.ToString() == id);
        }

        public void ReportError(Exception ex)
        {
            Crashes.TrackError(ex);
            // An InvalidOperationException with message "x" is stored as
            // "InvalidOperationException: x".
            new DatabaseService().AddError(ex.GetType().Name + ": " + ex.Message);
        }
    }
}
