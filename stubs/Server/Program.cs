// Replacement of the lot-service host, started from the command line:
//   dotnet run --project stubs/Server -- [--port 5080] [--data stubs/Server/data.json]
using System;

namespace LotManager.Server
{
    public static class Program
    {
        public const int DEFAULT_PORT = 5080;

        public static int Main(string[] args)
        {
            int iPort = DEFAULT_PORT;
            string sDataFile = null;

            for (int iI = 0; iI < args.Length; iI++)
            {
                if ((args[iI] == "--port") && (iI + 1 < args.Length) && int.TryParse(args[iI + 1], out iPort))
                {
                    iI++;
                }
                else if ((args[iI] == "--data") && (iI + 1 < args.Length))
                {
                    sDataFile = args[++iI];
                }
                else
                {
                    Console.Error.WriteLine("usage: LotManager.Server [--port N] [--data FILE]");
                    return 2;
                }
            }

            RunningLotServer oServer = LotServer.Start(iPort, sDataFile);
            Console.WriteLine("Lot service listening on " + oServer.Url + " (data: " + (sDataFile ?? LotServer.DefaultDataFile) + ")");
            oServer.WaitForShutdown();
            oServer.Stop();

            return 0;
        }
    }
}
