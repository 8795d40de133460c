/*
 * Tests of the admit flow driven through the app's real screens. Each device test first resets the
 * app to a logged-in main menu with App.LoggedIn, then sends text commands to the device, and
 * finally checks the job records in the in-process server's state. The validation theory at the
 * end builds PendingVehicle objects directly and never touches the device.
 */
using System.IO;
using System.Linq;
using LotManager.Server;
using QuameFen.Shared.Core.Models.LotManager;
using Xunit;

namespace LotManager.Tests
{
    public class AdmitTests
    {
        /// <summary>
        /// Resolved under the test output folder. The first test passes this image to the "scan"
        /// command and then expects LM7777 as the stored barcode.
        /// </summary>
        private static string Barcode { get { return Path.Combine(System.AppContext.BaseDirectory, "Data", "barcode-LM7777.png"); } }

        [Fact]
        public void AdmitAPendingTowIntoALotWithAScannedBarcode()
        {
            App.LoggedIn();
            // "wait 5001" blocks until the pending list shows job 5001. The same screen must also
            // list 5002, so both pending tows are present.
            string sScreen = App.Do("tap ranger_fragment_main_list 0", "wait 5001");
            Assert.Contains("5002", sScreen);

            // Row 0 is taken to be job 5001 here, while the other tests locate rows by text with
            // RowOf. The barcode is scanned from the image, then the lot and the dropped start
            // time are chosen before admitting.
            App.Do("tap Admit_Pending_Fragment_Content 0", "wait AdmitActivity", "scan " + Barcode, "menu Admit_Admit_Fragment_Barcode",
                "select Admit_Admit_Fragment_Spinner_LotList North Yard", "check Admit_Admit_Fragment_RadioButton_StartTime_Dropped",
                "tap Admit_Admit_Fragment_Button_Admit", "wait MainActivity");

            JobData oJob = App.Server.State.FindJob(5001);
            Assert.Equal(JobStatus.STORED, oJob.Status);
            Assert.Equal("LM7777", oJob.Barcode);
            // The lot was chosen by its name, North Yard, and is checked by the ID the server
            // stored, 102.
            Assert.Equal(102, oJob.LotID);
            // The Dropped radio button is recorded on the job as "DROP".
            Assert.Equal("DROP", oJob.AdmitStartTimeType);
            // An admitted job must drop out of the pending list as well as change status.
            Assert.DoesNotContain(oJob, App.Server.State.PendingJobs());
        }

        [Fact]
        public void EditFromAdmitOpensTheHubAndTheEditedBarcodeComesBack()
        {
            App.LoggedIn();
            string sScreen = App.Do("tap ranger_fragment_main_list 0", "wait 5002");
            // Edit from the admit screen opens the vehicle hub for this tow, titled with its year,
            // colour, make and model. Hub row 2 leads to the description screen.
            App.Do("tap Admit_Pending_Fragment_Content " + App.RowOf(sScreen, "5002"), "wait AdmitActivity", "menu Admit_Admit_Fragment_Edit",
                "wait Vehicle - 2019 Black Ford F-150", "tap vehicle_category_fragment_list 2", "wait DescriptionActivity");
            // The pause keeps the edit touch and the next touch more than a second apart, so the
            // app does not ignore the second one.
            App.Do("tap edit", "pause", "type barcode LM5552", "tap save", "wait LM5552");
            // Two backs return through the hub to the admit screen, which must now show the edited
            // barcode in quotes.
            Assert.Contains("\"LM5552\"", App.Do("pause", "back", "pause", "back", "wait AdmitActivity"));

            App.Do("tap Admit_Admit_Fragment_Button_Admit", "wait MainActivity");
            Assert.Equal(JobStatus.STORED, App.Server.State.FindJob(5002).Status);
            Assert.Equal("LM5552", App.Server.State.FindJob(5002).Barcode);
        }

