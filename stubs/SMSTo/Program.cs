// Stand-in for SMSTo.exe, the client of the SMS gateways (every8d, VOIPcheap, clickatell) that the service and the SMS form start:
// records each message in SMSTo.log beside it and prints OK.
using System;
using System.IO;
using System.Reflection;

namespace SMSTo
{
    class Program
    {
        //<provider> <ID> <encrypted password> <text> <phone> [<API ID>]
        static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.WriteLine("SMSTo <provider> <ID> <encrypted password> <text> <phone> [<API ID>]");
                return 1;
            }
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " provider=" + args[0] + " id=" + args[1] + " phone=" + args[4]
                + " text=" + args[3] + (args.Length > 5 ? " apiid=" + args[5] : "") + Environment.NewLine;
            //started as "<dir>\\SMSTo.exe" (MONO_IOMAP), Mono's BaseDirectory misses <dir>: take the folder from the path
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location.Replace('\\', Path.DirectorySeparatorChar));
            File.AppendAllText(Path.Combine(dir, "SMSTo.log"), line);
            Console.WriteLine("OK");
            return 0;
        }
    }
}
