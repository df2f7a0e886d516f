/*
 * Drives the car wash module through Phone, which runs scripts of device commands and returns the
 * transcript. The tests then check both the printed screens and the server's api/carwash data.
 * Each script logs in, opens the module and acts like a user: it adds, removes and completes
 * entries, takes photos and opens the history. After and Phone.After pick out the screen that
 * follows a given command, so each toast or list state is checked against the step that caused it.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // The car wash module on the device, from the main menu's Car Wash button.
    public class CarWashTests
    {
        /// <summary>
        /// Logs in and opens the car wash list. driver/pass1 is the default account, and
        /// washer/pass2 is used where a test depends on that account's settings.
        /// </summary>
        private static string[] Open(string user = "driver", string password = "pass1") =>
            new[] { "type txtUsername " + user, "type txtPassword " + password, "tap btnLogin", "tap btnCarWashLaunch" };

        /// <summary>
        /// Adds an entry with only its registration and leaves code, client and notes unset.
        /// </summary>
        private static string[] NewEntry(string reg) => new[] { "tap btnAddNewCarWash", "type txtAddNewCarReg " + reg, "tap btnSave" };

        // The screen after the n-th command (from 0) of the transcript that starts with this text.
        private static string After(string t, string command, int n) => t.Split("\n> ").Where(s => s.StartsWith(command)).ElementAt(n);

        /// <summary>
        /// Gives the server's first wash with that registration, or null when the server has none,
        /// which the removal tests assert.
        /// </summary>
        private static JToken Wash(Phone phone, string reg) => phone.Get("api/carwash").FirstOrDefault(w => (string)w["Vehicle"]["CarReg"] == reg);

        [Fact]
        public void AddsEntriesRefusesAnOpenRegistrationAndFilters()
        {
            using var phone = new Phone();
            var t = phone.Run(Open().Concat(new[]
            {
                "tap btnAddNewCarWash", "tap btnSave",
                "type txtAddNewCarReg ab12 cde", "item spCodes 1", "item spClients 2", "type txtNotes Muddy sills", "tap btnSave",
            }).Concat(NewEntry("AB12 CDE")).Concat(new[] { "tap btnCancelAddNew" }).Concat(NewEntry("XY34 ZZZ"))
                .Concat(new[] { "type svCarWashView y3", "type svCarWashView" }).ToArray());

            // The first Save comes with an empty registration, and the second saves "ab12 cde",
            // which the list shows as "AB12 CDE". The third tries the same registration again
            // while that entry is still open.
            Assert.Contains("toast: Please enter registration", After(t, "tap btnSave", 0));
            Assert.Contains("TextView#vehReg \"AB12 CDE\"", After(t, "tap btnSave", 1));
            Assert.Contains("toast: Registration AB12 CDE is already on the list", After(t, "tap btnSave", 2));
            var all = Phone.After(t, "tap btnSave");
            Assert.Contains("\"XY34 ZZZ\"", all);
            // The refused duplicate must not add a row, so exactly one screen line may name AB12
            // CDE.
            Assert.Single(all.Split('\n'), l => l.Contains("\"AB12 CDE\""));

            // The filter "y3" matches XY34 ZZZ despite the difference in case, but it does not
            // match AB12 CDE.
            var filtered = Phone.After(t, "type svCarWashView y3");
            Assert.Contains("\"XY34 ZZZ\"", filtered);
            Assert.DoesNotContain("\"AB12 CDE\"", filtered);
            // Typing the field with no text clears the filter, because the device's Tail gives an
            // empty string. The trailing newline makes the pattern differ from the earlier "type
            // svCarWashView y3" command.
            Assert.Contains("\"AB12 CDE\"", Phone.After(t, "type svCarWashView\n"));
        }

        [Fact]
        public void CompletesAnEntryWithItsPhotosSyncsItThenTheDatabaseScreenWipesIt()
        {
            using var phone = new Phone();
            // Completion is tried three times: with no photos, with only a Before photo, and with
            // both, and the last try is confirmed. Each btnAddImage adds one photo.
            var t = phone.Run(Open().Concat(new[]
            {
                "tap btnAddNewCarWash", "type txtAddNewCarReg AB12 CDE", "item spCodes 1", "item spClients 2", "type txtNotes Muddy sills", "tap btnSave",
                "tap AB12 CDE", "tap carwash_btnComplete",
                "tap Before images", "tap btnAddImage", "tap btn_back",
                "tap AB12 CDE", "tap carwash_btnComplete",
                "tap After images", "tap btnAddImage", "tap btn_back",
                "tap AB12 CDE", "tap carwash_btnComplete", "tap Yes, complete",
            }).ToArray());

            Assert.Contains("toast: 'Before' images are not taken", After(t, "tap carwash_btnComplete", 0));
            Assert.Contains("toast: 'After' images are not taken", After(t, "tap carwash_btnComplete", 1));
            var photo = After(t, "tap btnAddImage", 0);
            Assert.Contains("TextView#txtImageState \"Before images\"", photo);
            Assert.Contains("0: ImageView (image)", photo);
            Assert.Contains("carWash_imgCountAfter \"1\"", Phone.After(t, "tap btn_back"));

            var done = Phone.After(t, "tap Yes, complete");
            Assert.Contains("toast: Created: 1, completed: 1, images: 2", done);
            Assert.DoesNotContain("AB12 CDE", done);

            var wash = Wash(phone, "AB12 CDE");
            // With the server's lists, item 1 of spCodes and item 2 of spClients resolve to these
            // names.
            Assert.Equal(new[] { "WASH-FULL", "Citrus Car Club", "Muddy sills" }, new[] { (string)wash["Code"]["Name"], (string)wash["Client"], (string)wash["Notes"] });
            Assert.NotEqual(JTokenType.Null, wash["CompletedAt"].Type);
            // ImgState 0 marks the Before photo and 1 the After photo, as the image screens used
            // show. The states are sorted because their order is not asserted here.
            Assert.Equal(new[] { 0, 1 }, wash["Images"].Select(i => (int)i["ImgState"]).OrderBy(x => x));
            // Every uploaded image must start with the 0xFF byte that begins JPEG data.
            Assert.All(wash["Images"], i => Assert.Equal(0xFF, Phone.Download((string)i["EndPoint"])[0]));

            // The two photos stay on the device after the sync until the database screen deletes
            // the synced entries.
            Assert.Equal(2, Directory.GetFiles(phone.Data, "*.jpg", SearchOption.AllDirectories).Length);
            // The new run logs in again before it opens the database screen.
            t = phone.Run("type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnDatabase", "tap Delete synced entries", "tap Yes, Delete");
            Assert.Contains("\"Car Wash synced entries: 1\"", Phone.After(t, "tap btnDatabase"));
            var wiped = Phone.After(t, "tap Yes, Delete");
            Assert.Contains("Success - 1 entries deleted", wiped);
            Assert.Contains("\"Car Wash synced entries: 0\"", wiped);
            Assert.Empty(Directory.GetFiles(phone.Data, "*.jpg", SearchOption.AllDirectories));
        }

        [Fact]
        public void RemovesEntriesOnlyWithAReasonLocallyAndOnTheServer()
        {
            using var phone = new Phone();
            // Three entries are opened. CC33 CCC is removed before any sync, and completing AA11
            // AAA is what sends the others to the server.
            var t = phone.Run(Open("washer", "pass2").Concat(NewEntry("AA11 AAA")).Concat(NewEntry("BB22 BBB")).Concat(NewEntry("CC33 CCC"))
                .Concat(new[] { "tap CC33 CCC", "tap alert_outstanding_btnRemove", "tap textboxRemark_btnOk", "type textboxRemark_text Booked twice",
                    "tap textboxRemark_btnOk", "tap AA11 AAA", "tap carwash_btnComplete", "tap Yes, complete" }).ToArray());

            // Pressing OK with an empty reason is refused, and the entry stays.
            Assert.Contains("toast: Please enter reason", After(t, "tap textboxRemark_btnOk", 0));
            var removed = After(t, "tap textboxRemark_btnOk", 1);
            Assert.Contains("toast: Entry has been removed", removed);
            Assert.DoesNotContain("CC33 CCC", removed);
            Assert.Contains("\"BB22 BBB\"", removed);

            // isImageRequired is off for this user: the completion needs no photos; the sync also creates the open entry.
            var synced = Phone.After(t, "tap Yes, complete");
            Assert.Contains("toast: Created: 2, completed: 1, images: 0", synced);
            Assert.DoesNotContain("AA11 AAA", synced);
            Assert.NotEqual(JTokenType.Null, Wash(phone, "AA11 AAA")["CompletedAt"].Type);
            Assert.NotNull(Wash(phone, "BB22 BBB"));
            // CC33 CCC was removed before the sync, so it never reached the server.
            Assert.Null(Wash(phone, "CC33 CCC"));

            // BB22 BBB now exists on the server because the earlier sync created it, so removing
            // it on the device must delete the server's entry too.
            t = phone.Run(Open("washer", "pass2").Concat(new[] { "tap BB22 BBB", "tap alert_outstanding_btnRemove", "type textboxRemark_text Customer left", "tap textboxRemark_btnOk" }).ToArray());
            removed = Phone.After(t, "tap textboxRemark_btnOk");
            Assert.Contains("toast: Entry has been removed", removed);
            Assert.DoesNotContain("BB22 BBB", removed);
            Assert.Null(Wash(phone, "BB22 BBB"));
        }

        [Fact]
        public void HistoryListsTheServersWashesAndCompletesOne()
        {
            using var phone = new Phone();
            // WA33 DRT is refused for lacking a Before photo and the dialog is cancelled. WA11 SHX
            // is then completed.
            var t = phone.Run(Open().Concat(new[]
            {
                "tap btnCarWashHistory", "tap WA33 DRT", "tap btnComplete", "tap btnCancel", "tap WA11 SHX", "tap btnComplete", "tap Yes, complete",
            }).ToArray());

            var history = Phone.After(t, "tap btnCarWashHistory");
            Assert.Contains("-- alert: History", history);
            Assert.All(new[] { "WA11 SHX", "WA22 CLN", "WA33 DRT" }, reg => Assert.Contains("#vehicleText \"" + reg + "\"", history));
            Assert.Contains("toast: 'Before' images are not taken", After(t, "tap btnComplete", 0));
            var done = Phone.After(t, "tap Yes, complete");
            Assert.Contains("[MainMenuActivity]", done);
            Assert.Contains("toast: Job completed successfully", done);
            Assert.NotEqual(JTokenType.Null, Wash(phone, "WA11 SHX")["CompletedAt"].Type);
            // The cancelled WA33 DRT stays open on the server.
            Assert.Equal(JTokenType.Null, Wash(phone, "WA33 DRT")["CompletedAt"].Type);
        }

        [Fact]
        public void HistoryPhotosGoToTheServersEntryEvenWhenALocalEntryHasItsId()
        {
            using var phone = new Phone();
            var t = phone.Run(Open("washer", "pass2").Concat(NewEntry("AB12 CDE")).Concat(new[]
            {
                "tap btnCarWashHistory", "tap WA11 SHX", "tap Before images", "tap btnAddImage", "tap btn_back",
                "tap btnCarWashHistory", "tap WA33 DRT", "tap Before images", "tap btnAddImage", "tap btn_back",
                "tap btnCarWashHistory", "tap WA33 DRT", "tap After images", "tap btnAddImage", "tap btn_back",
                "tap btnCarWashHistory", "tap WA33 DRT", "tap btnComplete", "tap Yes, complete",
            }).ToArray());

            // WA11 SHX has server id 1, AB12 CDE local id 1: the seed's Before photo and the new one show.
            Assert.Contains("1: ImageView (image)", After(t, "tap btnAddImage", 0));
            // The local AB12 CDE entry shares id 1 with WA11 SHX, yet it still has no Before photo
            // after one was taken for WA11 SHX.
            Assert.Contains("carWash_imgCountBefore \"0\"", After(t, "tap btn_back", 0));
            // The new photo joined the server's existing Before photo of WA11 SHX.
            Assert.Equal(2, Wash(phone, "WA11 SHX")["Images"].Count(i => (int)i["ImgState"] == 0));
            Assert.Contains("toast: Job completed successfully", Phone.After(t, "tap Yes, complete"));
            var wash = Wash(phone, "WA33 DRT");
            Assert.NotEqual(JTokenType.Null, wash["CompletedAt"].Type);
            // WA33 DRT got its Before photo first and its After photo second. This order is
            // asserted here without sorting.
            Assert.Equal(new[] { 0, 1 }, wash["Images"].Select(i => (int)i["ImgState"]));
            Assert.All(wash["Images"], i => Assert.Equal(0xFF, Phone.Download((string)i["EndPoint"])[0]));
        }

        [Fact]
        public void KeepsASyncedEntryWhenTheServerCannotRemoveIt()
        {
            using var phone = new Phone();
            // AA11 AAA stays open, but the sync done by completing BB22 BBB also creates it on the
            // server, as the removal test shows with "Created: 2".
            phone.Run(Open("washer", "pass2").Concat(NewEntry("AA11 AAA")).Concat(NewEntry("BB22 BBB"))
                .Concat(new[] { "tap BB22 BBB", "tap carwash_btnComplete", "tap Yes, complete" }).ToArray());
            phone.StopApi();

            // "start CarWashActivity" opens the module directly, without logging in. With the API
            // stopped, removing this synced entry fails, and restarting the activity shows AA11
            // AAA still listed.
            var t = phone.Run("start CarWashActivity", "tap AA11 AAA", "tap alert_outstanding_btnRemove", "type textboxRemark_text Booked twice",
                "tap textboxRemark_btnOk", "start CarWashActivity");
            Assert.Contains("toast: Entry could not be removed", Phone.After(t, "tap textboxRemark_btnOk"));
            Assert.Contains("\"AA11 AAA\"", Phone.After(t, "start CarWashActivity"));
        }
    }
}
