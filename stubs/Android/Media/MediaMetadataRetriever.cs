// Stand-in for Android.Media.MediaMetadataRetriever (Mono.Android): reads an MP4's boxes (the first
// tkhd with a size: width, height, rotation). There is no video decoder, so a frame is a plain dark picture of the
// video's size, turned by its rotation as Android returns it.
using System;
using System.IO;
using System.Text;
using SkiaSharp;
using Android.Graphics;

namespace Android.Media
{
    public class MediaMetadataRetriever : Java.Lang.Object
    {
        int width, height, rotation;
        bool set;

        public void SetDataSource(string path)
        {
            if (path == null || !File.Exists(path)) throw new ArgumentException("setDataSource failed: no such file " + path);
            var d = File.ReadAllBytes(path);
            // Only files with an ftyp box at offset 4 are read; Android also opens other
            // containers, such as WebM or MPEG-TS, which fail here.
            if (d.Length < 8 || Encoding.ASCII.GetString(d, 4, 4) != "ftyp") throw new InvalidOperationException("setDataSource failed: status = 0x80000000");
            Walk(d, 0, d.Length);
            set = true;
        }

        void Walk(byte[] d, int p, int end)
        {
            while (p + 8 <= end)
            {
                long size = U32(d, p);
                int header = 8;
                string type = Encoding.ASCII.GetString(d, p + 4, 4);
                if (size == 1 && p + 16 <= end) { size = U32(d, p + 8) << 32 | U32(d, p + 12); header = 16; }
                else if (size == 0) size = end - p;
                if (size < header || p + size > end) return;
                int v1 = d[p + header] == 1 ? 1 : 0;
                if (type == "moov" || type == "trak") Walk(d, p + header, (int)(p + size));
                else if (type == "tkhd" && width == 0)
                {
                    int m = p + header + 40 + 12 * v1;
                    width = (int)(U32(d, m + 36) >> 16);
                    height = (int)(U32(d, m + 40) >> 16);
                    var deg = Math.Atan2((int)U32(d, m + 4), (int)U32(d, m)) * 180 / Math.PI;
                    rotation = ((int)Math.Round(deg / 90) * 90 + 360) % 360;
                }
                p += (int)size;
            }
        }

        static long U32(byte[] d, int o) => (uint)(d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]);

        /// <summary>
        /// timeUs is ignored: every time gives the same frame, where Android seeks to a frame near
        /// that time.
        /// </summary>
        public Bitmap GetFrameAtTime(long timeUs)
        {
            if (!set) throw new InvalidOperationException("call setDataSource first");
            if (width <= 0 || height <= 0) return null;
            bool turned = rotation == 90 || rotation == 270;
            var frame = new SKBitmap(turned ? height : width, turned ? width : height);
            frame.Erase(new SKColor(0x30, 0x30, 0x30));
            return new Bitmap(frame);
        }

        public void Release() { set = false; }
        protected override void Dispose(bool disposing) => Release();
    }
}
