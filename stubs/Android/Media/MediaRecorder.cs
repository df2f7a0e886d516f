// Stand-in for Android.Media.MediaRecorder and its source/format/encoder enums (Mono.Android). It keeps Android's
// state order (sources, format, encoders and file, Prepare, Start, Stop); there is no sensor, so Stop writes a small
// MP4 of its own at the output file: ftyp, moov (mvhd with the duration, trak/tkhd with the size and orientation), mdat.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Android.Media
{
    public enum VideoSource { Camera = 1 }
    public enum AudioSource { Default = 0 }
    public enum OutputFormat { Mpeg4 = 2 }
    public enum VideoEncoder { H264 = 2 }
    public enum AudioEncoder { Default = 0 }

    public class MediaRecorder : Java.Lang.Object
    {
        enum State { Initial, Initialized, Configured, Prepared, Recording, Released }
        State state;
        Android.Hardware.Camera camera;
        string outputFile;
        int width = 320, height = 240, rotation;
        readonly Stopwatch clock = new Stopwatch();

        void Need(string call, params State[] states)
        {
            if (!states.Contains(state)) throw new InvalidOperationException(call + " called in an invalid state: " + state);
        }

        public void SetCamera(Android.Hardware.Camera c) { Need("setCamera", State.Initial, State.Initialized); camera = c; }
        public void SetVideoSource(VideoSource source) { Need("setVideoSource", State.Initial, State.Initialized); state = State.Initialized; }
        public void SetAudioSource(AudioSource source) { Need("setAudioSource", State.Initial, State.Initialized); state = State.Initialized; }
        public void SetOutputFormat(OutputFormat format) { Need("setOutputFormat", State.Initialized); state = State.Configured; }
        /// <summary>
        /// These setters and the ones below only check the state and drop their argument, so the
        /// encoders, bit rate, frame rate and preview surface never reach the file, unlike Android.
        /// </summary>
        public void SetVideoEncoder(VideoEncoder encoder) => Need("setVideoEncoder", State.Configured);
        public void SetAudioEncoder(AudioEncoder encoder) => Need("setAudioEncoder", State.Configured);
        public void SetOutputFile(string path) { Need("setOutputFile", State.Configured); outputFile = path; }
        public void SetPreviewDisplay(Android.Views.Surface sv) => Need("setPreviewDisplay", State.Configured);
        public void SetVideoSize(int width, int height) { Need("setVideoSize", State.Configured); this.width = width; this.height = height; }
        public void SetVideoEncodingBitRate(int bitRate) => Need("setVideoEncodingBitRate", State.Configured);
        public void SetVideoFrameRate(int rate) => Need("setVideoFrameRate", State.Configured);
        public void SetOrientationHint(int degrees)
        {
            if (degrees != 0 && degrees != 90 && degrees != 180 && degrees != 270) throw new ArgumentException("Unsupported angle: " + degrees);
            rotation = degrees;
        }

        // Opens (creates) the output file, as Android does: a missing folder fails here.
        public void Prepare()
        {
            Need("prepare", State.Configured);
            if (outputFile == null) throw new InvalidOperationException("No output file specified");
            if (camera != null && camera.IsLocked) throw new InvalidOperationException("Camera is locked: call Camera.Unlock before recording");
            File.Create(outputFile).Dispose();
            state = State.Prepared;
        }

        public void Start() { Need("start", State.Prepared); clock.Restart(); state = State.Recording; }

        /// <summary>
        /// Android's stop throws when no data was recorded; here the duration is at least 1 ms, so
        /// Stop never fails for a short recording.
        /// </summary>
        public void Stop()
        {
            Need("stop", State.Recording);
            clock.Stop();
            File.WriteAllBytes(outputFile, Mp4((int)Math.Max(1, clock.ElapsedMilliseconds), width, height, rotation));
            state = State.Initial;
        }

        public void Release() { state = State.Released; camera = null; }
        protected override void Dispose(bool disposing) => Release();

        static byte[] BE(long v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        static byte[] Box(string type, params byte[][] parts)
        {
            var body = parts.SelectMany(p => p).ToArray();
            return BE(8 + body.Length).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        }

        // Transformation matrix {a b u, c d v, x y w}: a rotation by the hint, 16.16 fixed point (u, v, w 2.30).
        static byte[] Matrix(int degrees)
        {
            int cos = degrees == 0 ? 1 : degrees == 180 ? -1 : 0, sin = degrees == 90 ? 1 : degrees == 270 ? -1 : 0;
            return new long[] { cos << 16, sin << 16, 0, -sin << 16, cos << 16, 0, 0, 0, 0x40000000 }.SelectMany(BE).ToArray();
        }

        /// <summary>
        /// The trak holds only tkhd, with no media or sample tables, and mdat is all zero bytes, so
        /// the file plays no video, unlike a recording made on Android.
        /// </summary>
        static byte[] Mp4(int durationMs, int width, int height, int rotation)
        {
            var ftyp = Box("ftyp", Encoding.ASCII.GetBytes("isom"), BE(0x200), Encoding.ASCII.GetBytes("isomiso2avc1mp41"));
            var mvhd = Box("mvhd", BE(0), BE(0), BE(0), BE(1000), BE(durationMs), BE(0x10000), new byte[] { 1, 0 }, new byte[10],
                Matrix(0), new byte[24], BE(2));
            var tkhd = Box("tkhd", BE(3), BE(0), BE(0), BE(1), BE(0), BE(durationMs), new byte[8], new byte[8],
                Matrix(rotation), BE((long)width << 16), BE((long)height << 16));
            var mdat = Box("mdat", new byte[Math.Min(1 << 20, Math.Max(1024, durationMs))]);
            return ftyp.Concat(Box("moov", mvhd, Box("trak", tkhd))).Concat(mdat).ToArray();
        }
    }
}
