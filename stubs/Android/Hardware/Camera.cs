// Stand-in for Android.Hardware.Camera (Mono.Android): the device's one back camera as plain state (parameters,
// locked for this process or unlocked for a MediaRecorder, released). Using it after Release throws.
using System;
using System.Collections.Generic;

namespace Android.Hardware
{
    public class Camera : Java.Lang.Object
    {
        Parameters parameters = new Parameters();
        bool released;
        internal bool IsLocked { get; private set; } = true;

        Camera() { }

        public static Camera Open() => new Camera();

        void Check() { if (released) throw new InvalidOperationException("Camera is being used after Camera.release() was called"); }

        public Parameters GetParameters() { Check(); return parameters.Copy(); }
        public void SetParameters(Parameters p) { Check(); parameters = p.Copy(); }

        public void SetDisplayOrientation(int degrees)
        {
            Check();
            if (degrees != 0 && degrees != 90 && degrees != 180 && degrees != 270) throw new ArgumentException("Invalid display orientation " + degrees);
        }

        public void Unlock() { Check(); IsLocked = false; }
        public void Release() { released = true; }
        protected override void Dispose(bool disposing) => Release();

        public class Parameters : Java.Lang.Object
        {
            public const string FocusModeAuto = "auto";
            public const string FocusModeContinuousPicture = "continuous-picture";

            public string FocusMode { get; set; } = FocusModeAuto;
            public int MaxNumFocusAreas => 1;
            public IList<Area> FocusAreas { get; set; }

            internal Parameters Copy() => new Parameters { FocusMode = FocusMode, FocusAreas = FocusAreas == null ? null : new List<Area>(FocusAreas) };
        }

        // A focus area; the app only clears them.
        public class Area : Java.Lang.Object { }
    }
}
