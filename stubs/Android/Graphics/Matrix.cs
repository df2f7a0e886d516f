// Stand-in for Android.Graphics.Matrix (Mono.Android): a 3x3 transform held as a SkiaSharp SKMatrix.
// Pre* multiplies on the right (applied first), Post* on the left (applied last), as on Android.
using SkiaSharp;

namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        public Matrix() { }
        public Matrix(Matrix src) { if (src != null) Value = src.Value; }

        // The stand-in's own: the transform itself.
        public SKMatrix Value { get; set; } = SKMatrix.Identity;

        public bool IsIdentity => Value.IsIdentity;
        public void Reset() => Value = SKMatrix.Identity;

        public bool PreRotate(float degrees) => Pre(SKMatrix.CreateRotationDegrees(degrees));
        public bool PreRotate(float degrees, float px, float py) => Pre(SKMatrix.CreateRotationDegrees(degrees, px, py));
        public bool PostRotate(float degrees) => Post(SKMatrix.CreateRotationDegrees(degrees));
        public bool PostRotate(float degrees, float px, float py) => Post(SKMatrix.CreateRotationDegrees(degrees, px, py));
        public bool PreScale(float sx, float sy) => Pre(SKMatrix.CreateScale(sx, sy));
        public bool PostScale(float sx, float sy) => Post(SKMatrix.CreateScale(sx, sy));

        bool Pre(SKMatrix m) { Value = Value.PreConcat(m); return true; }
        bool Post(SKMatrix m) { Value = Value.PostConcat(m); return true; }
    }
}
