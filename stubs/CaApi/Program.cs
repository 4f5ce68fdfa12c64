// Stand-in for the DormeNix SSL Manager REST API: `mono CaApi.exe PORT SEED.json [STATE.json]`
// serves http://127.0.0.1:PORT/ until Enter or Ctrl+C.
using System;
using System.Threading;

namespace CaApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: CaApi.exe PORT SEED.json [STATE.json]");
                Environment.Exit(2);
            }
            using (new CaApiServer(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : null).Start())
            {
                Console.WriteLine("CA API stand-in on http://127.0.0.1:" + args[0] + "/");
                if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite);
                Console.ReadLine();
            }
        }
    }
}
