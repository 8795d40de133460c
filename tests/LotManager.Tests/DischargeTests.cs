/*
 * Tests of the discharge flow: opening a stored vehicle, cancelling and discharging it, editing it
 * through the hub, and saving a signature. Signature files are checked in the local folder that
 * stands in for cloud storage once the uploader has been woken.
 */
using System.IO;
using System.Linq;
using LotManager.Server;
using QuameFen.Shared.Core.Models.Dropbox;
using TinyIoC;
using Xunit;

namespace LotManager.Tests
{
    public class DischargeTests
    {
        /// <summary>
        /// Main menu row 1 opens the dischargeable list. The vehicle is found by its barcode text
        /// and its discharge screen is opened.
        /// </summary>
        private static string OpenDischarge(string sBarcode)
        {
            string sList = App.Do("tap ranger_fragment_main_list 1", "wait " + sBarcode);
            return App.Do("tap discharge_list_view " + App.RowOf(sList, sBarcode), "wait DischargeActivity");
        }

        [Fact]
        public void DischargeAStoredVehicleWithAComment()
        {
            App.LoggedIn();
            Assert.Contains("Accord", OpenDischarge("LM4004"));
            // Cancel must return to the list without changing the job's status.
            App.Do("pause", "tap discharge_config_btn_cancel", "wait DischargeableActivity");
            Assert.Equal(JobStatus.STORED, App.Server.State.FindJob(4004).Status);

            App.Do("pause", "back", "wait MainActivity", "pause");
            OpenDischarge("LM4004");
            App.Do("type discharge_config_txt_comment Released to owner", "tap discharge_config_btn_discharge", "wait MainActivity");

            JobData oJob = App.Server.State.FindJob(4004);
            Assert.Equal(JobStatus.DISCHARGED, oJob.Status);
            Assert.Equal("Released to owner", oJob.DischargeComment);
            // LM4001 must still be listed while LM4004 no longer is.
            Assert.DoesNotContain("LM4004", App.Do("tap ranger_fragment_main_list 1", "wait LM4001"));
        }

        [Fact]
        public void EditFromDischargeOpensTheHubOnThatVehicle()
        {
            // The job is added under the server's own lock before login, so the discharge list
            // fetched afterwards includes it.
            lock (App.Server.State.SyncRoot)
            {
                App.Server.State.Jobs.Add(new JobData { JobID = 4099, Status = JobStatus.STORED, LotID = 101, Barcode = "LM4099",
                    VehicleYear = 2016, VehicleColor = "Tan", VehicleMake = "Subaru", VehicleModel = "Outback", VehicleLicense = "2EDT099" });
            }
            App.LoggedIn();
            OpenDischarge("LM4099");
            // The hub title is built from the fields set on job 4099. Row 2 shows the licence
            // plate 2EDT099.
            App.Do("menu discharge_menu_list_edit", "wait Vehicle - 2016 Tan Subaru Outback", "tap vehicle_category_fragment_list 2", "wait 2EDT099");
            App.Do("pause", "back", "pause", "back", "wait DischargeActivity", "menu discharge_menu_list_signature", "wait SignatureActivity",
                "draw SignatureLinearLayout 20,20 60,40", "menu MenuItem_Signature_Edit", "wait DischargeActivity");
            TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>().TickleUploader();
            // The signature saved during the edit round trip reaches the job's cloud folder as one
            // SignatureJpeg file.
            Assert.Single(App.CloudFiles("4099", "SignatureJpeg_*", 1));

            App.Do("tap discharge_config_btn_discharge", "wait MainActivity");
            Assert.Equal(JobStatus.DISCHARGED, App.Server.State.FindJob(4099).Status);
        }

        [Fact]
        public void ASignatureIsSavedAndUploadedToTheJobsCloudFolder()
        {
            App.LoggedIn();
            OpenDischarge("LM4005");
            App.Do("menu discharge_menu_list_signature", "wait SignatureActivity", "draw SignatureLinearLayout 20,20 60,40 120,90 200,60",
                "menu MenuItem_Signature_Edit", "wait DischargeActivity");

            // Nothing on this path wakes the uploader: its next pass, which the test brings forward.
            TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>().TickleUploader();
            string[] aFiles = App.CloudFiles("4005", "SignatureJpeg_*", 1);
            byte[] aPng = File.ReadAllBytes(Assert.Single(aFiles));
            // The saved file must begin with the four-byte PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, aPng.Take(4).ToArray());
        }
    }
}
