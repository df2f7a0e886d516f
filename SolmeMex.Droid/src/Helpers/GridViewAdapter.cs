/*
 * Binds a list of ImageItem entries to grid cells, each showing a thumbnail, a state label, a note
 * button and a delete button. GetView reuses recycled cells, shows a video frame for .mp4 files or
 * a downsampled still for other files, and attaches click handlers once per cell view. The note
 * dialog writes into the shared items list. The delete dialog removes the file from disk and the
 * entry from that same list, then refreshes the grid. decodeSampledBitmapFromResource and
 * calculateInSampleSize form a two-pass decode: read the image bounds first, then decode at a
 * power-of-two reduction.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace SolmeMex.Droid.Helpers
{
    public class GridViewAdapter : BaseAdapter<ImageItem>
    {
        private Activity context;
        /// <summary>
        /// Held by reference, not copied, so note edits and deletions made here change the caller's
        /// list too.
        /// </summary>
        private List<ImageItem> items;

        public GridViewAdapter(Activity context, List<ImageItem> gridViewItems)
        {
            this.context = context;
            this.items = gridViewItems;
        }

        public override int Count => items.Count;
        public override ImageItem this[int position] => items[position];
        public override long GetItemId(int position)
        {
            // Positions double as ids, so ids shift after a deletion.
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            // A recycled cell is reused as is; only when none is offered is the layout inflated,
            // without attaching it to the parent.
            var view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.grid_item, null);
            }
            var itemImage = view.FindViewById<ImageView>(Resource.Id.frame_layout_image);
            var tvNote = view.FindViewById<TextView>(Resource.Id.tvNote);
            var btnNote = view.FindViewById<ImageView>(Resource.Id.btnNote);
            var btnDelete = view.FindViewById<ImageButton>(Resource.Id.btnDelete);
            // The position is stored on the buttons rather than captured by the handlers. Handlers
            // are attached only once per cell view, and that view may later be rebound to another
            // position, so each click reads the current Tag.
            btnNote.Tag = btnDelete.Tag = position;
            tvNote.Text = item.ImgState;

            Bitmap bitmap = BitmapFactory.DecodeFile(item.ImageOriginal);
            var extension = System.IO.Path.GetExtension(item.ImageOriginal);
            // Only the exact lower-case ".mp4" extension takes the video path; ".MP4" or any other
            // extension goes to the still-image branch.
            if (extension == ".mp4")
            {
                MediaMetadataRetriever media = new MediaMetadataRetriever();
                media.SetDataSource(item.ImageOriginal);

                // Grabs a frame near the start of the clip (the time is in microseconds); when no
                // frame is returned the ImageView is left as it was.
                Bitmap thumb = media.GetFrameAtTime(1);
                media.Release();
                if (thumb != null)
                {
                    MemoryStream stream = new MemoryStream();
                    thumb.Compress(Bitmap.CompressFormat.Png, 0, stream);
                    itemImage.SetImageBitmap(thumb);
                }

                btnNote.SetImageResource(Resource.Drawable.video);


            }
            else
            {
               
                // Downsamples toward 100x100 while decoding so full-size photos are not loaded
                // into each cell.
                itemImage.SetImageBitmap(decodeSampledBitmapFromResource(item.ImageOriginal, 100,100));
                btnNote.SetImageResource(Resource.Drawable.commentIcon);
                
            }

            // Prevents a second handler from being stacked each time a recycled cell is rebound.
            if (!btnNote.HasOnClickListeners)
            {
                btnNote.Click += (o, e) =>
                {

                    Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(context);
                    EditText txtNote = new EditText(context);
                    txtNote.SetBackgroundResource(Resource.Drawable.rectangle);
                    txtNote.SetPadding(15, 15, 15, 15);
                    txtNote.SetTextSize(Android.Util.ComplexUnitType.Dip, 38);
                    txtNote.InputType = InputTypes.TextFlagCapCharacters;
                    txtNote.Gravity = GravityFlags.Center;
                    LinearLayout layout = new LinearLayout(context);


                    LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(
                             ViewGroup.LayoutParams.MatchParent,
                             ViewGroup.LayoutParams.MatchParent
                    );
                    lp.SetMargins(30, 20, 30, 20);
                    lp.Gravity = GravityFlags.Center;

                    txtNote.LayoutParameters = lp;
                    layout.LayoutParameters = lp;


                    // Prefills the editor with the existing note for the position read from the
                    // tag.
                    if (!string.IsNullOrEmpty(items[(int)btnNote.Tag].Note))
                    {
                        txtNote.Text = items[(int)btnNote.Tag].Note;
                    }


                    layout.AddView(txtNote);
                    alert.SetView(layout);
                    alert.SetTitle("Note");
                    alert.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        // An empty entry leaves the stored note unchanged and only shows a toast.
                        if (txtNote.Text.Length > 0)
                        {
                            items[(int)btnNote.Tag].Note = txtNote.Text;
                        }
                        else
                        {
                            Toast.MakeText(context, "Note is blank", ToastLength.Long).Show();
                        }
                        alert.Dispose();
                    });
                    alert.SetNeutralButton("Cancel", (senderAlert, args) =>
                    {
                        alert.Dispose();
                    });
                    alert.Create().Show();

                };
            }

            if (!btnDelete.HasOnClickListeners)
            {
                btnDelete.Click += (object sender, EventArgs e) =>
                {

                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                    alert.SetMessage("Are you sure ?");
                    alert.SetPositiveButton("Yes", (senderAlert, argss) =>
                    {
                        //run the alert in UI thread to display in the screen
                        context.RunOnUiThread(() =>
                        {
                            alert.Create().Hide();

                        });
                        // The file is deleted first, then the entry at the tagged position is
                        // removed and the grid is refreshed on the UI thread. Every later entry
                        // shifts down one position and its cell gets a new Tag when redrawn.
                        ImageItem docItem = items[(int)btnDelete.Tag];
                        File.Delete(docItem.ImageOriginal);
                        items.RemoveAt((int)btnDelete.Tag);
                        context.RunOnUiThread(() => { NotifyDataSetChanged(); });
                    });
                    alert.SetNeutralButton("Cancel", (senderAlert, argss) =>
                    {
                        Toast.MakeText(context, "Cancelled!", ToastLength.Short).Show();
                       
                    });
                    alert.SetTitle("Delete");
  
                    alert.Create().Show();

                };
            }





            return view;
        }

        /// <summary>
        /// The first DecodeFile, with InJustDecodeBounds set, only fills OutWidth and OutHeight;
        /// the second decodes pixels at the computed sample size. Neither side of the result drops
        /// below the request unless the image is already smaller.
        /// </summary>
        public static Bitmap decodeSampledBitmapFromResource(string filePath,
          int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();

            options.InJustDecodeBounds = true;

            BitmapFactory.DecodeFile(filePath, options);


            // Calculate inSampleSize
            options.InSampleSize = calculateInSampleSize(options, reqWidth, reqHeight);
            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;

            return BitmapFactory.DecodeFile(filePath, options);
        }

        public static int calculateInSampleSize(BitmapFactory.Options options,
          int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // Example: a 400x300 image with a 100x100 request has halves of 200x150. Sample 1
            // passes and doubles to 2; at 2, height gives 75, which is below 100, so 2 is returned
            // and the image decodes at 200x150.
            if (height > reqHeight || width > reqWidth)
            {

                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) >= reqHeight
                        && (halfWidth / inSampleSize) >= reqWidth)
                {
                    inSampleSize *= 2;
                }

            }

            return inSampleSize;
        }

        /// <summary>
        /// Blocks the calling thread for the whole download, and any download exception propagates;
        /// an empty response yields null.
        /// </summary>
        public Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }

    }
}
