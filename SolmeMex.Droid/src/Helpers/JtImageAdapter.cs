/*
 * Pages through job-tracker asset images, fetching each page's bitmap on a background task and
 * setting it on the UI thread, with each ImageView acting as its page's key. Tapping an image asks
 * for confirmation under a title taken from string resources. Answering Yes closes the hosting
 * dialog that was passed to the constructor.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using SolmeMex.Droid.Activities;
using static SolmeMex.Droid.Helpers.ModelHelper;
using Newtonsoft.Json;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace SolmeMex.Droid.Helpers
{
    class JtImageAdapter : PagerAdapter
    {
        private Context context;
        List<JtAsset> items;
        /// <summary>
        /// The dialog hosting this pager; the confirmation's Yes button dismisses it.
        /// </summary>
        private AlertDialog _dialogImg;
        private bool _isExisting;
        private int[] imageList = new int[]{
        Droid.Resource.Drawable.a,
        Droid.Resource.Drawable.b,
        Droid.Resource.Drawable.c
        };

        public JtImageAdapter(Context context, List<JtAsset> imageItems, AlertDialog dialog)
        {
            this.context = context;
            this.items = imageItems;
            this._dialogImg = dialog;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
        {
            return view == (ImageView)objectValue;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            var image = items[position];
            ImageView imageView = new ImageView(context);
            imageView.SetScaleType(ImageView.ScaleType.CenterInside);
            imageView.SetAdjustViewBounds(true);
            // The await resumes inside the handler posted to the main looper, so the bitmap is set
            // on the UI thread once fetching completes.
            new Handler(Looper.MainLooper).Post(async () => imageView.SetImageBitmap(await Task.Run(() => ImageHelper.GetImageBitmapFromUrl(image.EndPoint, 800, 600, 80))));

            // Each tap creates a new confirmation builder; it has only a positive button, so it
            // closes through Yes or through the dialog's default cancel behaviour.
            imageView.Click += delegate {

                    AlertDialog.Builder alert = new AlertDialog.Builder(context);
                    alert.SetPositiveButton(context.Resources.GetString(Resource.String.Yes), (senderAlert, argss) => {
                        alert.Create().Hide();
                        _dialogImg.Dismiss();
                    });
                    alert.SetTitle(context.Resources.GetString(Resource.String.removethisimage));
                    alert.Create().Show();
            };
                ((ViewPager)container).AddView(imageView, 0);
            return imageView;
        }

        public override void DestroyItem(View container, int position, Java.Lang.Object objectValue)
        {
            ((ViewPager)container).RemoveView((ImageView)objectValue);
        }
    }
}
