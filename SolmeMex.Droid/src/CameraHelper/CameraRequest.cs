/*
 * Plain data holders that describe one camera capture and its outcome. CameraRequest gathers the
 * capture options: which camera to use, the orientation, the save folder and file-name prefix,
 * JPEG-style quality, size limits, an optional Overlay and the shutter button resource.
 * CameraResult reports back the saved file path and whether the front camera was used. Overlay
 * owns its own Margins object, built from whichever constructor is called.
 */
using System;

using Android.Content.Res;

namespace SolmeMex.Droid.CameraHelper
{
    public class Margins
    {
        public int Left {get;set;}
        public int Top {get;set;}
        public int Right {get;set;}
        public int Bottom {get;set;}

        public Margins(int left, int top, int right, int bottom){
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Uniform margin: the one value is copied to all four sides, so new Margins(8) equals new
        /// Margins(8, 8, 8, 8).
        /// </summary>
        public Margins(int margin){
            Left = margin;
            Top = margin;
            Right = margin;
            Bottom = margin;
        }
    }

    public class Overlay
    {
        public int Resource { get; set; }
        public Margins Margins { get; set; }
        public Overlay(int resource, int marginLeft, int marginTop, int marginRight, int marginBottom)
        {
            this.Resource = resource;
            this.Margins = new Margins(marginLeft, marginTop, marginRight, marginBottom);
        }
        /// <summary>
        /// This overload leaves Margins null, so readers of Overlay.Margins must handle a missing
        /// value.
        /// </summary>
        public Overlay(int resource)
        {
            this.Resource = resource;
        }
        public Overlay(int resource, int margin)
        {
            this.Resource = resource;
            this.Margins = new Margins(margin);
        }
    }

    public class CameraRequest
    {
        public bool UseFrontCamera{get;set;}
        public SurfaceOrientation Orientation {get;set;}
        /// <summary>
        /// Folder name used when the caller does not set one.
        /// </summary>
        public string  PicturesDirectory {get;set;} = "CameraPics";

        public string  ImageNamePrefix {get;set;} = "";

        public string InitialMessage {get;set;}

        public LayoutMode LayoutMode {get;set;}

        /// <summary>
        /// Setter clamps into the range 1..100, for example 150 becomes 100 and 0 or -5 become 1;
        /// the getter starts at 100 from the backing field.
        /// </summary>
        public int CompressionQuality{
            get{
                return _compressionQuality;
            }
            set{
                _compressionQuality = Math.Min(100, Math.Max(value, 1));
            }
        }

        public int MaxWidthOrHeight{get;set;}

        public int ReqWidth {get;set;}

        public int ReqHeight {get;set;}

        public Overlay Overlay {get;set;}

        public int ShootButtonResource {get;set;}

        public string[] ColorEffects {get;set;}

        /// <summary>
        /// Backing store for CompressionQuality; its initial 100 is the value a request has before
        /// the setter is ever called.
        /// </summary>
        private int _compressionQuality = 100;


    }

    public class CameraResult
    {
        public string FilePath { get; set; }
         public bool FrontCameraUsed { get; set; }
    }
}
