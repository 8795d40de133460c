// The host's part, from the command line: boots the app on the Android stand-in and runs device
// commands, one a line, from a file or stdin:
//   dotnet run --project stubs/Device -- [--script FILE] [--host URL | --server [--data FILE]]
using System;
using System.IO;
using LotManager.Server;
using QuameFen.Shared.Core.WebServices.Common;

namespace LotManager.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string sScript = null;
            string sHost = null;
            string sDataFile = null;
            bool bServer = false;

            for (int iI = 0; iI < args.Length; iI++)
            {
                if ((args[iI] == "--script") && (iI + 1 < args.Length)) sScript = args[++iI];
                else if ((args[iI] == "--host") && (iI + 1 < args.Length)) sHost = args[++iI];
                else if (args[iI] == "--server") bServer = true;
                else if ((args[iI] == "--data") && (iI + 1 < args.Length)) sDataFile = args[++iI];
                else
                {
                    Console.Error.WriteLine("usage: LotManager.Device [--script FILE] [--host URL | --server [--data FILE]]");
                    return 2;
                }
            }

            // The device's transcript goes to stdout; the app's own console output to stderr.
            TextWriter oOut = Console.Out;
            Console.SetOut(Console.Error);

            RunningLotServer oServer = null;
            if (bServer)
            {
                // The server replacement in-process on a free loopback port, the app's services pointed at it.
                oServer = LotServer.Start(0, sDataFile);
                ObreRenervice.Host = oServer.Url;
                oOut.WriteLine("server " + oServer.Url);
            }
            else if (sHost != null)
            {
                ObreRenervice.Host = sHost;
            }

            bool bErrors = false;
            try
            {
                // A new server knows no earlier session, so the app starts with a new data folder too.
                Device.Boot(oServer != null ? Path.Combine(Path.GetTempPath(), "lotmanager-device-" + Guid.NewGuid().ToString("N")) : null);
                using (TextReader oIn = sScript != null ? File.OpenText(sScript) : Console.In)
                {
                    string sLine;
                    while ((sLine = oIn.ReadLine()) != null)
                    {
                        sLine = sLine.Trim();
                        if (sLine.Length == 0 || sLine.StartsWith("#")) continue;
                        oOut.WriteLine("> " + sLine);
                        string sOutput = Device.Run(sLine);
                        oOut.Write(sOutput);
                        oOut.Flush();
                        bErrors |= sOutput.StartsWith("error: ") || sOutput.Contains("\nerror: ");
                    }
                }
            }
            catch (Exception e)
            {
                oOut.WriteLine("error: " + e);
                bErrors = true;
            }
            finally
            {
                oServer?.Stop();
            }
            return bErrors ? 1 : 0;
        }
    }
}
