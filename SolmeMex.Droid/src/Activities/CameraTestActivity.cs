/*
 * Records a video from the device camera and hands it back to StockImagesActivity as a new entry
 * in the list it was given. The StockId, CarReg, ImgList (a JSON list of ImageItem) and State
 * extras are read once in OnCreate. The record button opens the camera, prepares a MediaRecorder
 * writing an MP4 to the public DCIM folder and starts a one-second on-screen timer. The stop
 * button ends recording, appends the file path to the list and reopens StockImagesActivity with
 * the list as JSON. OnDestroy releases any camera and recorder still held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Felipecsl.GifImageViewLibrary;
using SolmeMex.Droid.Helpers;
using Newtonsoft.Json;
using Plugin.Permissions;

namespace SolmeMex.Droid.Activities
{
    [Activity(Label = "CameraTestActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CameraTestActivity : Activity
    {
        /// <summary>
        /// Created on each record click and read by the stop handler and OnDestroy; null until
        /// recording has started.
        /// </summary>
        MediaRecorder recorder;
        /// <summary>
        /// Opened by the record handler and released by the stop handler or OnDestroy.
        /// </summary>
        Camera PhoneCamera;
        /// <summary>
        /// Same instance as the local timer in OnCreate, kept as a field so OnDestroy can stop it.
        /// </summary>
        System.Timers.Timer StartTimer;
        int StartCount;
        
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_camera_test);

            // Videos go to the shared DCIM directory, not to app-private storage.
            var dir = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim);
            string videoName = "";            


            // find the Camera and Camcorder views
            var btnRecord = FindViewById<ImageButton>(Resource.Id.btnCapture);
            var btnStop = FindViewById<ImageButton>(Resource.Id.btnStop);
            var btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            var txttimer = FindViewById<TextView>(Resource.Id.txtTimer);
            var llPrevideo = FindViewById<LinearLayout>(Resource.Id.llPrevideo);
            btnStop.Visibility = ViewStates.Gone;
            var videoView = FindViewById<VideoView>(Resource.Id.videoView1);
            System.Timers.Timer timer = StartTimer = new System.Timers.Timer();
            // Missing extras fall back to "na", and a missing list to "[]" so deserialization
            // gives an empty list.
            var StockId = Intent.GetStringExtra("StockId") ?? "na";
            var CarReg = Intent.GetStringExtra("CarReg") ?? "na"; 
            var stringList = Intent.GetStringExtra("ImgList") ?? "[]";
            var Status = Intent.GetStringExtra("State") ?? "na";
            List<ImageItem> imageItem = JsonConvert.DeserializeObject<List<ImageItem>>(stringList);

            string filePath = "";

            // Passes the original extras back unchanged, so the list returns without any new
            // video.
            btnBack.Click += (a, c) =>
            {
                Finish();
                StartActivity(new Intent(this, typeof(StockImagesActivity)).PutExtras(Intent));
            };
           

            btnRecord.Click += (a, c) =>
            {
                btnRecord.Visibility = ViewStates.Gone;
                btnStop.Visibility = ViewStates.Visible;
                videoView.Visibility = ViewStates.Visible;
                llPrevideo.Visibility = ViewStates.Gone;

                // Open() with no id picks the first back-facing camera.
                PhoneCamera = Android.Hardware.Camera.Open();
                PhoneCamera.SetDisplayOrientation(90);

                Android.Hardware.Camera.Parameters parameters = PhoneCamera.GetParameters();
                // Continuous-picture focus is set only when not already active, and clearing
                // FocusAreas lets the camera choose where to focus.
                if (parameters.FocusMode != Android.Hardware.Camera.Parameters.FocusModeContinuousPicture)
                {
                    parameters.FocusMode = Android.Hardware.Camera.Parameters.FocusModeContinuousPicture;

                    if (parameters.MaxNumFocusAreas > 0)
                    {
                        parameters.FocusAreas = null;
                    }

                    PhoneCamera.SetParameters(parameters);
                }


                // Unlock must come before SetCamera so the MediaRecorder can take over the camera.
                PhoneCamera.Unlock();               
                videoView.StopPlayback();

                
                // For CarReg "ab12cde" this gives "AB12CDE_<guid>.mp4", unique per recording.
                videoName = CarReg.ToUpper() + "_" + Guid.NewGuid().ToString() + ".mp4";
                filePath = System.IO.Path.Combine(dir.AbsolutePath, videoName);

                // MediaRecorder calls must keep this order (sources, output format, encoders, file
                // and size, then Prepare and Start), or it throws IllegalStateException.
                recorder = new MediaRecorder();
                recorder.SetCamera(PhoneCamera);
                recorder.SetVideoSource(VideoSource.Camera);
                recorder.SetAudioSource(AudioSource.Default);
                recorder.SetOutputFormat(OutputFormat.Mpeg4);
                recorder.SetVideoEncoder(VideoEncoder.H264);
                recorder.SetAudioEncoder(AudioEncoder.Default);
                recorder.SetOutputFile(filePath);
                recorder.SetPreviewDisplay(videoView.Holder.Surface);
                recorder.SetVideoSize(1920, 1080);
                recorder.SetVideoEncodingBitRate(3000000);
                recorder.SetVideoFrameRate(30);
                // Tags the file so players rotate it upright, matching the 90-degree preview.
                recorder.SetOrientationHint(90);
                recorder.Prepare();
                recorder.Start();
                

                // Captured by the Elapsed handler: the first tick shows "00:00", and after 75
                // ticks it shows "01:15".
                int seconds = 0;

                timer.Interval = 1000;
                timer.Elapsed += (e, x) =>
                {
                    TimeSpan t = TimeSpan.FromSeconds(seconds);
                    string answer = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);

                    // Elapsed runs on a thread-pool thread, so the TextView must be set on the UI
                    // thread.
                    RunOnUiThread(() =>
                    {
                        txttimer.Text = answer;

                    });
                    seconds++;
                };
                timer.Start();

                var gifImageView = FindViewById<GifImageView>(Resource.Id.GifImageView);
                // The GIF is read fully into memory because GifImageView takes it as a byte array.
                var inputStream = Resources.OpenRawResource(Resource.Drawable.CamAni);
                using (var streamReader = new StreamReader(inputStream))
                {
                    byte[] bytes = null;
                    using (var ms = new MemoryStream())
                    {
                        streamReader.BaseStream.CopyTo(ms);
                        bytes = ms.ToArray();
                        gifImageView.SetBytes(bytes);
                        gifImageView.StartAnimation();
                    }
                }
            };


            btnStop.Click += (a, c) =>
            {
                btnStop.Visibility = ViewStates.Gone;
                btnRecord.Visibility = ViewStates.Visible;
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "Processing video", ToastLength.Long).Show();
                });
                timer.Stop();

                // recorder is null if recording never started, and then only the timer and buttons
                // change.
                if (recorder != null)
                {
                    imageItem.Add(new ImageItem { ImageOriginal = filePath, ImgState = Status });
                    // The recorder is stopped and released before the camera because it holds the
                    // camera.
                    recorder.Stop();
                    recorder.Release();
                    videoView.StopPlayback();
                    PhoneCamera.Release();
                    var intent = new Intent(this, typeof(StockImagesActivity));
                    intent.PutExtra("StockId", StockId);
                    intent.PutExtra("CarReg", CarReg);
                    intent.PutExtra("ImgList", JsonConvert.SerializeObject(imageItem));
                    StartActivity(intent);
                    Finish();

                }
            };
        }

        /// <summary>
        /// Not calling base makes the system back button do nothing; leaving is only through
        /// btnBack or btnStop.
        /// </summary>
        public override void OnBackPressed()
        {

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            StartTimer.Stop();
            PhoneCamera?.Release();

            if (recorder != null)
            {
                recorder.Release();
                recorder.Dispose();
                recorder = null;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Forwards results to Plugin.Permissions so its pending permission requests complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

    }
}
