/*
 * Supplies grid cells that each show one asset's image, fetched from its EndPoint on a background
 * task and set on the UI thread. Two static helpers decode a local image file at reduced size:
 * they first read only its dimensions and then choose a power-of-two sample factor. A further
 * method downloads and decodes an image synchronously.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Graphics;
using SolmeMex.Droid;
using static SolmeMex.Droid.Helpers.ModelHelper;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;

namespace SolmeMex.Droid.Helpers
{
    public class GridViewDisplayAdapter : BaseAdapter<Asset>
    {
        private Activity context;
        private List<Asset> items;

        public GridViewDisplayAdapter(Activity context, List<Asset> gridViewItems)
        {
            this.context = context;
            this.items = gridViewItems;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Asset this[int position]
        {
            get { return items[position]; }
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so they change if the list order changes.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            Asset image = items[position];

            if (row == null)
            {
                row = context.LayoutInflater.Inflate(Droid.Resource.Layout.photo_grid_view_template, null);
            }
            ImageView imageItem = row.FindViewById<ImageView>(Droid.Resource.Id.imageView);
            // The bitmap is fetched inside Task.Run, off the UI thread. The await resumes in the
            // lambda posted to the UI thread, where SetImageBitmap runs. GetView returns before
            // the image arrives.
            context.RunOnUiThread(async () => imageItem.SetImageBitmap(await Task.Run(() => ImageHelper.GetImageBitmapFromUrl(image.EndPoint, 400, 200, 50))));

            return row;
        }


        public static Bitmap decodeSampledBitmapFromResource(String filePath, int reqWidth, int reqHeight)
        {
            // First decode with inJustDecodeBounds=true to check dimensions
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;
            // With InJustDecodeBounds set, this call only fills OutWidth and OutHeight in options.
            BitmapFactory.DecodeFile(filePath, options);

            // Calculate inSampleSize
            options.InSampleSize = calculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeFile(filePath, options);
        }

        public static int calculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            int height = options.OutHeight;
            int width = options.OutWidth;
            int inSampleSize = 1;

            // Images already within both limits keep a factor of 1. Example: height 2000 and width
            // 1500 against 400 by 200 give halves of 1000 and 750. The loop doubles the factor to
            // 2, then to 4, and stops when 1000/4 = 250 falls below 400, so it returns 4.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = height / 2;
                int halfWidth = width / 2;

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while (((halfHeight / inSampleSize) >= reqHeight) && ((halfWidth / inSampleSize) >= reqWidth))
                {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        public Bitmap GetImageBitmapFromUrl(string url)
        {

            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                // Blocks the calling thread until the whole download finishes; an empty response
                // yields null instead of a bitmap.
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
