/*
 * Pages through asset images in a view pager, creating one ImageView per page. Each page's bitmap
 * is fetched on a background task and set when it arrives, and the ImageView itself serves as the
 * page's key object.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Java.Lang;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Droid.Helpers
{
    public class ImageAdapter : PagerAdapter
    {
        private Context context;
        List<Asset> items;
        private int[] imageList = new int[]{
        Droid.Resource.Drawable.a,
        Droid.Resource.Drawable.b,
        Droid.Resource.Drawable.c
    };

        public ImageAdapter(Context context, List<Asset> imageItems)
        {
            this.context = context;
            this.items = imageItems;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            // Each page's key object is its ImageView, so matching is a reference comparison.
            return view == (ImageView)objectValue;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            var image = items[position];

            ImageView imageView = new ImageView(context);
            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView.SetAdjustViewBounds(true);
            // Posted to the main looper so that SetImageBitmap runs on the UI thread after
            // Task.Run finishes fetching. The page is added and returned at once, before the image
            // is loaded.
            new Handler(Looper.MainLooper).Post(async () => imageView.SetImageBitmap(await Task.Run(() => ImageHelper.GetImageBitmapFromUrl(image.EndPoint, 800, 600, 80))));

            ((ViewPager)container).AddView(imageView, 0);
            return imageView;
        }

        /// <summary>
        /// Removes the same ImageView that InstantiateItem added.
        /// </summary>
        public override void DestroyItem(View container, int position, Java.Lang.Object objectValue)
        {
            ((ViewPager)container).RemoveView((ImageView)objectValue);
        }
    }
}
