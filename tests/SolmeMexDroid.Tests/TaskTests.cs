/*
 * Drives a simulated phone through login and the task screens with scripted commands, then checks
 * the screen transcript and the tasks the server returns from api/task. Each test builds its
 * commands with With, runs them through Phone.Run, and uses Phone.After to read what one command
 * produced. Posted checks are read back from the server after the run has finished.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // Tasks: the list from the API, a task's checks (TaskChecksFragment) posted to api/task/update.
    public class TaskTests
    {
        /// <summary>
        /// Logs in as driver and opens the task list. Every scripted run starts with these four
        /// commands, in this order.
        /// </summary>
        private static readonly string[] Login = { "type txtUsername driver", "type txtPassword pass1", "tap btnLogin", "tap btnTasksLaunch" };

        /// <summary>
        /// Concat builds a new array, so the shared Login array stays the same for every test.
        /// </summary>
        private static string[] With(params string[] commands) => Login.Concat(commands).ToArray();

        // The last check on the server's task with this identifier.
        private static JToken LastCheck(Phone phone, string identifier) =>
            phone.Get("api/task").First(t => (string)t["Identyfier"] == identifier)["Movement"]["Checks"].Last();

        [Fact]
        public void MovementCheckWithPhotosReachesTheServerAtTheGpsPosition()
        {
            using var phone = new Phone();
            // The gps command comes after row 0 (TSK-3001) is opened. The location button both
            // posts the check and returns to the overview.
            var t = phone.Run(With("item lvTaskView 0", "gps 53.48 -2.24", "seek TaskChecksFuelMeter 60", "check btnTaskCheck_damaekd",
                "type TaskCheckMileage 12345", "type TaskCheckNotes Scratch on door", "check radioButton3",
                "tap Photo", "tap Photo", "tap TaskChecks_GetLocationBtn"));

            Assert.Contains("0: TextView#text1 \"TSK-3001 - 11/12/2026 10:00 - New\"", Phone.After(t, "tap btnTasksLaunch"));
            Assert.Contains("TaskChecMileageLayout", Phone.After(t, "item lvTaskView 0"));
            Assert.Contains("\"Fuel level is 75%\"", Phone.After(t, "seek TaskChecksFuelMeter 60"));
            Assert.Contains("1: LinearLayout", Phone.After(t, "tap Photo"));
            var back = Phone.After(t, "tap TaskChecks_GetLocationBtn");
            Assert.Contains("[TasksOverviewActivity]", back);
            // Posting a check is expected to move the task's list status from New to Pending.
            Assert.Contains("TSK-3001 - 11/12/2026 10:00 - Pending", back);
            Assert.Contains("toast: Check added", back);

            var check = LastCheck(phone, "TSK-3001");
            Assert.Equal(0.75m, (decimal)check["FuelLevel"]);
            Assert.Equal(2, (int)check["CheckTime"]);
            Assert.True((bool)check["isDamaged"]);
            Assert.Equal("12345", (string)check["Mileage"]);
            Assert.Equal("Scratch on door", (string)check["Notes"]);
            Assert.Equal(53.48m, (decimal)check["Latitude"]);
            Assert.Equal(-2.24m, (decimal)check["Longitude"]);
            var images = check["Images"].Select(i => (string)i["EndPoint"]).ToList();
            // Two distinct endpoints show that each of the two photos was uploaded on its own.
            Assert.Equal(2, images.Distinct().Count());
            // Each uploaded photo must be downloadable and must start with the same fixed two-byte
            // header.
            Assert.All(images, url => Assert.Equal(new byte[] { 0xFF, 0xD8 }, Phone.Download(url).Take(2)));
        }

        [Fact]
        public void ACheckWhosePhotoCannotBeUploadedIsNotSent()
        {
            using var phone = new Phone();
            // This is set before Run, so the run's uploads go to storage that refuses the
            // connection.
            phone.Env["SOLMEMEX_STORAGE"] = Storage.Instance.DeniedConnectionString;
            var t = phone.Run(With("item lvTaskView 1", "tap Photo", "tap TaskChecks_GetLocationBtn"));

            var failed = Phone.After(t, "tap TaskChecks_GetLocationBtn");
            Assert.Contains("toast: Upload failed. Please try again", failed);
            Assert.DoesNotContain("alert: File upload", failed);
            Assert.DoesNotContain("toast: Check added", failed);
            // The null-conditional steps and LastOrDefault let this pass when the task has no
            // Movement or no Checks at all. That is what a check that was never posted leaves
            // behind.
            Assert.Null(phone.Get("api/task").First(x => (string)x["Identyfier"] == "TSK-3002")["Movement"]?["Checks"]?.LastOrDefault());
        }

        [Fact]
        public void SignCheckHidesTheMileageAndSendsTheNamedSignature()
        {
            using var phone = new Phone();
            var t = phone.Run(With("item lvTaskView 0", "check radioButton4", "type TaskCheckSignatureName Tom Brown", "sign signatureView",
                "tap TaskChecks_GetLocationBtn"));

            var sign = Phone.After(t, "check radioButton4");
            Assert.DoesNotContain("TaskCheckMileage", sign);
            Assert.Contains("SignaturePadView#signatureView", sign);
            Assert.Contains("toast: Check added", Phone.After(t, "tap TaskChecks_GetLocationBtn"));

            var check = LastCheck(phone, "TSK-3001");
            Assert.Equal(3, (int)check["CheckTime"]);
            Assert.True((bool)check["isSignature"]);
            Assert.Equal("Tom Brown", (string)check["SignatureName"]);
            // The signature is downloaded from SignatureUrl and compared with a fixed four-byte
            // header.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, Phone.Download((string)check["SignatureUrl"]).Take(4));
        }

        [Fact]
        public void PositionIsZeroOffAMovementOrWithoutAFixAndARemovedPhotoIsNotSent()
        {
            using var phone = new Phone();
            // Row 1 (TSK-3002) has no mileage layout. The first grid tap is cancelled and keeps
            // the photo, and the second is confirmed with Yes and removes it, so the check is
            // posted with no images.
            var t = phone.Run(With("gps 53.48 -2.24", "item lvTaskView 1", "tap Photo", "item TaskChecks_image_grid 0", "tap Cancel",
                "item TaskChecks_image_grid 0", "tap Yes", "tap TaskChecks_GetLocationBtn"));

            Assert.DoesNotContain("TaskChecMileageLayout", Phone.After(t, "item lvTaskView 1"));
            Assert.Contains("toast: Cancelled!", Phone.After(t, "tap Cancel"));
            Assert.DoesNotContain("TaskChecks_image_grid", Phone.After(t, "tap Yes"));
            var other = LastCheck(phone, "TSK-3002");
            Assert.Empty(other["Images"]);
            // A gps fix was given earlier in the run, yet a check on this task is expected to
            // carry a zero position.
            Assert.Equal(0m, (decimal)other["Latitude"]);
            Assert.Equal(0m, (decimal)other["Longitude"]);

            // A second run on the same phone and server sends no gps command, so the TSK-3001
            // movement check is expected with zero latitude and longitude.
            phone.Run(With("item lvTaskView 0", "tap TaskChecks_GetLocationBtn"));
            var movement = LastCheck(phone, "TSK-3001");
            Assert.Equal(0m, (decimal)movement["Latitude"]);
            Assert.Equal(0m, (decimal)movement["Longitude"]);
        }
    }
}
