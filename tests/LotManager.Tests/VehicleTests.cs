/*
 * Covers vehicle search and the hub's category screens, driving the app with App.Do and checking
 * each change against the job records in App.Server.State. Most tests open a job's hub with
 * App.Hub and then a category with App.Open; the search test reaches the hub through main-menu row
 * 2 instead.
 */
using System.Linq;
using LotManager.Server;
using Xunit;

namespace LotManager.Tests
{
    /// <summary>Search and the vehicle hub's screens: description, location, history, holds, notes.</summary>
    public class VehicleTests
    {
        [Fact]
        public void SearchByPlateOpensTheVehicleHubAndANoMatchListsNothing()
        {
            App.LoggedIn();
            // Plate 6MNO321 belongs to LM4001, which must be the only result row.
            string sResults = App.Do("tap ranger_fragment_main_list 2", "wait QueryActivity", "type EditTextLicense 6MNO321", "tap ButtonSearch", "wait ResultsActivity");
            Assert.Contains("LM4001", sResults);
            Assert.Contains("(1 rows)", sResults);
            Assert.Contains("Description", App.Do("tap content_view 0", "wait vehicle_category_fragment_list"));

            // Two backs leave the hub and the results to return to the query screen for a search
            // with no match.
            App.Do("pause", "back", "pause", "back", "wait QueryActivity", "pause");
            Assert.Contains("content_view (0 rows)", App.Do("type EditTextLicense ZZZ999", "tap ButtonSearch", "wait ResultsActivity"));
        }

        [Fact]
        public void EditTheDescriptionAndTheResultsShowTheChange()
        {
            string sHub = App.Hub("LM4002");
            App.Open(sHub, "Description");
            // Waiting for 9NEW111 confirms the save before the server state is read.
            App.Do("wait DescriptionActivity", "tap edit", "pause", "select vehicle_color_list Blue", "type vehicle_plate 9NEW111", "tap save", "wait 9NEW111");
            Assert.Equal("9NEW111", App.Server.State.FindJob(4002).VehicleLicense);
            Assert.Equal("Blue", App.Server.State.FindJob(4002).VehicleColor);

            // Backing out twice reaches the results list, which must show the new plate.
            Assert.Contains("9NEW111", App.Do("pause", "back", "pause", "back", "wait ResultsActivity"));
        }

        [Fact]
        public void ChangeTheLocationAndTheHistoryShowsIt()
        {
            string sHub = App.Hub("LM4003");
            App.Open(sHub, "Location");
            App.Do("tap edit", "wait buttonEditLocationSave", "select spinnerEditLocationLot North Yard", "type textBoxEditLocationRow C",
                "type textBoxEditLocationSlot 12", "tap buttonEditLocationSave", "wait vehicle_row \"C\"");
            JobData oJob = App.Server.State.FindJob(4003);
            // North Yard, chosen in the spinner, is stored as lot 102.
            Assert.Equal(102, oJob.LotID);
            Assert.Equal("C", oJob.LotRow);
            Assert.Equal("12", oJob.LotSlot);

            App.Do("pause", "back", "wait CategoryActivity", "pause");
            string sHistory = App.Open(sHub, "History");
            sHistory = App.Do("wait HistoryActivity");
            Assert.Contains("admitted", sHistory);
            // The history must show the admission entry and the description of the job's last
            // history record.
            Assert.Contains(oJob.History.Last().TransactionDescription, sHistory);
        }

        [Fact]
        public void HoldsAreListed()
        {
            string sHub = App.Hub("LM4001");
            App.Open(sHub, "Holds");
            // The first hold's account code must appear on the hold screen.
            Assert.Contains(App.Server.State.FindJob(4001).Holds[0].AccountCode, App.Do("wait HoldActivity"));
        }

        [Fact]
        public void AddANoteAndAnEmptyNoteIsRefused()
        {
            string sHub = App.Hub("LM4001");
            App.Open(sHub, "Notes");
            // Tapping add with no text raises Note Error; after that is dismissed, the typed note
            // saves and appears in the list.
            App.Do("wait NoteActivity", "menu ActionMenuAdd", "wait NoteAddActivity", "tap ActivityAdd", "wait Note Error", "dialog OK", "pause",
                "type ActivityEditText1 Keys left at the office", "tap ActivityAdd", "wait Keys left at the office");
            Assert.Contains(App.Server.State.FindJob(4001).Notes, n => n.Text == "Keys left at the office");
        }
    }
}
