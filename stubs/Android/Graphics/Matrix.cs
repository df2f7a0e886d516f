// Stand-in for Android.Graphics.Matrix (Mono.Android): a 3x3 transform held as a SkiaSharp SKMatrix.
// Pre* multiplies on the right (applied first), Post* on the left (applied last), as on Android.
using SkiaSharp;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        public Matrix() { }

        // The stand-in's own: the transform itself.
        public SKMatrix Value { get; set; } = SKMatrix.Identity;

        public bool PreRotate(float degrees) => Pre(SKMatrix.CreateRotationDegrees(degrees));

        bool Pre(SKMatrix m) { Value = Value.PreConcat(m); return true; }
    }
}
