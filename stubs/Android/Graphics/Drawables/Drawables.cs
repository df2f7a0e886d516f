// Stand-in for Android.Graphics.Drawables (Mono.Android): Drawable.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
