/*
 * Drives the handover screens and the forms list on the device through Phone. The printed screens
 * are compared with the server's api/handover and api/forms data, including the offline path where
 * the API is stopped after a first run.
 */
using System.Linq;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // Handover list and details, and the forms list, driven on the device from the main menu.
    public class HandoverTests
    {
        /// <summary>
        /// Logs in with the driver account, and Session adds the test's commands after these steps.
        /// </summary>
        static readonly string[] Login = { "type txtUsername driver", "type txtPassword pass1", "tap btnLogin" };

        static string[] Session(params string[] commands) => Login.Concat(commands).ToArray();

        [Fact]
        public void HandoverOpensWithItsNotesAndImagesToPageThrough()
        {
            using var phone = new Phone();
            // The test opens row 1, the second handover, then the first image of its grid in the
            // pager, pages to the second image and goes back twice.
            var t = phone.Run(Session("tap btnHandover", "item lvHandoverView 1", "item gvImages 0", "item viewPager 1", "back", "back"));

            var list = Phone.After(t, "tap btnHandover");
            var ids = phone.Get("api/handover").Select(h => (string)h["Identyfier"]).ToList();
            Assert.Equal(new[] { "HO-4002", "HO-4001" }, ids);
            // The screen lists the handovers in the same order as the API.
            Assert.True(list.IndexOf("\"HO-4002\"") < list.IndexOf("\"HO-4001\""), list);

            var details = Phone.After(t, "item lvHandoverView 1");
            Assert.Contains("[HandoverDetailsActivity]", details);
            Assert.Contains("#txtIdentyfier \"HO-4001\"", details);
            Assert.Contains("#txtStartNotes \"Two scratches on the passenger door\"", details);
            Assert.Contains("#txtFinishNotes \"Handed back with a full tank\"", details);
            Assert.Contains("#txtNameCustomerStart \"Jane Smith\"", details);
            Assert.Contains("#txtNameCustomerFinish \"Jane Smith\"", details);
            // Splitting on the row text and subtracting one counts its occurrences, so the details
            // screen shows two images.
            Assert.Equal(2, details.Split("ImageView#imageView (image)").Length - 1);

            var pager = Phone.After(t, "item gvImages 0");
            Assert.Contains("ViewPager#viewPager current:0", pager);
            Assert.Contains("1: ImageView (image)", pager);
            Assert.Contains("ViewPager#viewPager current:1", Phone.After(t, "item viewPager 1"));

            // Substring starts at the first "> back", so Split gives an empty piece first, then
            // the screen after the first back and then the screen after the second. The first back
            // closes the pager, and the second returns to the list.
            var backs = t.Substring(t.IndexOf("> back")).Split("> back");
            Assert.Contains("[HandoverDetailsActivity]", backs[1]);
            Assert.DoesNotContain("ViewPager", backs[1]);
            Assert.Contains("[HandoverActivity]", backs[2]);
        }

        [Fact]
        public void WithTheApiStoppedTheListShowsFromTheKeptCopy()
        {
            using var phone = new Phone();
            // This run loads the list while the API is up, so the app keeps a copy of it.
            phone.Run(Session("tap btnHandover"));
            phone.StopApi();
            // The main menu is started directly, without logging in again.
            var t = phone.Run("start MainMenuActivity", "tap btnHandover", "item lvHandoverView 0", "back", "tap btn_back", "tap btnForms");

            var list = Phone.After(t, "tap btnHandover");
            Assert.Contains("toast: Offline: showing the saved handovers", list);
            Assert.Contains("#codeText \"HO-4002\"", list);
            Assert.Contains("#codeText \"HO-4001\"", list);
            // Row 0 is HO-4002, whose start notes here come from the kept copy.
            var details = Phone.After(t, "item lvHandoverView 0");
            Assert.Contains("#txtStartNotes \"Keys left at reception, spare wheel missing\"", details);
            // The forms have no kept copy, so they fail offline.
            Assert.Contains("alert: Error - Could not load the forms", Phone.After(t, "tap btnForms"));

            // nothing kept yet: an error, no list
            using var fresh = new Phone();
            // Logs in while the API is still up, then stops the API before any handover list is
            // loaded.
            fresh.Run(Login);
            fresh.StopApi();
            var none = Phone.After(fresh.Run("start MainMenuActivity", "tap btnHandover"), "tap btnHandover");
            Assert.Contains("alert: Error - Could not load the handovers", none);
            Assert.DoesNotContain("codeText", none);
        }

        [Fact]
        public void FormsListShowsBothForms()
        {
            using var phone = new Phone();
            var forms = Phone.After(phone.Run(Session("tap btnForms")), "tap btnForms");

            Assert.Contains("[FormsActivity]", forms);
            foreach (var form in phone.Get("api/forms"))
            {
                Assert.Contains($"#txt_list \"{form["Name"]}\"", forms);
                Assert.Contains($"#txt_listTitle \"{form["FormId"]}\"", forms);
            }
            // A row 1 exists and no row 2 does, so exactly two forms are listed.
            Assert.Contains("1: LinearLayout", forms);
            Assert.DoesNotContain("2: LinearLayout", forms);
        }
    }
}
