// Stand-in for SMSTo.exe, the client of the SMS gateways (every8d, VOIPcheap, clickatell) that the service and the SMS form start:
// records each message in SMSTo.log beside it and prints OK.
using System;
using System.IO;
using System.Reflection;
using System.Threading;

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
            string log = Path.Combine(dir, "SMSTo.log");
            //the service starts one SMSTo per alert, several at once: append in turn (a lock file, made only if missing)
            FileStream turn = null;
            for (int i = 0; turn == null && i < 500; i++)
            {
                try
                {
                    turn = new FileStream(log + ".lock", FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException)
                {
                    Thread.Sleep(10);
                }
            }
            File.AppendAllText(log, line);
            if (turn != null) turn.Dispose();
            Console.WriteLine("OK");
            return 0;
        }
    }
}
