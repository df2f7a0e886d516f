// Stand-in for Xamarin.Controls.SignaturePad (SignaturePadView): keeps strokes and draws them to PNG/JPEG with SkiaSharp.
// DrawStroke() is the headless device's finger: the console's `sign <id>` calls it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using SkiaSharp;

namespace Xamarin.Controls
{
    /// <summary>
    /// Touch input adds no strokes here, and the view offers none of the plugin's Clear or
    /// stroke-data members, so the pad is only ever filled through DrawStroke.
    /// </summary>
    public enum SignatureImageFormat { Png, Jpeg }

    public class SignaturePadView : View
    {
        // The pad's drawing area when the device lays nothing out.
        const float PadWidth = 600, PadHeight = 300;
        readonly List<SKPoint[]> strokes = new List<SKPoint[]>();

        public SignaturePadView(Context context) : base(context) { }

        public bool IsBlank => strokes.Count == 0;
        public float StrokeWidth { get; set; } = 2f;

        /// <summary>
        /// Each call adds the same nine-point zigzag, moved down 10 px for each earlier stroke and
        /// starting over after ten strokes, so the fourth stroke begins at (40, 70).
        /// </summary>
        public void DrawStroke()
        {
            var shift = 10f * (strokes.Count % 10);
            var points = new SKPoint[9];
            for (var i = 0; i < points.Length; i++)
                points[i] = new SKPoint(40 + i * 65, 40 + shift + i * 20 + (i % 2 == 0 ? 0 : 40));
            strokes.Add(points);
        }

        static SKColor Sk(Color c) => new SKColor(c.R, c.G, c.B, c.A);

        // A blank pad gives null, as the real one does.
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, Color fillColor, float scale = 1f, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (IsBlank) return Task.FromResult<Stream>(null);
            var bounds = new SKRect(0, 0, PadWidth, PadHeight);
            if (shouldCrop)
            {
                bounds = new SKRect(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
                foreach (var stroke in strokes)
                    foreach (var p in stroke)
                        bounds = new SKRect(Math.Min(bounds.Left, p.X), Math.Min(bounds.Top, p.Y), Math.Max(bounds.Right, p.X), Math.Max(bounds.Bottom, p.Y));
                bounds.Inflate(StrokeWidth, StrokeWidth);
            }
            var width = Math.Max(1, (int)Math.Ceiling(bounds.Width * scale));
            var height = Math.Max(1, (int)Math.Ceiling(bounds.Height * scale));
            using (var surface = SKSurface.Create(new SKImageInfo(width, height)))
            using (var paint = new SKPaint { Color = Sk(strokeColor), StrokeWidth = StrokeWidth, Style = SKPaintStyle.Stroke, IsAntialias = true, StrokeCap = SKStrokeCap.Round, StrokeJoin = SKStrokeJoin.Round })
            {
                var canvas = surface.Canvas;
                canvas.Clear(Sk(fillColor));
                canvas.Scale(scale);
                canvas.Translate(-bounds.Left, -bounds.Top);
                foreach (var stroke in strokes)
                    using (var path = new SKPath())
                    {
                        path.MoveTo(stroke[0]);
                        for (var i = 1; i < stroke.Length; i++) path.LineTo(stroke[i]);
                        canvas.DrawPath(path, paint);
                    }
                using (var image = surface.Snapshot())
                using (var data = image.Encode(format == SignatureImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, 100))
                    return Task.FromResult<Stream>(new MemoryStream(data.ToArray()));
            }
        }
    }
}
