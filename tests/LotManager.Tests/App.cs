using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;
using LotManager.Host;
using LotManager.Server;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.WebServices.Common;
using Xunit;

namespace LotManager.Tests
{
    /// <summary>
    /// The server replacement on a free loopback port and the app booted once on the device, as the
    /// start command joins them; each test drives the real screens with the device's commands.
    /// </summary>
    public static class App
    {
        private static readonly object s_oLock = new object();
        private static RunningLotServer s_oServer;

        public static RunningLotServer Server
        {
            get { Start(); return s_oServer; }
        }

        public static void Start()
        {
            lock (s_oLock)
            {
                if (s_oServer == null)
                {
                    s_oServer = LotServer.Start(0, null);
                    ObreRenervice.Host = s_oServer.Url;
                    Dropbox.Api.DropboxClient.LocalRootFolder = Path.Combine(Path.GetTempPath(), "lotmanager-tests-cloud-" + Guid.NewGuid().ToString("N"));
                    LotManager.Host.Device.Boot(Path.Combine(Path.GetTempPath(), "lotmanager-tests-" + Guid.NewGuid().ToString("N")));
                }
                ObreRenervice.Host = s_oServer.Url;
            }
        }

        /// <summary>Runs the commands in order and returns the output of the last; an error line fails the test.</summary>
        public static string Do(params string[] aCommands)
        {
            Start();
            return Device(aCommands);
        }

        /// <summary>As Do, but leaves the app's service host as it is.</summary>
        public static string Device(params string[] aCommands)
        {
            string sOutput = "";
            foreach (string sCommand in aCommands)
            {
                // The app ignores a second touch of the same view, or a back press, within a second.
                if (sCommand == "pause")
                {
                    System.Threading.Thread.Sleep(1100);
                    continue;
                }
                sOutput = LotManager.Host.Device.Run(sCommand);
                Assert.False(sOutput.Split('\n').Any(s => s.StartsWith("error:")), "> " + sCommand + "\n" + sOutput);
            }
            return sOutput;
        }

        /// <summary>
        /// A fresh start with no session: closes every screen and dialog, clears the stored session
        /// as a forced logout does, and starts the app's main activity as the host does.
        /// </summary>
        public static void LoggedOut()
        {
            Start();
            UiThread.Run(() =>
            {
                foreach (Dialog oDialog in AndroidHost.OpenDialogs.ToList()) oDialog.Dismiss();
                foreach (Activity oActivity in AndroidHost.Activities.Reverse()) oActivity.Finish();
            });
            new SessionModel().HostLogout().Wait();
            // A start can race the last test's screens as they close: start again once.
            LotManager.Host.Device.Run("start SplashActivity");
            if (LotManager.Host.Device.Run("wait LoginActivity").Contains("error:"))
            {
                Do("start SplashActivity", "wait LoginActivity");
            }
        }

        /// <summary>The index of the first row of a list on the screen that shows the text.</summary>
        public static int RowOf(string sScreen, string sText)
        {
            string sRow = sScreen.Split('\n').First(s => s.TrimStart().StartsWith("[") && s.Contains(sText)).Trim();
            return int.Parse(sRow.Substring(1, sRow.IndexOf(']') - 1));
        }

        /// <summary>Logs in, searches the vehicle by barcode and opens it in the vehicle hub.</summary>
        public static string Hub(string sBarcode)
        {
            LoggedIn();
            return Do("tap ranger_fragment_main_list 2", "wait QueryActivity", "type EditTextBarcode " + sBarcode, "tap ButtonSearch",
                "wait " + sBarcode, "tap content_view 0", "wait vehicle_category_fragment_list");
        }

        /// <summary>From the hub, opens the entry whose row shows the text.</summary>
        public static string Open(string sHub, string sEntry)
        {
            return Do("tap vehicle_category_fragment_list " + RowOf(sHub, sEntry), "pause");
        }

        /// <summary>Waits up to ten seconds for the uploader to put the files in a cloud folder.</summary>
        public static string[] CloudFiles(string sJobFolder, string sPattern, int iCount)
        {
            string sFolder = Path.Combine(Dropbox.Api.DropboxClient.LocalRootFolder, "7", "Jobs", sJobFolder);
            string[] aFiles = new string[0];
            for (int i = 0; i < 100 && aFiles.Length < iCount; i++)
            {
                System.Threading.Thread.Sleep(100);
                aFiles = Directory.Exists(sFolder) ? Directory.GetFiles(sFolder, sPattern) : aFiles;
            }
            return aFiles;
        }

        /// <summary>Closes every session on the server, as the lot service does when it ends one.</summary>
        public static void CloseSessionsOnTheServer()
        {
            lock (Server.State.SyncRoot)
            {
                foreach (Session oSession in Server.State.Sessions.Values.ToList()) Server.State.CloseSession(oSession);
            }
        }

        /// <summary>Logs in as the data file's demo user and returns the main menu screen.</summary>
        public static string LoggedIn()
        {
            LoggedOut();
            return Do("type editTextUserName demo", "type editTextPassword demo123", "tap buttonLogin", "wait MainActivity");
        }
    }
}
