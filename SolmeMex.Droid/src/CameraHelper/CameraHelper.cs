using Android.Hardware;
using Android.Content;
using Android.App;
using Android.Runtime;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.Res;
using Java.IO;
using Java.Lang;
using Android.Util;

namespace SolmeMex.Droid.CameraHelper
{
    /// <summary>
    /// Kinds of camera failure carried by CameraException. TaskChecksFragment prints the name in a
    /// toast, so renaming a member changes that text.
    /// </summary>
    public enum CameraErrorType
    {
        Undefined = 0,
        CameraOpenError = 1,
        PreviewIoError = 2,
        PreviewSizeError = 3,
        StorageError = 4,
        CaptureError = 5,
        Wtf = 6,
        CameraActivityError = 7
    }

    public enum LayoutMode
    {
        FitToParent, // Scale to the size that no side is larger than the parent
        NoBlank // Scale to the size that no side is smaller than the parent
    };
    public enum SurfaceOrientation
    {
        Auto,
        Portrait,
        Landscape
    };
}
