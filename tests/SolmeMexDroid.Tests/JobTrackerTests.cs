/*
 * Drives the job tracker through the device console and checks both the printed screens and what
 * the API then holds. Each test makes its own Phone, so the API starts from its seed. It builds a
 * command script with Menu or Pending, runs it and slices the transcript with Phone.After, which
 * picks the last run of a command, then Job re-reads one job from the pending endpoint. The upload
 * tests first write rows straight into the app's local database through Database, which points
 * HOME and the documents folder at the device's files folder only while the database is opened;
 * the home collection keeps these tests apart from others that change the same process-wide
 * variables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using SolmeMex.Droid.Helpers;
using SolmeMex.Droid.Repositories;
using Xunit;
using static SolmeMex.Droid.Helpers.ModelHelper;
using static SolmeMex.Droid.Repositories.DatabaseService;

namespace SolmeMexDroid.Tests
{
    // The job tracker on the device. Pending rows: 0 JT-1002 (id 2, audit), 1 JT-1003 (id 3), 2 JT-1001 (id 1, two images).
    [Collection("home")]
    public class JobTrackerTests
    {
        /// <summary>
        /// Logs in as the driver and opens the job tracker menu, then appends the given commands in
        /// order.
        /// </summary>
        static string[] Menu(params string[] more) => new[] { "type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnJobTrackerLaunch" }.Concat(more).ToArray();
        /// <summary>
        /// Also opens the pending list, so row indexes in later commands follow the seeded order in
        /// the class comment.
        /// </summary>
        static string[] Pending(params string[] more) => Menu(new[] { "tap btnPending" }.Concat(more).ToArray());
        /// <summary>
        /// Signs in through Phone.Get and picks the one job with this Id; Single throws if the
        /// pending list holds none or more than one.
        /// </summary>
        static JToken Job(Phone phone, int id) => phone.Get("api/jt/getpendingdata").Single(j => (int)j["Id"] == id);

        [Fact]
        public void PendingListsTheJobsAndRefreshReloadsThem()
        {
            using var phone = new Phone();
            // The first pending screen and the refreshed one are both checked, then back leaves
            // one level to the job tracker menu and another to the main menu.
            var t = phone.Run(Pending("tap btn_refresh", "tap btn_back", "back"));
            // (?s) lets the dot cross line ends, so the pattern demands the three references in
            // this order anywhere on the screen, with the first job's address between the first
            // two.
            foreach (var screen in new[] { Phone.After(t, "tap btnPending"), Phone.After(t, "tap btn_refresh") })
                Assert.Matches("(?s)\"JT-1002\".*\"Harbour Yard, M3 3HY, Salford\".*\"JT-1003\".*\"JT-1001\"", screen);
            Assert.Contains("toast: Jobs refreshed", Phone.After(t, "tap btn_refresh"));
            Assert.Contains("[JtMainMenu]", Phone.After(t, "tap btn_back"));
            Assert.Contains("[MainMenuActivity]", Phone.After(t, "back"));
        }

        [Fact]
        public void AJobShowsItsSectionsAndPagesThroughItsImages()
        {
            using var phone = new Phone();
            // Row 2 is the job with Id 1; its images open in a pager, and item viewPager 1 turns
            // to the second page.
            var t = phone.Run(Pending("item lvPendingView 2", "tap btnImages", "item viewPager 1"));
            var details = Phone.After(t, "item lvPendingView 2");
            foreach (var text in new[] { "JT-1001", "Valet and tyre check before delivery", "Northside Depot", "Requested", "Notes", "Services", "Signature", "Diagram", "EntryImage" })
                Assert.Contains('"' + text + '"', details);
            // Only the audited job at row 0 gets an audit button.
            Assert.DoesNotContain("btnAudit", details);
            // The pager dump must show page 1 as current, with pages 0 and 1 both images.
            Assert.Contains("ViewPager#viewPager current:1\n      0: ImageView (image)\n      1: ImageView (image)", Phone.After(t, "item viewPager 1"));
        }

        [Fact]
        public void AddingANoteShowsItAndSendsIt()
        {
            using var phone = new Phone();
            var t = phone.Run(Pending("item lvPendingView 2", "tap btnNotes", "tap btn_add_note", "type txt_note Tyres look worn", "tap btn_save"));
            // The new note is listed after the seeded one, and the toast follows on the same
            // screen.
            Assert.Matches("(?s)Keys are at reception.* - Tyres look worn\".*toast: Note added", Phone.After(t, "tap btn_save"));
            // The added note is the last of the job's notes, and its header holds the same name
            // the main menu shows for the driver.
            var note = Job(phone, 1)["Notes"].Last();
            Assert.Equal(("Tyres look worn", "Dan Driver"), ((string)note["Note"], (string)note["Header"]));
        }

        [Fact]
        public void AddingTwoServicesCompletesTheSection()
        {
            using var phone = new Phone();
            // Rows 0 and 2 of the services list are picked; after saving, item lvList 1 taps the
            // completed Services section, which then only shows the saved choices in an alert.
            var t = phone.Run(Pending("item lvPendingView 2", "tap btnServices", "item itemsListview 0", "item itemsListview 2", "tap saveButton", "item lvList 1"));
            Assert.Contains("toast: Services added", Phone.After(t, "tap saveButton"));
            Assert.Matches("(?s)alert: Information - Selected services:.*Full valet - Interior and exterior valet,.*Tyre check - Pressures", Phone.After(t, "item lvList 1"));
            Assert.Equal(new[] { "Full valet", "Tyre check" }, Job(phone, 1)["Services"].Select(s => (string)s["Name"]));
        }

        [Fact]
        public void SigningSendsTheDrawnSignature()
        {
            using var phone = new Phone();
            // Row 1 is the job with Id 3; sign signatureView draws on the pad before saving, and
            // item lvList 2 taps the Signature section again.
            var t = phone.Run(Pending("item lvPendingView 1", "tap btnSignature", "type txtName Sam Signer", "sign signatureView", "tap btnSave", "item lvList 2"));
            Assert.Contains("toast: Signature added", Phone.After(t, "tap btnSave"));
            Assert.Contains("toast: Section already completed", Phone.After(t, "item lvList 2"));
            var signature = Job(phone, 3)["Signature"];
            Assert.Equal("Sam Signer", (string)signature["Name"]);
            // The stored endpoint is fetched from blob storage and decoded: it must hold at least
            // one black pixel from the drawing and a white bottom-left corner.
            using var png = SKBitmap.Decode(Phone.Download((string)signature["Endpoint"]));
            Assert.Contains(png.Pixels, p => p == SKColors.Black);
            Assert.Equal(SKColors.White, png.GetPixel(0, png.Height - 1));
        }

        [Fact]
        public void AnAuditIsSavedWithItsAnswersAndComment()
        {
            using var phone = new Phone();
            // The note is written before any row is tapped, and tapping its button selects nothing.
            var t = phone.Run(Pending("item lvPendingView 0", "tap btnAudit", "tap audit_question_btnNote", "type textboxNote_text Bay swept", "tap OK",
                "item lvAudit 0", "item lvAudit 1", "tap Save", "tap btnAudit"));
            // Tapping the first audit row shows the first question.
            Assert.Contains("Is the fire exit unobstructed?", Phone.After(t, "item lvAudit 0"));
            Assert.Contains("toast: Audit saved", Phone.After(t, "tap Save"));
            Assert.Contains("toast: Section already completed", Phone.After(t, "tap btnAudit"));
            // Rows 0 and 1 were tapped and saved as Yes, the untapped third question is saved as
            // No, and only the first answer carries the note.
            var answers = Job(phone, 2)["Audit"]["Answers"];
            Assert.Equal(new[] { "Yes", "Yes", "No" }, answers.Select(a => (string)a["Answer"]));
            Assert.Equal(new[] { "Bay swept", null, null }, answers.Select(a => (string)a["Comment"]));
        }

        [Fact]
        public void EmptyNoteServicesNameAndSignatureAreRefused()
        {
            using var phone = new Phone();
            // Each section is tried with nothing entered: an empty note, no services, then a
            // signature save without a name and again with a name but no drawing.
            var t = phone.Run(Pending("item lvPendingView 2", "tap btnNotes", "tap btn_add_note", "tap btn_save", "tap btn_cancel", "tap btn_back",
                "tap btnServices", "tap saveButton", "tap backButton", "tap btnSignature", "tap btnSave", "type txtName Sam Signer", "tap btnSave"));
            Assert.Contains("toast: Please enter note", Phone.After(t, "tap btn_save"));
            Assert.Contains("toast: No services selected", Phone.After(t, "tap saveButton"));
            // Because tap btnSave runs twice and Phone.After returns the last, the first run is
            // checked on the whole transcript: its name toast must come before the name is typed.
            Assert.Matches("(?s)> tap btnSave\n.*toast: Name can not be empty\n> type txtName", t);
            Assert.Contains("toast: Signature can not be empty", Phone.After(t, "tap btnSave"));
            var job = Job(phone, 1);
            // Nothing was added: the one seeded note remains, there are no services and the
            // signature is still null.
            Assert.Equal((1, 0, JTokenType.Null), (job["Notes"].Count(), job["Services"].Count(), job["Signature"].Type));
        }

        [Fact]
        public void OpeningTheMenuUploadsStoredDamageAndDiagramImages()
        {
            using var phone = new Phone();
            // The device keeps its files under Data/files, and the rows below are written there
            // before the app starts.
            var files = Directory.CreateDirectory(Path.Combine(phone.Data, "files")).FullName;
            var db = Database(files);
            // Two damage photos for job 1, each with its own note, copied from the seed images.
            var damage = new[] { new ImageItem { ImageOriginal = Copy(files, "jt-job-1.jpg", "d1.jpg"), Note = "Scratch" }, new ImageItem { ImageOriginal = Copy(files, "jt-job-2.jpg", "d2.jpg"), Note = "Dent" } };
            db.AddDamageJob(new DamageTable { JobId = 1, Images = JsonConvert.SerializeObject(damage) });
            // One diagram point with one photo for entry 3.
            var point = new JtPoint { x = 10, y = 20, Images = new List<JtAsset> { new JtAsset { EndPoint = Copy(files, "jt-job-2.jpg", "p1.jpg") } } };
            var diagram = new JtDiagram { MainImage = Copy(files, "jt-diagram.png", "main.png"), Points = new List<JtPoint> { point } };
            db.AddDiagramJob(new DiagramTable { EntryId = 3, Diagram = JsonConvert.SerializeObject(new DiagramHelper { Diagram = diagram }) });

            // 2 damage photos + 1 diagram main image + 1 point photo = 4, uploaded as soon as the
            // job tracker menu opens.
            Assert.Contains("toast: 4 images has been uploaded", Phone.After(phone.Run(Menu()), "tap btnJobTrackerLaunch"));
            // Job 1 already had two seeded images, so the uploaded damage photos are its third and
            // fourth, in the order stored.
            var images = Job(phone, 1)["Images"].Skip(2).ToList();
            Assert.Equal(new[] { "Scratch", "Dent" }, images.Select(i => (string)i["Notes"]));
            var sent = Job(phone, 3)["Diagram"];
            // The uploaded blobs must match the local files byte for byte.
            Assert.Equal(File.ReadAllBytes(diagram.MainImage), Phone.Download((string)sent["MainImage"]));
            Assert.Equal(File.ReadAllBytes(damage[1].ImageOriginal), Phone.Download((string)images[1]["EndPoint"]));
            // The point photo's local path has been replaced by a web address.
            Assert.StartsWith("http", (string)sent["Points"][0]["Images"][0]["EndPoint"]);
            // Uploaded rows are removed from the local database.
            Assert.Empty(db.GetDamages());
            Assert.Empty(db.GetDiagramJobs());
        }

        [Fact]
        public void ADiagramWhosePointPhotoFailsToUploadStaysOnThePhone()
        {
            using var phone = new Phone();
            var files = Directory.CreateDirectory(Path.Combine(phone.Data, "files")).FullName;
            var db = Database(files);
            // gone.jpg is never created, so this point photo cannot be read.
            var point = new JtPoint { x = 10, y = 20, Images = new List<JtAsset> { new JtAsset { EndPoint = Path.Combine(files, "gone.jpg") } } };
            var diagram = new JtDiagram { MainImage = Copy(files, "jt-diagram.png", "main.png"), Points = new List<JtPoint> { point } };
            db.AddDiagramJob(new DiagramTable { EntryId = 3, Diagram = JsonConvert.SerializeObject(new DiagramHelper { Diagram = diagram }) });

            phone.Run(Menu());
            // The job keeps no diagram and the local row remains.
            Assert.Equal(JTokenType.Null, Job(phone, 3)["Diagram"].Type);
            Assert.Single(db.GetDiagramJobs());
        }

        [Fact]
        public void ASignatureThatCannotBeStoredIsNotSent()
        {
            using var phone = new Phone();
            var files = Directory.CreateDirectory(Path.Combine(phone.Data, "files")).FullName;
            // A plain file named Pictures sits in the files folder, so no folder of that name can
            // be created there, and saving the signature fails.
            File.WriteAllText(Path.Combine(files, "Pictures"), "");
            var t = phone.Run(Pending("item lvPendingView 1", "tap btnSignature", "type txtName Sam Signer", "sign signatureView", "tap btnSave"));
            var screen = Phone.After(t, "tap btnSave");
            // The app stays on the signature screen with an error, and the API keeps no signature.
            Assert.Contains("[JtSignatureActivity]", screen);
            Assert.Contains("alert: Error - Can not save the signature", screen);
            Assert.Equal(JTokenType.Null, Job(phone, 3)["Signature"].Type);
        }

        [Fact]
        public void AJobWhoseLocationAndModuleHaveNoCustomerOpens()
        {
            using var phone = new Phone();
            // A first run lets the app write its cached lookup data into its shared preferences on
            // the device.
            phone.Run(Pending());
            var file = Path.Combine(phone.Data, "shared_prefs", "Variables.xml");
            var prefs = System.Xml.Linq.XDocument.Load(file);
            // The cache is a JSON string under the JtCachedData key; Single throws if that key is
            // missing or repeated.
            var cached = prefs.Root.Elements("string").Single(e => (string)e.Attribute("name") == "JtCachedData");
            var data = JObject.Parse(cached.Value);
            // Location 1 and the first module lose their customer before the cache is written
            // back.
            data["Locations"].Single(l => (int)l["Id"] == 1)["Customer"] = null;
            data["Modules"][0]["JtCustomer"] = null;
            cached.Value = data.ToString();
            prefs.Save(file);
            // The details screen is started directly for job 1 with the edited cache and must list
            // only the Notes section.
            var details = Phone.After(phone.Run("start JtPendingDetailsActivity JobId=1"), "start");
            Assert.Contains("ListView#lvList\n      0: LinearLayout\n        TextView#txtServiceName \"Notes\"", details);
            Assert.DoesNotContain("1: LinearLayout", details);
        }

        // A seed image copied into the device's files folder.
        static string Copy(string files, string seed, string name)
        {
            // File.Copy without overwrite throws if the name already exists, so each name can be
            // used once per device.
            File.Copy(Path.Combine(Phone.Root, "stubs/Api/seed-images", seed), Path.Combine(files, name));
            return Path.Combine(files, name);
        }

        // The app's database in the device's files folder (HOME and the documents folder, as the device sets them).
        static DatabaseService Database(string files)
        {
            // The current values are kept for the restore; a null one removes the variable again
            // when restored.
            var old = new[] { "HOME", "XDG_DOCUMENTS_DIR" }.Select(Environment.GetEnvironmentVariable).ToArray();
            Environment.SetEnvironmentVariable("HOME", files);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
            // The finally block runs after the constructor returns, so only the constructor sees
            // the device's folders.
            try { return new DatabaseService(); }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", old[0]);
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", old[1]);
            }
        }
    }
}
