/*
 * Drives the app through creating inventory checks, then reads App.Server.State to see what the
 * server stored. CreateCheck logs in, opens the checks list from main-menu row 3, adds a check
 * covering the first two lots and waits for its description before returning that screen's text;
 * both tests start from it.
 */
using System.Linq;
using LotManager.Server;
using Xunit;

namespace LotManager.Tests
{
    public class InventoryCheckTests
    {
        private static string CreateCheck(string sDescription)
        {
            App.LoggedIn();
            // Checking lotlist rows 0 and 1 is what produces the "Main Lot, North Yard" summary
            // asserted in the first test.
            return App.Do("tap ranger_fragment_main_list 3", "wait ListCheckActivity", "pause", "menu menuitem_add", "wait AddCheckActivity",
                "type edit_check_description " + sDescription, "check lotlist 0", "check lotlist 1", "tap btn_save", "wait " + sDescription);
        }

        [Fact]
        public void CreateACheckAndConfirmAVehiclesPlace()
        {
            string sList = CreateCheck("Night count");
            Assert.Contains("Lots: Main Lot, North Yard", sList);

            // RowOf finds the new check's row within the returned list text rather than assuming a
            // fixed index.
            App.Do("tap List " + App.RowOf(sList, "Night count"), "wait QueryActivity", "type EditTextBarcode LM4006", "tap ButtonSearch",
                "wait LM4006", "tap content_view 0", "wait ConfirmActivity", "pause",
                "select spinner_lot Main Lot", "type edit_lot_row D", "type edit_lot_slot 7", "tap btn_confirm", "wait ResultsActivity");

            JobData oJob = App.Server.State.FindJob(4006);
            // Main Lot, chosen in the spinner above, is stored as lot 101.
            Assert.Equal(101, oJob.LotID);
            Assert.Equal("D", oJob.LotRow);
            Assert.Equal("7", oJob.LotSlot);
            Assert.Contains(App.Server.State.InventoryChecks, c => c.Description == "Night count" && c.Vehicles.Any(v => v.JobID == 4006 && v.LotRow == "D"));
        }

        [Fact]
        public void CloseAllEmptiesTheListAndAnEmptyDescriptionIsRefused()
        {
            CreateCheck("Morning count");
            string sScreen = App.Do("pause", "menu menuitem_close", "dialog Yes", "wait (0 rows)");
            Assert.DoesNotContain(App.Server.State.InventoryChecks, c => c.IsOpen);

            // No description is typed, so saving raises Save Error and no open check appears on
            // the server.
            sScreen = App.Do("pause", "menu menuitem_add", "wait AddCheckActivity", "check lotlist 0", "tap btn_save", "wait Save Error");
            Assert.DoesNotContain(App.Server.State.InventoryChecks, c => c.IsOpen);
        }
    }
}
