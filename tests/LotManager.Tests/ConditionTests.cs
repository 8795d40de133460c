/*
 * Tests of the condition screens for stored vehicles. Each test opens a vehicle in the hub by
 * barcode, works the diagram or summary editor, and checks what the server saved on that job.
 */
using System.Linq;
using LotManager.Server;
using Xunit;

namespace LotManager.Tests
{
    public class ConditionTests
    {
        [Fact]
        public void AddAnItemFromTheDiagramThenEditIt()
        {
            string sHub = App.Hub("LM4003");
            App.Open(sHub, "Condition");
            // A touch at 20,20 lands on no section of the diagram, so no condition item is
            // created.
            App.Do("wait ConditionActivity", "touch mImageView 20 20", "screen");
            Assert.Empty(App.Server.State.FindJob(4003).ConditionItems);
            // A finger dragged off the diagram and lifted outside it picks nothing.
            Assert.Contains("ConditionActivity", App.Do("draw mImageView 150,90 5000,5000", "screen"));

            // A touch at 150,90 picks the hood, stored as section FRONT_HOOD. The damage level
            // "Moderate/body" is saved as "30".
            App.Do("touch mImageView 150 90", "wait ConditionItemSaveActivity", "select VehicleConditionItemDamageLevel Moderate/body",
                "type vehicleconditionitemsavenotes Hood dent", "tap vehicleconditionitemsaveadd", "wait ConditionActivity", "pause", "tap mButtonToggle", "wait Hood dent");
            ConditionItemData oItem = Assert.Single(App.Server.State.FindJob(4003).ConditionItems);
            Assert.Equal("FRONT_HOOD", oItem.Section);
            Assert.Equal("30", oItem.DamageLevel);

            // Editing row 0 updates the same item rather than adding one, so Single still holds,
            // and Extensive is saved as "50".
            App.Do("tap mListView 0", "wait ConditionItemSaveActivity", "select VehicleConditionItemDamageLevel Extensive",
                "type vehicleconditionitemsavenotes Hood crushed", "tap vehicleconditionitemsaveadd", "wait ConditionActivity");
            oItem = Assert.Single(App.Server.State.FindJob(4003).ConditionItems);
            Assert.Equal("50", oItem.DamageLevel);
        }

        [Fact]
        public void EditTheSummary()
        {
            string sHub = App.Hub("LM4002");
            App.Open(sHub, "Summary");
            App.Do("tap buttonSummaryDataEdit", "wait buttonSummaryDataEditSave", "select spinnerEditSummaryDataAssessment Yes",
                "select spinnerEditSummaryDataDrivable No", "select spinnerEditSummaryDataDamageLevel Major/mechanical",
                "tap buttonSummaryDataEditSave", "wait Major/mechanical");
            JobData oJob = App.Server.State.FindJob(4002);
            Assert.True(oJob.DetailedAssessmentCompleteFlag);
            Assert.Equal("NO", oJob.DrivableType);
            // Major/mechanical is saved as an overall damage level of 75.
            Assert.Equal(75, oJob.OverallDamageLevel);
        }
    }
}
