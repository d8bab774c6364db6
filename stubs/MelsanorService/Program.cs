// Stand-in of the remote MELSANOR web service: starts it on 127.0.0.1 at the port given (default 5080)
// until Enter is pressed or the process is stopped.
using System;
using System.Threading;

namespace MelsanorService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            using (var service = new MelsanorServiceHost(port))
            {
                Console.WriteLine("MELSANOR service stand-in listening on " + service.Url);
                if (Console.IsInputRedirected)
                    Thread.Sleep(Timeout.Infinite);
                Console.ReadLine();
            }
        }
    }
}
