/*
 * Tests of the event log upload and of screens the menus never open. The failure case points the
 * app's service host at a port with no listener, so the upload fails against an unreachable
 * server.
 */
using System.Linq;
using QuameFen.Shared.Core.WebServices.Common;
using Xunit;

namespace LotManager.Tests
{
    public class EventLogTests
    {
        [Fact]
        public void AnEventLogEntryIsUploadedOrTheFailureIsShown()
        {
            App.LoggedIn();
            // Main menu row 5 opens the event log, which must list a Login entry.
            string sScreen = App.Do("tap ranger_fragment_main_list 5", "wait Login");
            int iEvents = App.Server.State.Events.Count;

            sScreen = App.Do("tap list 0", "wait Upload this Event Log entry?", "dialog Yes", "wait Upload Successful");
            Assert.Equal(iEvents + 1, App.Server.State.Events.Count);
            // Each successful upload adds one server event, here with code PH-BL-05000.
            Assert.Equal("PH-BL-05000", App.Server.State.Events.Last().Code);

            // No server answers at the app's service host.
            ObreRenervice.Host = "http://127.0.0.1:" + ServiceInvokerTests.FreePort() + "/";
            // More than a second passes so the repeated tap on the same row is not ignored.
            System.Threading.Thread.Sleep(1100);
            // Device is used instead of Do because Do calls Start, which would point the host back
            // at the server.
            App.Device("tap list 0", "wait Upload this Event Log entry?", "dialog Yes", "wait Upload Failed");
            // The failed upload leaves the server's event count unchanged.
            Assert.Equal(iEvents + 1, App.Server.State.Events.Count);
        }

        [Fact]
        public void TheScreensNothingOpensOpenFromTheHost()
        {
            App.LoggedIn();
            // These screens open only through the host's start command.
            Assert.Contains("Harbor Towing", App.Do("start StatusActivity", "wait Picture Upload"));
            Assert.Contains("RangerAppAlertsActivity", App.Do("start RangerAppAlertsActivity", "wait RangerAppAlertsActivity"));

            // Settings opens from the main menu.
            App.LoggedIn();
            Assert.Contains("LotManager", App.Do("tap ranger_fragment_main_list 4", "wait LotManagerPreferenceActivity"));
            Assert.Contains("Admit / Pending", App.Do("pause", "back", "wait MainActivity"));
        }
    }
}