        [Fact]
        public void AdmitWithoutABarcodeShowsTheAdmitError()
        {
            App.LoggedIn();
            string sScreen = App.Do("tap ranger_fragment_main_list 0", "wait 5003");
            // Admitting with no barcode stops at the error dialog and leaves the job PENDING.
            App.Do("tap Admit_Pending_Fragment_Content " + App.RowOf(sScreen, "5003"), "wait AdmitActivity", "tap Admit_Admit_Fragment_Button_Admit", "wait Admit Error");
            Assert.Equal(JobStatus.PENDING, App.Server.State.FindJob(5003).Status);
        }

        [Fact]
        public void AddAVehicleThatIsNotPending()
        {
            App.LoggedIn();
            // The stored count is taken before the add so the check below can expect exactly one
            // more.
            int iStored = App.Server.State.StoredJobs().Count;
            App.Do("tap ranger_fragment_main_list 0", "wait PendingActivity", "menu Admit_Pending_Fragment_Add", "wait AddVehicleActivity",
                "select admit_addvehicle_main_spinner_lot North Yard", "type admit_addvehicle_fragment_barcode LM9001",
                "select admit_addvehicle_main_spinner_color 3", "select admit_addvehicle_main_spinner_make Ford",
                "select admit_addvehicle_main_spinner_model Escape", "select admit_addvehicle_main_spinner_state California",
                "type admit_addvehicle_fragment_year 2018", "type admit_addvehicle_fragment_vin 1FMCU0GD5JUA11111",
                "type admit_addvehicle_fragment_licenseplate 9TST001", "tap admit_addvehicle_main_button_add", "wait PendingActivity");

            // Single throws if no stored job, or more than one, has barcode LM9001.
            JobData oJob = App.Server.State.StoredJobs().Single(j => j.Barcode == "LM9001");
            Assert.Equal(iStored + 1, App.Server.State.StoredJobs().Count);
            Assert.Equal("Ford", oJob.VehicleMake);
            Assert.Equal("9TST001", oJob.VehicleLicense);
        }

        [Fact]
        public void AClosedSessionForcesALogout()
        {
            App.LoggedIn();
            // Once every server session is closed, the next screen that reaches the server lands
            // on LogoutActivity, whose text mentions the session in any case.
            App.CloseSessionsOnTheServer();
            string sScreen = App.Do("tap ranger_fragment_main_list 0", "wait LogoutActivity");
            Assert.Contains("session", sScreen.ToLowerInvariant());
        }

        /// <summary>
        /// Each row breaks one rule: an empty lot, a barcode of only a space, a two-digit year, and
        /// a DROP start with no dropped time. Only the start of the message is pinned, through
        /// StartsWith.
        /// </summary>
        [Theory]
        [InlineData("", "LM1", "2018", PendingVehicle.StartTimeType.NOW, "Please select a lot.")]
        [InlineData("101", " ", "2018", PendingVehicle.StartTimeType.NOW, "Please enter or scan a barcode.")]
        [InlineData("101", "LM1", "18", PendingVehicle.StartTimeType.NOW, "The year must be")]
        [InlineData("101", "LM1", "", PendingVehicle.StartTimeType.DROP, "The tow has no dropped time")]
        public void PendingVehicleValidateRefusesWhatTheHostCannotTake(string sLotID, string sBarcode, string sYear, PendingVehicle.StartTimeType eStart, string sMessage)
        {
            var oVehicle = new PendingVehicle { LotID = sLotID, Barcode = sBarcode, Year = sYear, AdmitStartTimeType = eStart };
            if (eStart != PendingVehicle.StartTimeType.NOW)
            {
                // DateTime.MinValue is what the fourth row expects to count as "no dropped time".
                oVehicle.AdmitStartTimestamp = System.DateTime.MinValue;
            }
            // xUnit's Assert.Throws matches the exact type, so Validate must throw
            // ArgumentException itself, not a subclass.
            Assert.StartsWith(sMessage, Assert.Throws<System.ArgumentException>(() => oVehicle.Validate()).Message);
        }
    }
}
