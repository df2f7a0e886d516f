// Stand-in for Felipecsl.GifImageViewLibrary: an ImageView that keeps its GIF bytes and shows the first frame while animating.
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Felipecsl.GifImageViewLibrary
{
    public class GifImageView : ImageView
    {
        public GifImageView(Context context) : base(context) { }

        public byte[] Bytes { get; private set; }
        public bool IsAnimating { get; private set; }

        public void SetBytes(byte[] bytes)
        {
            Bytes = bytes;
            SetImageBitmap(bytes == null ? null : BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));
        }

        public void StartAnimation() => IsAnimating = Bytes != null;
        public void StopAnimation() => IsAnimating = false;
    }
}
