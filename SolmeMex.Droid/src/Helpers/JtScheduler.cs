/*
 * Android job service that uploads locally stored job-tracker images and diagrams, posts them to
 * the web API and marks the local records as synced. OnStartJob registers a broadcast receiver,
 * starts the work on a background task and returns at once. The task reads damages and diagram
 * jobs from DatabaseService, uploads files through FileUpload, posts through WebApiHelper, and
 * finally broadcasts how many images were counted. A record is marked synced only after its images
 * uploaded and the API answered OK, so unfinished records are tried again on a later run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.OS;
using Android.Widget;
using SolmeMex.Droid.Activities.JobTracker;
using SolmeMex.Droid.Repositories;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;



namespace SolmeMex.Droid.Helpers
{
    [Service(Name = "com.ixnemex.tortador.SyncJtService", Permission = "android.permission.BIND_JOB_SERVICE")]
    public class JtScheduler : JobService
    {
        /// <summary>
        /// Returning true tells the system that the work continues on another thread, so
        /// JobFinished must be called when the work ends.
        /// </summary>
        public override bool OnStartJob(JobParameters jobParams)
        {
            try
            {

                // The receiver is registered before the task starts, so the count broadcast sent
                // at the end of the task can reach it.
                RegisterReceiver(new JtPendingDetailsActivity.MyJtBroadcastReceiver(), new IntentFilter("com.ixnemex.tortador.Broadcast"));
                Intent broadcastIntent = new Intent();
                broadcastIntent.SetAction("com.ixnemex.tortador.Broadcast");

                // The source cancels after 90000 ms, but the token is checked only once, when the
                // task starts, so it does not stop work that is already running.
                var cts = new CancellationTokenSource(90000);
                Task.Run(async () =>
                {
                    cts.Token.ThrowIfCancellationRequested();
                    if (!NetworkCheck.isConnected())
                    {
                        // Toasts must be shown on the main thread, so the message is posted to the
                        // main looper from this background task.
                        new Handler(Looper.MainLooper).Post(() =>
                            Toast.MakeText(this, "Check your internet connection and start again.", ToastLength.Long).Show());
                        // Passing false means the job is not rescheduled.
                        JobFinished(jobParams, false);
                        return;
                    }
                    var api = new WebApiHelper();
                    DatabaseService db = new DatabaseService();
                    // Running total of images counted in both sections. It is used only for the
                    // closing broadcast.
                    int count = 0;

                    #region JobTrackerImages
                    try
                    {
                        var images = db.GetDamages();
                        if (images.Where(x => x.Synced == false).ToList().Count() > 0)
                        {
                            List<ModelHelper.JtAsset> list = new List<ModelHelper.JtAsset>();
                            foreach (var damage in images.Where(x => x.Synced == false))
                            {
                                // A damage stores its images as a JSON list. Each image is sent to
                                // blob storage and marked Uploaded when a non-empty URL comes
                                // back.
                                var imageList = JsonConvert.DeserializeObject<List<Helpers.ImageItem>>(damage.Images);

                                foreach (var img in imageList)
                                {
                                    img.ImageUploaded = await FileUpload.UploadToBlob(img.ImageOriginal);
                                    if (!String.IsNullOrEmpty(img.ImageUploaded))
                                    {
                                        img.Uploaded = true;
                                    }
                                    // The whole list is serialized and saved again after every
                                    // image, so earlier progress is kept if a later upload throws.
                                    damage.Images = JsonConvert.SerializeObject(imageList);

                                    db.UpdateDamage(damage);
                                }

                                // Reloads the saved record and builds the API payload from it.
                                // upload stays true only if every image is marked uploaded. For
                                // example, 3 images with 2 uploaded add 2 to count but skip the
                                // post, so the damage stays unsynced.
                                var updatedImage = db.GetDamages().Where(x => x.Id == damage.Id).FirstOrDefault();
                                var itemList = JsonConvert.DeserializeObject<List<Helpers.ImageItem>>(updatedImage.Images);

                                var upload = true;
                                ModelHelper.JobHelper jh = new ModelHelper.JobHelper()
                                {
                                    Id = damage.JobId,
                                    Images = new List<ModelHelper.JtAsset>()
                                };

                                foreach (var item in itemList)
                                {
                                    if (item.Uploaded == false)
                                    {
                                        upload = false;
                                    }
                                    else
                                    {
                                        jh.Images.Add(new ModelHelper.JtAsset() { EndPoint = item.ImageUploaded, Notes = item.Note });
                                        count = count + 1;
                                    }
                                }

                                if (upload)
                                {
                                    // The damage is marked synced only when the API answers OK;
                                    // otherwise it is picked up again on a later run.
                                    var res = await api.Post("api/jt/addimages", jh, WebApiHelper.HttpMethod.Post);
                                    if (res.isOK)
                                    {
                                        damage.Synced = true;
                                        db.UpdateDamage(damage);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Rethrowing ends the task as faulted, and the continuation below handles
                        // that case.
                        throw;
                    }
                    #endregion

                    #region Diagram
                    try
                    {
                        var diagramList = db.GetDiagramJobs();
                        if (diagramList.Where(x => x.Synced == false).ToList().Count() > 0)
                        {
                            foreach (var diagramJob in diagramList.Where(x => x.Synced == false))
                            {
                                ModelHelper.DiagramHelper dh = new ModelHelper.DiagramHelper();
                                dh.jobId = diagramJob.EntryId;

                                // The stored JSON is a full DiagramHelper, but only its Diagram
                                // part is reused. The job id comes from the local record's
                                // EntryId.
                                var diagram = JsonConvert.DeserializeObject<ModelHelper.DiagramHelper>(diagramJob.Diagram);

                                ModelHelper.JtDiagram Diagram = diagram.Diagram;
                                string urlMain = null;
                                var uploadedMain = false;
                                var uploadedAdditional = false;
                                // A diagram with no main image leaves uploadedMain false, so it is
                                // never posted.
                                if (!String.IsNullOrEmpty(Diagram.MainImage))
                                {
                                    urlMain = await FileUpload.UploadToBlob(Diagram.MainImage);
                                    if (!String.IsNullOrEmpty(urlMain))
                                    {
                                        uploadedMain = true;
                                        Diagram.MainImage = urlMain;
                                        count = count + 1;
                                    }
                                }

                                int totalImages = 0, totalUploadedImages = 0;


                                foreach (var item in Diagram.Points)
                                {
                                    if (item.Images != null)
                                    {
                                        var imageCount = item.Images.Count();
                                        totalImages = totalImages + imageCount;

                                        if (imageCount > 0)
                                        {
                                            foreach (var asset in item.Images)
                                            {
                                                // Assets whose endpoint already points at the blob
                                                // storage host are kept as they are. Other assets
                                                // are uploaded and their endpoint is replaced with
                                                // the result, and an empty result counts as not
                                                // uploaded.
                                                if (!asset.EndPoint.Contains("tortador.blob.core.windows.net"))
                                                {
                                                    asset.EndPoint = await FileUpload.UploadToBlob(asset.EndPoint);
                                                }

                                                // Assets that were already hosted are counted here
                                                // too, so count can include images that were not
                                                // uploaded in this run.
                                                if (!String.IsNullOrEmpty(asset.EndPoint))
                                                {
                                                    totalUploadedImages = totalUploadedImages + 1;
                                                    count = count + 1;
                                                }
                                            }
                                        }
                                    }
                                }

                                // With no point images both totals are 0, so this check passes and
                                // the main image alone decides.
                                if (totalImages == totalUploadedImages)
                                {
                                    uploadedAdditional = true;
                                }

                                // Posting needs both the main image and every point image. The
                                // payload carries the modified Diagram with its hosted URLs.
                                if (uploadedMain && uploadedAdditional)
                                {

                                    dh.Diagram = Diagram;
                                    var res = await api.Post("api/jt/adddiagram", dh, WebApiHelper.HttpMethod.Post);

                                    if (res.isOK)
                                    {
                                        diagramJob.Synced = true;
                                    }
                                }

                                // The job is saved whether or not the post succeeded, which
                                // persists the Synced flag.
                                db.UpdateDiagramJob(diagramJob);
                                urlMain = null;
                            }
                        }

                    }
                    catch (Exception e)
                    {

                        throw;
                    }
                    #endregion


                    // Nothing is broadcast when no image was counted.
                    if (count > 0)
                    {
                        broadcastIntent.PutExtra("data", count.ToString() + " images has been uploaded");
                        SendBroadcast(broadcastIntent);
                    }

                    JobFinished(jobParams, false);
                }, cts.Token).ContinueWith(task =>
                {
                    // A task that faulted, for example from the rethrows above, still finishes the
                    // job without rescheduling. A canceled task returns here without calling
                    // JobFinished.
                    if (!task.IsCanceled && task.IsFaulted)
                    {
                        JobFinished(jobParams, false);
                        return;
                    }
                });
                return true;
            }
            catch (Exception e)
            {
                // Errors raised while starting the job are reported to App Center Crashes, tagged
                // with the stored user's id, name and customer.
                var userData = LocalData.GetUserData();
                var p = new Dictionary<string, string>
                {
                    {"UserId",userData.UserId.ToString() },
                    {"User",userData.User},
                    {"Customer",userData.Customer}
                };
                Crashes.TrackError(e, p);
                return true;
            }


        }

        /// <summary>
        /// Returning false asks the system not to reschedule the job when it is stopped early.
        /// </summary>
        public override bool OnStopJob(JobParameters jobParams)
        {
            return false;
        }

    }
}
