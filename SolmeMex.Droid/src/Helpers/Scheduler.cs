/*
 * Runs a background sync job that pushes locally stored car wash records to the web API in three
 * passes. The first pass creates the records that have no server id. The second uploads their
 * pending images to blob storage and registers each URL. The third marks completed washes as
 * finished on the server. Each pass re-reads the local database, so it sees the ids and flags
 * written by the pass before it, and a broadcast with a summary text is sent when any count is
 * above zero.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities;
using SolmeMex.Droid.Repositories;
using Java.Lang;
using static SolmeMex.Droid.Helpers.ModelHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolmeMex.Droid.Helpers
{
    /// <summary>
    /// The BIND_JOB_SERVICE permission lets only the system job scheduler bind to this service,
    /// which is registered under the given Java class name.
    /// </summary>
    [Service(Name = "com.ixnemex.cloudsnk.SyncService", Permission = "android.permission.BIND_JOB_SERVICE")]
    public class Scheduler : Android.App.Job.JobService
    {
        /// <summary>
        /// Returning true tells the scheduler that the work goes on in another thread, so
        /// JobFinished must be called when it ends.
        /// </summary>
        public override bool OnStartJob(JobParameters jobParams)
        {
            // A receiver is registered on each job start for the same action string that the
            // summary broadcast below uses.
            RegisterReceiver(new CarWashActivity.MyBroadcastReceiver(), new IntentFilter("com.ixnemex.cloudsnk.BroadcastAction"));
            Intent broadcastIntent = new Intent();
            broadcastIntent.SetAction("com.ixnemex.cloudsnk.BroadcastAction");

            // Cancels after 90000 ms (90 seconds); the token is passed to Task.Run and checked
            // once when the work starts, so a sync already past that check runs to the end.
            var cts = new CancellationTokenSource(90000);

            // One database service instance serves all three passes and the continuation's error
            // logging.
            DatabaseService db = new DatabaseService();

            Task.Run(async () =>
            {
                cts.Token.ThrowIfCancellationRequested();
                if (!NetworkCheck.isConnected())
                {
                    // The toast is posted to the main looper because this code runs on a
                    // thread-pool thread.
                    new Handler(Looper.MainLooper).Post(() =>
                    {
                        Toast.MakeText(this, "Check your internet connection and start again.", ToastLength.Long).Show();
                    });
                    JobFinished(jobParams, false);
                    return;
                }
                else
                {
                    WebApiHelper api = new WebApiHelper();

                    List<DatabaseService.CarWashHelper> lstCarWash = db.GetCarWashes();

                    int currentCreatedCount = 0;

                    // Only records with no server id (SyncedCarWashId 0) are created; the
                    // registration is trimmed and upper-cased, so " ab12 cde " becomes "AB12 CDE".
                    foreach(DatabaseService.CarWashHelper item in lstCarWash.Where(x=>x.SyncedCarWashId == 0))
                    {
                        ModelHelper.CarWash newItem = new ModelHelper.CarWash() { Vehicle = new ModelHelper.Vehicles() };
                        newItem.Vehicle.CarReg = item.VehicleReg.Trim().ToUpper();
                        newItem.Code = new ModelHelper.Code();
                        newItem.Code.CodeId = item.CodeId;
                        newItem.Client = item.Client;
                        newItem.UserId = item.UserId;
                        newItem.Notes = item.Notes;
                        newItem.LocationId = item.LocationId;

                        // Creation uses PUT, and the response content is read as the new server
                        // id.
                        WebApiHelper.HttpClientResponse result =
                        await api.Post("api/carwash", newItem, WebApiHelper.HttpMethod.Put);

                        if(result.isOK)
                        {
                            // Convert.ToInt32 throws when the content is not numeric, which faults
                            // the task and sends the error to the continuation below.
                            item.SyncedCarWashId = Convert.ToInt32(result.Content);
                            db.UpdateCarWash(item);
                            currentCreatedCount++;
                        }
                        else
                        {
                            // A failure leaves the id at 0, so the record is tried again on the
                            // next run.
                            item.SyncedCarWashId = 0;
                            db.UpdateCarWash(item);
                        }
                    }

                    //UPLOAD IMAGES
                    lstCarWash = db.GetCarWashes();
                    int currentCount = 0;
                    int totalImageCount = 0;
                    if (lstCarWash.Count > 0)
                    {
                        // Only records that already have a server id can have images registered
                        // against them.
                        foreach (DatabaseService.CarWashHelper item in lstCarWash.Where(x => x.SyncedCarWashId > 0))
                        {
                            if (!string.IsNullOrEmpty(item.Images))
                            {
                                // Images holds a JSON list; each image's Synced flag is written
                                // back into that JSON as soon as it succeeds, so a run that stops
                                // midway resumes with the remaining images.
                                List<DatabaseService.CarWashImages> lstImages = JsonConvert.DeserializeObject<List<DatabaseService.CarWashImages>>(item.Images);
                                if (lstImages.Count > 0)
                                {
                                    int check = 0;
                                    foreach (var imageItem in lstImages.Where(x=>x.Synced == false))
                                    {
                                        // Connectivity is checked again before each upload; losing
                                        // it ends the job at once, and the images already marked
                                        // as synced stay saved.
                                        if (!NetworkCheck.isConnected())
                                        {
                                            JobFinished(jobParams, false);
                                            return;
                                        }

                                        string returnValue = await FileUpload.UploadToBlob(imageItem.ImageUrl);

                                        // An empty return value means the blob upload failed; the
                                        // image stays unsynced and an error row is stored.
                                        if (!string.IsNullOrEmpty(returnValue))
                                        {
                                            // The server id, blob URL and image type travel in the
                                            // query string, with no body.
                                            WebApiHelper.HttpClientResponse result =
                                            await api.Post("api/carwash/images?id=" + item.SyncedCarWashId + "&url=" + returnValue + "&state=" + imageItem.ImageType, null, WebApiHelper.HttpMethod.Post);

                                            if (result.isOK)
                                            {
                                                imageItem.Synced = true;
                                                totalImageCount++;
                                                check++;
                                                item.Images = JsonConvert.SerializeObject(lstImages);
                                                db.UpdateCarWash(item);
                                            }
                                            else
                                            {
                                                db.AddError(result.Content);
                                            }
                                        }
                                        else
                                        {
                                            db.AddError("UPLOAD TO STORAGE ERROR");
                                        }
                                    }

                                    // ImagesSynced is set only when no image in the list is left
                                    // unsynced.
                                    if (lstImages.Where(x => x.Synced == false).Count() == 0)
                                    {
                                        item.ImagesSynced = true;
                                        db.UpdateCarWash(item);
                                        currentCount++;
                                    }
                                }
                            }
                        }                    
                    }

                    //UPDATE WASHINGS
                    lstCarWash = db.GetCarWashes();
                    int jobsCount = 0;
                    ModelHelper.UserDataResponse UserData = LocalData.GetUserData();
                    // Selects completed records that have a server id; user settings are read once
                    // for the whole pass.
                    foreach (DatabaseService.CarWashHelper item in lstCarWash.Where(x=>x.Completed == true && x.SyncedCarWashId > 0))
                    {
                        // When images are required, a record is completed on the server only after
                        // all its images are synced; otherwise both flags are reset to false so it
                        // stays pending.
                        if (UserData.UserSettings.isImageRequired)
                        {
                            // A missing Images value counts as an empty list, which has no
                            // unsynced images and so passes the check.
                            List<DatabaseService.CarWashImages> imageList = string.IsNullOrEmpty(item.Images) ? new List<DatabaseService.CarWashImages>() : JsonConvert.DeserializeObject<List<DatabaseService.CarWashImages>>(item.Images);

                            if (imageList.Where(x => x.Synced == false).Count() == 0)
                            {
                                ModelHelper.CarWash newItem = new ModelHelper.CarWash();
                                newItem.CarWashId = item.SyncedCarWashId;
                                WebApiHelper.HttpClientResponse result = await api.Post("api/carwash", newItem, WebApiHelper.HttpMethod.Post);
                                if (result.isOK)
                                {
                                    item.Synced = true;
                                    db.UpdateCarWash(item);
                                    jobsCount++;
                                }
                                else
                                {
                                    db.AddError(result.Content);
                                }
                            }
                            else
                            {
                                item.ImagesSynced = false;
                                item.Synced = false;
                                db.UpdateCarWash(item);
                            }
                        }
                        else
                        {
                            // Completion posts only the server id with POST, unlike the PUT used
                            // for creation.
                            ModelHelper.CarWash newItem = new ModelHelper.CarWash();
                            newItem.CarWashId = item.SyncedCarWashId;
                            WebApiHelper.HttpClientResponse result = await api.Post("api/carwash", newItem, WebApiHelper.HttpMethod.Post);
                            if (result.isOK)
                            {
                                item.Synced = true;
                                db.UpdateCarWash(item);
                                jobsCount++;
                            }
                            else
                            {
                                db.AddError(result.Content);
                            }
                        }
                    }

                    // Sent only when at least one count is above zero; for example 2 created, 0
                    // completed and 3 images gives "Created: 2, completed: 0, images: 3".
                    if ((currentCreatedCount + jobsCount + totalImageCount) > 0)
                    {
                        broadcastIntent.PutExtra("data", "Created: " + currentCreatedCount + ", completed: " + jobsCount + ", images: " + totalImageCount);
                        SendBroadcast(broadcastIntent);
                    }
                }
                JobFinished(jobParams, false);
                return;
            }, cts.Token).ContinueWith(task =>
            {
                // JobFinished, logging and the stored error run only for a faulted task; a
                // canceled task, such as one whose token ran out before it started, gets none of
                // these.
                if (!task.IsCanceled && task.IsFaulted)
                {
                    JobFinished(jobParams, false);
                    Android.Util.Log.Debug("SCHEDULER ERROR", "ERROR: " + task.Exception);
                    db.AddError(task.Exception.ToString());
                }
            });

            return true;
        }

        public override bool OnStopJob(JobParameters jobParams)
        {
            // Returning false asks the scheduler not to reschedule the job when it is stopped
            // early.
            return false;
        }
    }
}
