/*
 * Drives a simulated phone into the worksheet screens after login, then checks the printed
 * transcript and the worksheets the server returns from api/worksheet. Each test starts with Open,
 * which logs in and opens one list row, adds its own commands, and runs them all in a single
 * Phone.Run. Phone.After slices the transcript at a command, and Sheet reads the saved worksheet
 * back from the server once the run is done. Upload failures are simulated by pointing
 * SOLMEMEX_STORAGE at storage that refuses the connection before the run starts.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // Worksheets on the device, from the main menu: list, details, labour with parts and a photo, signatures.
    public class WorksheetTests
    {
        // Logs in as driver and opens the worksheet in that row of the list (0: WS-2001 with a labour, 1: WS-2002 without).
        static string[] Open(int row, params string[] commands) =>
            new[] { "type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnWorksheet", "item lvList " + row }.Concat(commands).ToArray();

        /// <summary>
        /// Single throws unless exactly one worksheet has this Reference, so a missing or
        /// duplicated sheet fails the test here and not at a later assertion.
        /// </summary>
        static JToken Sheet(Phone phone, string reference) => phone.Get("api/worksheet").Single(w => (string)w["Reference"] == reference);

        [Fact]
        public void OpeningAWorksheetShowsItsDetails()
        {
            using var phone = new Phone();
            var t = phone.Run(Open(0));

            var list = Phone.After(t, "tap btnWorksheet");
            Assert.Contains("\"WS-2001 - Acme Leasing - Pending\"", list);
            Assert.Contains("\"WS-2002 - Brightway Rentals - New\"", list);
            Assert.DoesNotContain("WS-2003", list);
            var details = Phone.After(t, "item lvList 0");
            Assert.Contains("#txtReferenceWorksheet \"WS-2001\"", details);
            Assert.Contains("#txtCustomerWorksheet \"Acme Leasing\"", details);
            Assert.Contains("#txtAddressWoksheet \"1 Dock Road, Salford M5 3EF\"", details);
            Assert.Contains("#txtStartTimeWorksheet \"10/12/2026 09:00\"", details);
            Assert.Contains("#txtTravelTimeWorksheet \"1.5\"", details);
            Assert.Contains("item#menu_worksheet_details \"Details\" *", details);
        }

        [Fact]
        public void EditedDetailsAreSavedOnTheServer()
        {
            using var phone = new Phone();
            // Dates are built from DateTime.Today, which has no time part. Adding hours and
            // minutes to it therefore gives exact expected instants.
            var today = DateTime.Today;
            var next = today.AddDays(30);
            // Each picker button is followed by answer commands in dialog order. Start and finish
            // take a yyyy-MM-dd date and then a time, while the next-service button takes a date
            // only.
            var t = phone.Run(Open(1, "tap btnWorksheetComplete", "tap Edit worksheet",
                "type txtEditDescriptionWorksheet Service and new hose", "type txtEditTravelTimeWorksheet 2.25",
                "tap imgBtnEditStarttime", "answer " + today.ToString("yyyy-MM-dd"), "answer 08:05",
                "tap imgBtnEditFinishtime", "answer " + today.ToString("yyyy-MM-dd"), "answer 11:30",
                "tap imgBtnEditNextService", "answer " + next.ToString("yyyy-MM-dd"), "tap Save"));

            var saved = Phone.After(t, "tap Save");
            Assert.Contains("#txtDescriptionWorksheet \"Service and new hose\"", saved);
            var w = Sheet(phone, "WS-2002");
            Assert.Equal("Service and new hose", (string)w["Description"]);
            Assert.Equal(2.25m, (decimal)w["TravelTime"]);
            // For example, answering 08:05 on today's date is expected to be stored as today plus
            // 8 hours and 5 minutes.
            Assert.Equal(today.AddHours(8).AddMinutes(5), (DateTime)w["StartTime"]);
            Assert.Equal(today.AddHours(11).AddMinutes(30), (DateTime)w["FinishTime"]);
            // NextService gets no time answer, so it is expected to be midnight, 30 days from
            // today.
            Assert.Equal(next, (DateTime)w["NextService"]);
        }

        [Fact]
        public void DetailsSaveUnderADotDateCultureAndACancelledDateChangesNothing()
        {
            using var phone = new Phone();
            // Under a German locale, decimals are written with a comma and dates with dots. The
            // test expects saving to work regardless.
            phone.Env["LANG"] = "de_DE.UTF-8";
            // Answering cancel to the next-service date picker should leave that field as it was,
            // which for WS-2001 is null.
            var t = phone.Run(Open(0, "tap btnWorksheetComplete", "tap Edit worksheet", "tap imgBtnEditNextService", "answer cancel", "tap Save"));

            var saved = Phone.After(t, "tap Save");
            Assert.DoesNotContain("Something went wrong", saved);
            Assert.Contains("#txtStartTimeWorksheet \"10/12/2026 09:00\"", saved);
            var w = Sheet(phone, "WS-2001");
            // The displayed 10/12/2026 09:00 is day first. It must come back as the tenth of
            // December at 09:00, unchanged by the save.
            Assert.Equal(new DateTime(2026, 12, 10, 9, 0, 0), (DateTime)w["StartTime"]);
            Assert.Equal(JTokenType.Null, w["NextService"].Type);
        }

        [Fact]
        public void ALabourWhosePhotoCannotBeUploadedIsNotSentAndKeepsThePhoto()
        {
            using var phone = new Phone();
            phone.Env["SOLMEMEX_STORAGE"] = Storage.Instance.DeniedConnectionString;
            var t = phone.Run(Open(1, "tap Labour", "tap btnLabourAddNew", "type txtLabourDescription Fitted new pump",
                "tap btnWorksheetUploadImg", "tap btnSubmitWorksheet"));

            var failed = Phone.After(t, "tap btnSubmitWorksheet");
            Assert.Contains("toast: Something went wrong. Please try again", failed);
            Assert.DoesNotContain("alert: File upload", failed);
            Assert.Empty(Sheet(phone, "WS-2002")["Labours"]);
            // The photo stays on the phone after the failed submit: exactly one .jpg is found
            // anywhere under its data directory.
            Assert.Single(System.IO.Directory.GetFiles(phone.Data, "*.jpg", System.IO.SearchOption.AllDirectories));
        }

        [Fact]
        public void ACompletedWorksheetShowsCompletedInTheList()
        {
            using var phone = new Phone();
            // Completion is chosen from the menu that btnWorksheetComplete opens. The run should
            // end back on the overview list.
            var t = phone.Run(Open(1, "tap btnWorksheetComplete", "tap Complete worksheet"));

            var list = Phone.After(t, "tap Complete worksheet");
            Assert.Contains("[WorksheetOverviewActivity]", list);
            Assert.Contains("\"WS-2002 - Brightway Rentals - Completed\"", list);
            Assert.Contains("toast: Worksheet completed", list);
            Assert.DoesNotContain("bottom sheet", list);
            Assert.Equal(2, (int)Sheet(phone, "WS-2002")["Status"]);
        }

        [Fact]
        public void LabourListShowsTheLaboursOrNoLabour()
        {
            using var phone = new Phone();
            var t = phone.Run(Open(0, "tap Labour", "back", "item lvList 1", "tap Labour"));

            // IndexOf finds the first "> tap Labour" and the first "> back", so this cuts out only
            // the WS-2001 labour list shown before going back. The later WS-2002 list is read
            // through Phone.After.
            var labour = t.Substring(t.IndexOf("> tap Labour"), t.IndexOf("> back") - t.IndexOf("> tap Labour"));
            Assert.Contains("#txtLabourJobDescription \"Replaced the hydraulic seal\"", labour);
            Assert.Contains("#txtLabourImages \"Images: 1\"", labour);
            Assert.Contains("#txtLabourParts \"Parts: 2\"", labour);
            Assert.DoesNotContain("No labour", labour);
            var none = Phone.After(t, "tap Labour");
            Assert.Contains("TextView \"No labour\"", none);
        }

        [Fact]
        public void ALabourWithPartsAndAPhotoReachesTheServer()
        {
            using var phone = new Phone();
            // The photo is taken before switching to Parts. The first part's price is typed with a
            // decimal comma (12,50), and the second part has no price at all.
            var t = phone.Run(Open(1, "tap Labour", "tap btnLabourAddNew", "type txtLabourDescription Fitted new pump",
                "tap btnWorksheetUploadImg", "tap Parts",
                "tap btnPartsAddNew", "type txtPartName Pump", "type txtPartNumber P-1", "type txtPartQuantity 1", "type txtPartPrice 12,50", "tap Add",
                "tap btnPartsAddNew", "type txtPartName Clip", "type txtPartNumber C-2", "type txtPartQuantity 4", "tap Add",
                "tap btnSubmitWorksheet"));

            Assert.Contains("ImageView#frame_layout_image (image)", Phone.After(t, "tap btnWorksheetUploadImg"));
            // A part added without a price is expected to be listed as 0.00.
            Assert.Contains("#txtPartPriceList \"0.00\"", Phone.After(t, "tap Add"));
            var list = Phone.After(t, "tap btnSubmitWorksheet");
            Assert.Contains("#txtLabourJobDescription \"Fitted new pump\"", list);
            Assert.Contains("#txtLabourParts \"Parts: 2\"", list);

            var labour = Sheet(phone, "WS-2002")["Labours"].Single();
            Assert.Equal("Fitted new pump", (string)labour["Description"]);
            var parts = labour["Parts"].Select(p => ((string)p["Name"], (string)p["Number"], (int)p["Quantity"], (decimal)p["Price"])).ToList();
            // Parts are compared as tuples in the order they were added, so 12,50 must arrive as
            // 12.50 and the missing price as 0.
            Assert.Equal(new[] { ("Pump", "P-1", 1, 12.50m), ("Clip", "C-2", 4, 0m) }, parts);
            var photo = Phone.Download((string)labour["Images"].Single()["EndPoint"]);
            // A length over 100 and a fixed two-byte header rule out an empty upload or an upload
            // of some other kind.
            Assert.True(photo.Length > 100 && photo[0] == 0xFF && photo[1] == 0xD8);
            // The camera's 640x480 photo has no EXIF orientation: it is not turned.
            Assert.Equal(640, SkiaSharp.SKBitmap.DecodeBounds(photo).Width);
        }

        [Fact]
        public void CustomerAndEngineerSignaturesShowTheirNamesAndImages()
        {
            using var phone = new Phone();
            // Each signature follows the same steps: open the pad from its add button, draw, type
            // a name and confirm. The customer comes first and the engineer second.
            var t = phone.Run(Open(1, "tap Signature",
                "tap Add customer signature", "sign signatureView", "type txtSignatureName Jane Smith", "tap btnAddSignature",
                "tap Add engineer signature", "sign signatureView", "type txtSignatureName Dan Driver", "tap btnAddSignature"));

            var done = Phone.After(t, "tap btnAddSignature");
            Assert.Contains("#txtCustomerSignature \"Jane Smith\"", done);
            Assert.Contains("#txtEngineerName \"Dan Driver\"", done);
            Assert.Contains("ImageView#imgCustomerSignature (image)", done);
            Assert.Contains("ImageView#imgEngineerSignature (image)", done);
            // Once both signatures exist, neither add button is shown any more.
            Assert.DoesNotContain("btnAddCustomer", done);
            Assert.DoesNotContain("btnAddEngineer", done);
            var signatures = Sheet(phone, "WS-2002")["Signatures"];
            // The server is expected to keep signatures in the order they were added: customer,
            // then engineer.
            Assert.Equal(new[] { "Jane Smith", "Dan Driver" }, signatures.Select(s => (string)s["Name"]));
            Assert.All(signatures, s => Assert.True(Phone.Download((string)s["Endpoint"]).Length > 0));
        }

        [Fact]
        public void AnEmptyLabourDescriptionOrSignatureNameIsRefused()
        {
            using var phone = new Phone();
            // The labour is submitted without a description, and the signature is drawn but never
            // named.
            var t = phone.Run(Open(1, "tap Labour", "tap btnLabourAddNew", "tap btnSubmitWorksheet",
                "tap Signature", "tap Add customer signature", "sign signatureView", "tap btnAddSignature"));

            var labour = Phone.After(t, "tap btnSubmitWorksheet");
            Assert.Contains("toast: Labour description is empty", labour);
            var signature = Phone.After(t, "tap btnAddSignature");
            Assert.Contains("toast: Please enter name", signature);
            // The refused signature leaves the pad on screen so a name can still be entered.
            Assert.Contains("SignaturePadView#signatureView", signature);
            var w = Sheet(phone, "WS-2002");
            Assert.Empty(w["Labours"]);
            // Neither refused entry may reach the server.
            Assert.Empty(w["Signatures"]);
        }
    }
}
