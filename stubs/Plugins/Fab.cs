// Stand-in for Refractored.Fab (FloatingActionButton): a round image button; the app only taps it.
using Android.Content;
using Android.Widget;

namespace Refractored.Fab
{
    /// <summary>
    /// Unlike the library's button, this has only the Context constructor and no colour, shadow,
    /// show or hide members.
    /// </summary>
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
    }
}
