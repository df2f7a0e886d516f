// Stand-in for Android.Support.V7.Widget's views (Xamarin.Android.Support.v7): CardView and Toolbar, plain containers.
using Android.Content;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
    }

    public class Toolbar : FrameLayout
    {
        public Toolbar(Context context) : base(context) { }
        public string Title { get; set; }
    }
}
