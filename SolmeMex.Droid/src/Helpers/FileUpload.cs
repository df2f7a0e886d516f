/*
 * Uploads a local file to the "data" container of the blob storage account named by
 * AppSettings.StorageConnectionString. The blob gets a new GUID name that keeps the file's
 * extension. Any exception from parsing, naming or uploading is passed to Crashes.TrackError.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Microsoft.AppCenter.Crashes;
using Microsoft.WindowsAzure.Storage;

using SolmeMex.Droid.Constants;

namespace SolmeMex.Droid.Helpers
{
    public class FileUpload
    {
        // Uploads the file to the blob container "data"; returns the blob's address, or null when it fails.
        public static async Task<string> UploadToBlob(string path)
        {
            try
            {
                var account = CloudStorageAccount.Parse(AppSettings.StorageConnectionString);
                var container = account.CreateCloudBlobClient().GetContainerReference("data");

                // Lower-cased so that "photo.PNG" gets image/png. Anything other than .png or
                // .mp4, including a path with no extension, is sent as image/jpeg.
                var extension = Path.GetExtension(path).ToLower();
                var blob = container.GetBlockBlobReference(Guid.NewGuid().ToString() + extension);
                switch (extension)
                {
                    case ".png": blob.Properties.ContentType = "image/png"; break;
                    case ".mp4": blob.Properties.ContentType = "video/mp4"; break;
                    default: blob.Properties.ContentType = "image/jpeg"; break;
                }

                await blob.UploadFromFileAsync(path);
                return blob.Uri.ToString();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return null;
            }
        }
    }
}
