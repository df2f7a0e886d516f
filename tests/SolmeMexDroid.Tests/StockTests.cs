/*
 * Runs the stock module on the device and checks its screens and what the API stores. Login logs
 * in and opens the stock locations, With appends a test's commands, and Rows counts image rows on
 * a printed screen. The first test walks one long script through locations, a location's stock, a
 * details alert, a refused new stock, back navigation and a started camera screen. The second adds
 * stock with a photo and a video and checks the uploaded files by their leading bytes.
 */
using System.Linq;
using System.Text;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // The stock module on the device: locations, their stock and its details, new stock with a photo and a video.
    public class StockTests
    {
        private static readonly string[] Login = { "type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnStockLaunch" };

        private static string[] With(params string[] commands) => Login.Concat(commands).ToArray();

        [Fact]
        public void LocationShowsItsStockAndARowsDetails()
        {
            using var phone = new Phone();
            // Row 1 opens the second location and row 0 of its stock shows its details; later,
            // rows are tapped by their text instead.
            var t = phone.Run(With("item lvLookupView 1", "item lvLookupView 0", "tap Close",
                "tap btnNew", "tap btnSave", "tap Cancel", "back", "screen", "back",
                "tap btnStockLaunch", "tap Main Depot", "tap WASH-EXP", "tap Close", "start CameraTestActivity", "tap btnCapture"));

            var locations = Phone.After(t, "tap btnStockLaunch");
            Assert.Contains("\"Main Depot\"", locations);
            Assert.Contains("\"City Branch\"", locations);

            var stock = Phone.After(t, "item lvLookupView 1");
            Assert.Contains("TextView#txtLocation \"City Branch\"", stock);
            Assert.Contains("TextView#tvAddassetitemCode \"FC-DISP\"", stock);
            // No stock code with that prefix is listed at this location.
            Assert.DoesNotContain("STO-", stock);

            var details = Phone.After(t, "item lvLookupView 0");
            Assert.Contains("alert: CD34 EFG - Client: Citrus Car Club", details);
            Assert.Contains("Code: FC-DISP", details);
            Assert.Contains("Location: City Branch", details);
            Assert.Contains("Zone: Forecourt", details);

            // New stock needs a registration: refused, nothing sent.
            Assert.Contains("toast: Please enter registration", Phone.After(t, "tap btnSave"));
            // The API still holds a single stock for location 2.
            Assert.Single(phone.Get("api/stock?locationId=2"));

            // back: the locations, then the main menu
            Assert.Contains("TextView#txtLocation \"Locations\"", Phone.After(t, "screen"));
            Assert.Contains("[MainMenuActivity]", Phone.After(t, "back"));

            // A stock whose code is in no zone of its location shows an empty zone.
            var moved = Phone.After(t, "tap WASH-EXP");
            Assert.Contains("alert: GH78 IJK", moved);
            // The zone line ends right after its label.
            Assert.Contains("Zone: \n", moved);

            // Started without an image list, the camera screen works on an empty one.
            Assert.Contains("GifImageView#GifImageView (image)", Phone.After(t, "tap btnCapture"));
        }

        [Fact]
        public void NewStockWithPhotoAndVideoIsUploaded()
        {
            using var phone = new Phone();
            // Codes item 3 and clients item 2 are picked; the save leads to the images screen,
            // where a photo is added, the video screen is left once without recording, then opened
            // again to record.
            var t = phone.Run(With("item lvLookupView 0", "tap btnNew", "type txtCarReg xy19 stk", "item spCodes 3", "item spClients 2",
                "type txtStockNote Left keys", "tap btnSave", "tap StockAddImage",
                "tap StockAddVideo", "tap btnBack",
                "tap StockAddVideo", "tap btnCapture", "tap btnStop", "tap btnUploadStockImages"));

            var images = Phone.After(t, "tap btnSave");
            Assert.Contains("[StockImagesActivity]", images);
            Assert.Contains("TextView#txtCarReg \"XY19 STK\"", images);
            // One photo gives one image row.
            Assert.Equal(1, Rows(Phone.After(t, "tap StockAddImage")));

            // back from the camera screen without recording: the same stock's images
            var back = Phone.After(t, "tap btnBack");
            Assert.Contains("[StockImagesActivity]", back);
            Assert.Contains("TextView#txtCarReg \"XY19 STK\"", back);
            Assert.Equal(1, Rows(back));

            Assert.Contains("GifImageView#GifImageView (image)", Phone.After(t, "tap btnCapture"));
            // Stopping the recording adds a second row.
            Assert.Equal(2, Rows(Phone.After(t, "tap btnStop")));
            Assert.Contains("[MainMenuActivity]", Phone.After(t, "tap btnUploadStockImages"));

            // The registration typed in lowercase is stored in capitals.
            var stock = phone.Get("api/stock?locationId=1").Single(s => (string)s["Vehicle"]["CarReg"] == "XY19 STK");
            // Codes item 3 is sent as STO-LONG.
            Assert.Equal("STO-LONG", (string)stock["Code"]["Name"]);
            Assert.Equal("Citrus Car Club", (string)stock["Client"]["Name"]);
            Assert.Equal("Left keys", (string)stock["Notes"]);
            var urls = stock["Images"].Select(i => (string)i["EndPoint"]).ToList();
            Assert.Equal(2, urls.Count);
            var photo = Phone.Download(urls.Single(u => u.EndsWith(".jpg")));
            // A JPEG begins with the bytes FF D8.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, photo.Take(2));
            var video = Phone.Download(urls.Single(u => u.EndsWith(".mp4")));
            // An MP4 file carries the box type ftyp at bytes 4 to 7.
            Assert.Equal("ftyp", Encoding.ASCII.GetString(video, 4, 4));
        }

        /// <summary>
        /// Each image row prints one line with the frame_layout_image id.
        /// </summary>
        private static int Rows(string screen) => screen.Split('\n').Count(l => l.Contains("ImageView#frame_layout_image"));
    }
}
