/*
 * Checks login, the main menu each user gets, log off, and the Database screen through the device
 * console. xUnit builds a new instance per test, so every test gets its own Phone and API seed,
 * disposed afterwards. The Database test writes errors and car wash entries straight into the
 * app's local database while HOME and the documents folder point at the device's files folder,
 * then restores both.
 */
using System;
using System.IO;
using SolmeMex.Droid.Repositories;
using Xunit;
using static SolmeMex.Droid.Repositories.DatabaseService;

namespace SolmeMexDroid.Tests
{
    // The start: log in, the main menu by the user's modules, log off; the Database screen.
    [Collection("home")]
    public class StartTests : IDisposable
    {
        private readonly Phone _phone = new Phone();

        public void Dispose() => _phone.Dispose();

        [Fact]
        public void MainMenuShowsTheModulesOfEachUser()
        {
            // The driver logs in and off, then the washer logs in during the same run.
            var t = _phone.Run("type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnLogOff",
                "type txtUsername washer", "type txtPassword pass2", "tap btnLogin");
            var driver = Phone.After(t, "tap btnLogOff");
            // Everything before the log-off command is the driver's part, ending on the driver's
            // main menu.
            driver = t.Substring(0, t.IndexOf(driver, StringComparison.Ordinal));
            foreach (var button in new[] { "btnJobTrackerLaunch", "btnCarWashLaunch", "btnWorksheet", "btnTasksLaunch", "btnMovements", "btnHandover", "btnStockLaunch", "btnForms", "btnDatabase" })
            {
                // The trailing space keeps an id from matching a longer id that starts with it.
                Assert.Contains("#" + button + " ", driver);
            }
            Assert.Contains("Dan Driver", driver);
            Assert.Contains("[LoginActivity]", Phone.After(t, "tap btnLogOff"));

            // From the last login on is the washer's main menu.
            var washer = t.Substring(t.LastIndexOf("> tap btnLogin", StringComparison.Ordinal));
            Assert.Contains("Wendy Washer", washer);
            Assert.Contains("#btnCarWashLaunch", washer);
            Assert.Contains("#btnWorksheet", washer);
            Assert.Contains("#btnDatabase", washer);
            Assert.DoesNotContain("#btnJobTrackerLaunch", washer);
            Assert.DoesNotContain("#btnStockLaunch", washer);
        }

        [Fact]
        public void LoginRefusesEmptyFieldsAndWrongPasswords()
        {
            // The first login has no username, and the second has a wrong password.
            var t = _phone.Run("type txtPassword pass1", "tap btnLogin", "type txtUsername driver", "type txtPassword wrong", "tap btnLogin");
            // Only the part before the username is typed is searched for the empty-name message.
            Assert.Contains("Username can not be empty", t.Substring(0, t.IndexOf("> type txtUsername", StringComparison.Ordinal)));
            var wrong = t.Substring(t.LastIndexOf("> tap btnLogin", StringComparison.Ordinal));
            Assert.Contains("Wrong username or password", wrong);
            Assert.Contains("[LoginActivity]", wrong);
        }

        [Fact]
        public void DatabaseScreenListsErrorsAndWipesSyncedEntriesWithTheirImages()
        {
            var files = Path.Combine(_phone.Data, "files");
            Directory.CreateDirectory(files);
            var image = Path.Combine(files, "wash.jpg");
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            var home = Environment.GetEnvironmentVariable("HOME");
            var docs = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
            try
            {
                Environment.SetEnvironmentVariable("HOME", files);
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
                var db = new DatabaseService();
                db.AddError("older error");
                // Keeps the two errors more than a second apart, so their stored times differ and
                // the newer-first order checked below can follow from them.
                System.Threading.Thread.Sleep(1100);
                db.AddError("newer error");
                // Two synced entries, one pointing at the image file, and one not synced; the
                // screen counts only the synced two.
                db.AddNewCarWash(new CarWashHelper { VehicleReg = "AB12 CDE", Synced = true, Images = "[{\"ImageUrl\":\"" + image + "\"}]" });
                db.AddNewCarWash(new CarWashHelper { VehicleReg = "XY34 ZZZ", Synced = true });
                db.AddNewCarWash(new CarWashHelper { VehicleReg = "OPEN 1" });
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", docs);
            }

            // Screens are also started directly by name; the last one opens the notes screen with
            // no job given.
            var t = _phone.Run("type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "start DatabaseActivity", "tap btnDeleteCarwash", "tap Yes, Delete", "tap OK", "tap btnCloseDb", "start JtNotesActivity");
            var screen = Phone.After(t, "start DatabaseActivity");
            Assert.Contains("Car Wash synced entries: 2", screen);
            Assert.True(screen.IndexOf("newer error", StringComparison.Ordinal) < screen.IndexOf("older error", StringComparison.Ordinal));
            Assert.Contains("Please confirm", Phone.After(t, "tap btnDeleteCarwash"));
            var wiped = Phone.After(t, "tap Yes, Delete");
            Assert.Contains("2 entries deleted", wiped);
            Assert.Contains("Car Wash synced entries: 0", wiped);
            // Deleting the synced entries also deletes the image file of the first.
            Assert.False(File.Exists(image));
            Assert.Contains("[MainMenuActivity]", Phone.After(t, "tap btnCloseDb"));
            Assert.Contains("[JtNotesActivity]", Phone.After(t, "start JtNotesActivity"));
        }
    }
}
