/*
 * Runs movement flows on the device and checks the screens and the movements the API then returns.
 * Open logs in and opens the movements list, and With appends each test's commands. The class's
 * own After picks the n-th run of a repeated command, where Phone.After only gives the last.
 * Movement reads one movement by id and gives null once the API no longer lists it. Each test uses
 * a new Phone, so row indexes follow the seeded order in the class comment.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // Movements on the device: new between linked sites, completion by the site's checks, cancel.
    // Seeded list, newest first: 0 MV44 DDD (plain site), 1 MV33 CCC (plain), 2 MV22 BBB (damage site), 3 MV11 AAA (mileage, fuel, signature).
    public class MovementsTests
    {
        private static readonly string[] Open = { "type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnMovements" };

        private static string[] With(params string[] commands) => Open.Concat(commands).ToArray();

        // The screen after the n-th (from 0) run of that command.
        private static string After(string t, string command, int n)
        {
            // Starts at -1 so the first search begins at 0, and each later search begins one past
            // the previous match; for example, n = 1 with tap Complete gives the screen after its
            // second run.
            var at = -1;
            for (var i = 0; i <= n; i++) at = t.IndexOf("> " + command, at + 1);
            Assert.True(at >= 0, $"no '{command}' #{n}");
            // The screen runs until the next echoed command, or to the end of the transcript.
            var next = t.IndexOf("\n> ", at + 2);
            return next < 0 ? t.Substring(at) : t.Substring(at, next - at);
        }

        /// <summary>
        /// FirstOrDefault gives null when no movement has this id, which the cancel test relies on.
        /// </summary>
        private static JObject Movement(Phone phone, int id) =>
            (JObject)phone.Get("api/movements").FirstOrDefault(m => (int)m["MovementsId"] == id);

        [Fact]
        public void NewMovementGoesBetweenLinkedSites()
        {
            using var phone = new Phone();
            // Rows 0 and 1 pick the from and to sites; the first save has no registration and is
            // refused, and the second has a lowercase one.
            var t = phone.Run(With("tap btnNew", "item lvList 0", "item lvList 1", "tap btnSave",
                "type txtAddNewCarReg ab12 cde", "type txtNotes for a valet", "tap btnSave"));

            Assert.Contains("\"Site from\"", Phone.After(t, "tap btnNew"));
            var to = Phone.After(t, "item lvList 0");
            Assert.Contains("\"Site to\"", to);
            Assert.Contains("\"Valet Centre\"", to);
            Assert.Contains("toast: Please enter registration", After(t, "tap btnSave", 0));
            var list = Phone.After(t, "tap btnSave");
            Assert.Contains("toast: Movement added", list);
            // The registration typed as ab12 cde is listed in capitals.
            Assert.Contains("\"AB12 CDE\"", list);

            var mv = phone.Get("api/movements").Single(m => (string)m["Identyfier"] == "AB12 CDE");
            Assert.Equal("North Depot", (string)mv["SiteFromStr"]);
            Assert.Equal("Valet Centre", (string)mv["SiteToStr"]);
            Assert.Equal("for a valet", (string)mv["Notes"]);
            // A new movement starts with status 0; completed ones below are expected at 2.
            Assert.Equal(0, (int)mv["MovementStatus"]);
        }

        [Fact]
        public void CompletingFromCheckedSiteAsksMileageFuelThenSignature()
        {
            using var phone = new Phone();
            // Three Complete taps: without mileage, with mileage but no fuel, then with fuel item
            // 2; then three signature saves: empty, name only, and name with a drawing.
            var t = phone.Run(With("item lvMovements 3", "tap Complete", "type txt_datamovement_mileage 12345", "tap Complete",
                "item sp_datamovement_fuellevel 2", "tap Complete", "tap btnSaveSignature", "type txtSignatureName Sam Smith",
                "tap btnSaveSignature", "sign signatureView", "tap btnSaveSignature"));

            Assert.Contains("\"MV11 AAA\"", Phone.After(t, "item lvMovements 3"));
            Assert.Contains("toast: Please enter mileage", After(t, "tap Complete", 0));
            Assert.Contains("toast: Please select fuel level", After(t, "tap Complete", 1));
            var sign = After(t, "tap Complete", 2);
            Assert.Contains("[MovementSignatureActivity]", sign);
            // No alert appears on the step into the signature screen.
            Assert.DoesNotContain("alert:", sign);
            Assert.Contains("toast: Please enter name", After(t, "tap btnSaveSignature", 0));
            Assert.Contains("toast: Please sign", After(t, "tap btnSaveSignature", 1));
            var done = Phone.After(t, "tap btnSaveSignature");
            Assert.Contains("[MainMenuActivity]", done);
            Assert.Contains("toast: Signature saved", done);

            var mv = Movement(phone, 1);
            Assert.Equal(2, (int)mv["MovementStatus"]);
            Assert.Equal(12345, (int)mv["MovementChecks"][0]["Mileage"]);
            // Fuel item 2 is sent as 75.
            Assert.Equal(75f, (float)mv["MovementChecks"][0]["FuelLevel"]);
            Assert.Equal("Sam Smith", (string)mv["Signature"]["Name"]);
            // The signature image must download and be non-empty.
            Assert.NotEmpty(Phone.Download((string)mv["SignatureUrl"]));
        }

        [Fact]
        public void CompletingFromDamageSiteUploadsPhotos()
        {
            using var phone = new Phone();
            // Complete opens the photo screen; an upload with no photo is refused, then two photos
            // are added and uploaded.
            var t = phone.Run(With("item lvMovements 2", "tap Complete", "tap btnUploadMovementsImages",
                "tap btnAddImage", "tap btnAddImage", "tap btnUploadMovementsImages"));

            var photos = Phone.After(t, "tap Complete");
            Assert.Contains("[MovementImagesActivity]", photos);
            Assert.Contains("\"MV22 BBB\"", photos);
            Assert.DoesNotContain("alert:", photos);
            Assert.Contains("toast: Please take a photo", After(t, "tap btnUploadMovementsImages", 0));
            // After the second add, the list has a row at index 1.
            Assert.Contains("1: LinearLayout", Phone.After(t, "tap btnAddImage"));
            var done = Phone.After(t, "tap btnUploadMovementsImages");
            Assert.Contains("[MainMenuActivity]", done);
            Assert.Contains("toast: Images uploaded", done);

            var mv = Movement(phone, 2);
            Assert.Equal(2, (int)mv["MovementStatus"]);
            Assert.Equal(2, mv["Images"].Count());
            // Both images are sent with ImgState 1.
            Assert.All(mv["Images"], i => Assert.Equal(1, (int)i["ImgState"]));
            Assert.NotEmpty(Phone.Download((string)mv["Images"][0]["EndPoint"]));
        }

        [Fact]
        public void CompletingFromPlainSiteSaysCompleted()
        {
            using var phone = new Phone();
            // A site with no checks completes at once; after closing, the reopened list no longer
            // shows the movement.
            var t = phone.Run(With("item lvMovements 1", "tap Complete", "tap Close", "tap btnMovements"));

            Assert.Contains("alert: Success - Movement completed", Phone.After(t, "tap Complete"));
            Assert.Contains("[MainMenuActivity]", Phone.After(t, "tap Close"));
            Assert.DoesNotContain("MV33 CCC", Phone.After(t, "tap btnMovements"));
            Assert.Equal(2, (int)Movement(phone, 3)["MovementStatus"]);
        }

        [Fact]
        public void CancellingAsksThenRemovesTheMovement()
        {
            using var phone = new Phone();
            // The first prompt is dismissed with cancel and the movement stays; the second is
            // answered yes.
            var t = phone.Run(With("item lvMovements 0", "tap Cancel movement", "answer cancel", "tap Cancel movement", "answer yes"));

            Assert.Contains("prompt: Confirmation", After(t, "tap Cancel movement", 0));
            var kept = Phone.After(t, "answer cancel");
            Assert.Contains("[MovementsActivity]", kept);
            Assert.DoesNotContain("prompt:", kept);
            Assert.Contains("[MainMenuActivity]", Phone.After(t, "answer yes"));
            // Movement 4 is gone while seeded movement 3 remains.
            Assert.Null(Movement(phone, 4));
            Assert.NotNull(Movement(phone, 3));
        }
    }
}
