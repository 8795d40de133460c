/*
 * Takes two pictures for job 4001, using Data/car.jpg from the build output as the camera image,
 * and after each one checks the grid row count, the cloud files and the server-side saves.
 */
using System.IO;
using Xunit;

namespace LotManager.Tests
{
    public class PictureTests
    {
        private static string Car { get { return Path.Combine(System.AppContext.BaseDirectory, "Data", "car.jpg"); } }

        [Fact]
        public void TakeAPictureThatIsUploadedAndShownInTheGridAndPager()
        {
            string sHub = App.Hub("LM4001");
            App.Open(sHub, "Pictures");
            App.Do("wait gridview (0 rows)", "camera " + Car, "menu mm_picture_camera", "wait gridview (1 rows)");

            Assert.Single(App.CloudFiles("4001", "VEHICLE_*", 1));
            Assert.Contains("PicturePagerActivity", App.Do("tap gridview 0", "wait PicturePagerActivity"));

            App.Do("pause", "back", "wait PictureGridActivity", "pause", "camera " + Car, "menu mm_picture_camera", "wait gridview (2 rows)");
            Assert.Equal(2, App.CloudFiles("4001", "VEHICLE_*", 2).Length);
            // Polls for up to 20000 ms and fails only if the server never records two saves for
            // job 4001 within that time.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => App.Server.State.CloudSavesForJob(4001).Count == 2, 20000));

            Assert.Contains("Uploaded: 1 picture", App.Do("start StatusActivity", "wait Picture Upload"));
        }
    }
}
