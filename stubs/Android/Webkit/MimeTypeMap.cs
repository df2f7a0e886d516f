// Stand-in for Android.Webkit (Mono.Android): the namespace the app imports; of MimeTypeMap it calls nothing.
namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        MimeTypeMap() { }
    }
}
