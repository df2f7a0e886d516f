/*
 * Holds one grid entry's file paths, state label, user note and upload flag.
 */
namespace SolmeMex.Droid.Helpers
{
    public class ImageItem
    {
        public string ImageResourceId { get; set; }
        public string ImageOriginal { get; set; }
        public string ImageUploaded { get; set; }
        public string ImgState { get; set; }
        public string Note { get; set; }
        public bool Uploaded { get; set; }
    }
}
