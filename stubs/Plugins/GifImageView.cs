// Stand-in for Felipecsl.GifImageViewLibrary: an ImageView that shows the first frame of its GIF bytes.
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Felipecsl.GifImageViewLibrary
{
    public class GifImageView : ImageView
    {
        public GifImageView(Context context) : base(context) { }

        public void SetBytes(byte[] bytes)
        {
            SetImageBitmap(bytes == null ? null : BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));
        }

        public void StartAnimation() { }
    }
}
