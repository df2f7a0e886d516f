/*
 * Decodes image files and downloaded image bytes into bitmaps sized for display. DecodeSmallFile
 * reads the file's bounds, picks a power-of-two sample size through CalculateInSampleSize, decodes
 * asynchronously, then rotates the result to match the file's EXIF orientation.
 * GetImageBitmapFromUrl downloads bytes and passes them through ResizeImage, which scales the
 * longer side to a target and re-encodes as PNG, then decodes the result.
 */
using Android.Graphics;
using Android.Media;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;


namespace SolmeMex.Droid.Helpers
{
    public  class ImageHelper
    {
        public static async Task<Bitmap> DecodeSmallFile(string filename, int width, int height)
        {
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };

            BitmapFactory.DecodeFile(filename, options);

            options.InSampleSize = CalculateInSampleSize(options, width, height);
            options.InJustDecodeBounds = false;
            // Only the pixel decode is awaited; the bounds pass, the EXIF read and any rotation
            // run synchronously.
            Bitmap retBmp = await BitmapFactory.DecodeFileAsync(filename, options);
            var matrix = new Matrix();
            var exif = new ExifInterface(filename);
            var orientation = exif.GetAttribute(ExifInterface.TagOrientation);
            // Tag "6" rotates 90 degrees, "3" rotates 180 and "8" rotates 270; "1", any other
            // value or a missing tag leaves the bitmap as decoded.
            switch (orientation)
            {
                case "6":
                    matrix.PreRotate(90);
                    retBmp = Bitmap.CreateBitmap(retBmp, 0, 0, retBmp.Width, retBmp.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                   break;

                case "1"://No Rotate

                    break;

                case "3":
                case "8":
                    matrix.PreRotate(orientation == "3" ? 180 : 270);
                    retBmp = Bitmap.CreateBitmap(retBmp, 0, 0, retBmp.Width, retBmp.Height, matrix, false);
                    matrix.Dispose();
                    matrix = null;
                    break;
            }

            return retBmp;
        }

        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {

            var height = (float)options.OutHeight;
            var width = (float)options.OutWidth;
            double inSampleSize = 1D;

            // Uses strict comparisons, unlike the >= in GridViewAdapter, so an exact double size
            // stops earlier. An 800x800 image with a 200x200 request gives 2 here (halves 400 >
            // 200, then 200 > 200 fails) but 4 in the adapter.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2.0);
                int halfWidth = (int)(width / 2.0);

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight
                        && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            // The double only ever holds powers of two, so the cast loses nothing.
            return (int)inSampleSize;
        }

        public static Bitmap GetImageBitmapFromUrl(string url, float width, float height, int compression)
        {
            Bitmap imageBitmap = null;


            using (var webClient = new WebClient())
            {
                // Blocks until the download finishes; a network failure surfaces as a WebClient
                // exception.
                var imageBytes = webClient.DownloadData(url);



                // The downloaded bytes are re-encoded at the target size before being decoded into
                // the returned Bitmap.
                imageBytes = ResizeImage(imageBytes, width, height, compression);



                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }



            }

            return imageBitmap;
        }



        public static byte[] ResizeImage(byte[] imageData, float width, float height, int compression)
        {
            // Load the bitmap
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InPurgeable = true; // Tell to gc that whether it needs free memory, the Bitmap can be cleared

            Bitmap originalImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            float newHeight = 0;
            float newWidth = 0;
            int oldHeight = originalImage.Height;
            int oldWidth = originalImage.Width;
            // The longer side is fitted to its target and the other side is scaled by the same
            // ratio; a square image takes the width branch. Example: 1200x800 with width 400 gives
            // ratio 3, so the result is 400x266 after the int cast.
            if (oldHeight > oldWidth)
            {
                newHeight = height;
                float ratio = oldHeight / height;
                newWidth = oldWidth / ratio;

            }
            else
            {
                newWidth = width;
                float ratio = oldWidth / width;
                newHeight = oldHeight / ratio;
            }
            Bitmap resizedImage = Bitmap.CreateScaledBitmap(originalImage, (int)newWidth, (int)newHeight, true);
            originalImage.Recycle();

            using (MemoryStream ms = new MemoryStream())
            {
                // PNG is lossless, so the compression value does not change the output pixels.
                resizedImage.Compress(Bitmap.CompressFormat.Png, compression, ms);
                resizedImage.Recycle();
                return ms.ToArray();
            }

        }

    }
}
