// Stand-in for Android.Graphics.Bitmap and BitmapFactory (Mono.Android): pixels held in a SkiaSharp SKBitmap, decoded,
// sampled, scaled, transformed and encoded for real. Like Android, decoding ignores EXIF orientation and yields null for
// what it cannot read.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object, Android.OS.IParcelable
    {
        SKBitmap pixels;
        readonly int width, height;

        public enum CompressFormat { Jpeg, Png }

        // The stand-in's own: wraps (and owns) SkiaSharp pixels, for the other stand-ins that draw.
        public Bitmap(SKBitmap pixels) { this.pixels = pixels; width = pixels.Width; height = pixels.Height; }
        public SKBitmap Pixels => pixels ?? throw new InvalidOperationException("Can't use a recycled bitmap");

        public int Width => width;
        public int Height => height;

        public void Recycle()
        {
            pixels?.Dispose();
            pixels = null;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (pixels == null) throw new InvalidOperationException("Can't compress a recycled bitmap");
            if (quality < 0 || quality > 100) throw new ArgumentException("quality must be 0..100");
            var f = format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg;
            using (var image = SKImage.FromBitmap(pixels))
            using (var data = image.Encode(f, quality))
            {
                if (data == null) return false;
                data.SaveTo(stream);
                return true;
            }
        }

        // The (x, y, width, height) part of source, transformed by m; the result is the bounds of the transformed part.
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            if (x < 0 || y < 0 || width <= 0 || height <= 0 || x + width > source.Width || y + height > source.Height)
                throw new ArgumentException("x, y, width, height must lie within the bitmap");
            // A new bitmap is always made, even for the whole source with no transform, where
            // Android returns an immutable source itself; recycling one never recycles the other
            // here.
            var matrix = m?.Value ?? SKMatrix.Identity;
            var bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap(new SKImageInfo(Math.Max(1, (int)Math.Round(bounds.Width)), Math.Max(1, (int)Math.Round(bounds.Height)), SKColorType.Rgba8888, SKAlphaType.Premul));
            using (var canvas = new SKCanvas(result))
            using (var image = SKImage.FromBitmap(source.Pixels))
            using (var paint = new SKPaint { IsAntialias = filter })
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(matrix);
                canvas.DrawImage(image, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), Sampling(filter), paint);
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (dstWidth <= 0 || dstHeight <= 0) throw new ArgumentException("width and height must be > 0");
            // A new bitmap comes back even at the source's own size, where Android can hand back
            // an immutable source unchanged.
            var info = new SKImageInfo(dstWidth, dstHeight, src.Pixels.ColorType, src.Pixels.AlphaType);
            return new Bitmap(src.Pixels.Resize(info, Sampling(filter)));
        }

        internal static SKSamplingOptions Sampling(bool filter) => filter ? new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.None) : new SKSamplingOptions(SKFilterMode.Nearest);

        /// <summary>
        /// Dispose frees the pixels at once, as Recycle does; in Xamarin it drops only the managed
        /// peer, and the Java bitmap lives until Java collects it.
        /// </summary>
        protected override void Dispose(bool disposing) => Recycle();
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public bool InPurgeable { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            byte[] data = null;
            try { if (pathName != null) data = File.ReadAllBytes(pathName); }
            catch (IOException) { } // Android logs "Unable to decode stream" and returns null
            catch (UnauthorizedAccessException) { }
            return Decode(data, opts);
        }

        public static Task<Bitmap> DecodeFileAsync(string pathName, Options opts) => Task.Run(() => DecodeFile(pathName, opts));

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (offset < 0 || length < 0 || offset + length > data.Length) throw new IndexOutOfRangeException();
            var part = new byte[length];
            Array.Copy(data, offset, part, 0, length);
            return Decode(part, opts);
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            if (opts != null) { opts.OutWidth = opts.OutHeight = -1; }
            if (data == null || data.Length == 0) return null;
            using (var codec = SKCodec.Create(new SKMemoryStream(data)))
            {
                if (codec == null) return null;
                int sample = 1;
                while (opts != null && sample * 2 <= opts.InSampleSize) sample *= 2; // Android rounds down to a power of 2
                int w = Math.Max(1, (codec.Info.Width + sample - 1) / sample), h = Math.Max(1, (codec.Info.Height + sample - 1) / sample);
                if (opts != null)
                {
                    opts.OutWidth = w;
                    opts.OutHeight = h;
                    if (opts.InJustDecodeBounds) return null;
                }
                var full = SKBitmap.Decode(codec);
                if (full == null) return null;
                if (sample == 1) return new Bitmap(full);
                using (full)
                    return new Bitmap(full.Resize(new SKImageInfo(w, h, full.ColorType, full.AlphaType), Bitmap.Sampling(true)));
            }
        }
    }
}
