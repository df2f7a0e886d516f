// Stand-in for Android.Provider.MediaStore (Mono.Android): the intent action and extra that start the camera app.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
