using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommunicationProtocal;
using ConnectOBJ;
using Mono.Data.Sqlite;
using Net;
using Xunit;

// UPSUtilityService run as the README runs it (mono-service, the UPS stand-in of stubs/ups), its links and device code.
public class ServiceTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "service-tests", Guid.NewGuid().ToString("N"));
    private readonly List<Process> started = new List<Process>();

    public ServiceTests()
    {
        Directory.CreateDirectory(dir);
    }

    public void Dispose()
    {
        foreach (Process p in started)
        {
            Process.Start("kill", p.Id.ToString()).WaitForExit();
            if (!p.WaitForExit(5000)) p.Kill();
        }
        Directory.Delete(dir, true);
    }

    internal static bool Until(Func<bool> done, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        for (; DateTime.Now < end; Thread.Sleep(100))
        {
            if (done()) return true;
        }
        return false;
    }

    private void Start(string file, string args, string cwd, Dictionary<string, string> env)
    {
        ProcessStartInfo si = new ProcessStartInfo(file, args) { WorkingDirectory = cwd, UseShellExecute = false, RedirectStandardOutput = true };
        foreach (var kv in env ?? new Dictionary<string, string>()) si.EnvironmentVariables[kv.Key] = kv.Value;
        Process p = Process.Start(si);
        p.OutputDataReceived += (s, e) => { };
        p.BeginOutputReadLine();
        started.Add(p);
    }

    // the UPS stand-in on a pty at path; its log is path.log (or /tmp/<name>.log for /dev)
    private void Ups(string path)
    {
        Start("python3", Repo.Path("stubs/ups/ups.py") + " " + path, dir, null);
        Assert.True(Until(() => File.Exists(path), 10));
    }

    internal static int Count(string text, string part)
    {
        return text.Split('\n').Count(l => l.Contains(part));
    }

    internal static string Log(string logPath)
    {
        return File.Exists(logPath) ? File.ReadAllText(logPath) : "";
    }

    // a copy of the service in its own folder (its own registry Run value), config.co edited, started by mono-service
    private string Service(string name, Action<string[]> edit)
    {
        string home = Path.Combine(dir, name), run = Path.Combine(home, "reg/LocalMachine/software/microsoft/windows/currentversion/run");
        Directory.CreateDirectory(run);
        foreach (string f in new[] { "UPSUtilityService.exe", "NetFwTypeLib.dll", "Data.sql" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(home, f));
        string[] config = File.ReadAllLines(Repo.Path("002_ConnectOBJ/config.co"));
        config[2] = config[2].Replace("/tmp/ttyUPS0", Path.Combine(dir, "tty"));
        edit(config);
        File.WriteAllLines(Path.Combine(home, "config.co"), config);
        File.WriteAllText(Path.Combine(run, "values.xml"), "<values><value name=\"UPS Utility\" type=\"string\">" + home + "\\UserInterface.exe</value></values>");
        string shim = Path.Combine(dir, "ttyshim.so");
        if (!File.Exists(shim))
            Process.Start("gcc", "-shared -fPIC -o " + shim + " " + Repo.Path("stubs/ups/ttyshim.c") + " -ldl").WaitForExit();
        Start("mono-service", "--no-daemon -l:" + home + "/lock UPSUtilityService.exe", home, new Dictionary<string, string> {
            { "MONO_IOMAP", "all" }, { "MONO_REGISTRY_PATH", Path.Combine(home, "reg") }, { "LD_PRELOAD", shim },
            { "PATH", Repo.Path("stubs/path") + ":" + Environment.GetEnvironmentVariable("PATH") } });
        return home;
    }

    internal static List<string> Column(string home, string sql)
    {
        List<string> values = new List<string>();
        if (!File.Exists(Path.Combine(home, "Data.mdb"))) return values;
        try
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(home, "Data.mdb") + ";Journal Mode=WAL;Default Timeout=10"))
            {
                c.Open();
                using (SqliteDataReader r = new SqliteCommand(sql, c).ExecuteReader())
                    while (r.Read()) values.Add(Convert.ToString(r[0]));
            }
        }
        catch (SqliteException)
        {
        }
        return values;
    }

    internal static List<string> Events(string home)
    {
        return Column(home, "select EventIndex from AllEvent").Select(v => ((int)double.Parse(v)).ToString()).ToList();
    }

    // a UI on 127.0.0.1:6001: the lines it gets (without '\n')
    internal class Ui : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        private TcpClient client;

        public Ui()
        {
            Assert.True(Until(() => { try { client = new TcpClient("127.0.0.1", 6001); return true; } catch (SocketException) { return false; } }, 20));
            new Thread(() =>
            {
                try
                {
                    StringBuilder line = new StringBuilder();
                    int b;
                    while ((b = client.GetStream().ReadByte()) != -1)
                    {
                        if (b != '\n') { line.Append((char)b); continue; }
                        lock (Lines) Lines.Add(line.ToString());
                        line.Clear();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public bool Got(Func<string, bool> match, int seconds)
        {
            return Until(() => { lock (Lines) return Lines.Any(match); }, seconds);
        }

        public void Send(string msg)
        {
            byte[] data = Encoding.ASCII.GetBytes(msg + "\n");
            client.GetStream().Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    [Fact]
    public void ServicePollsTheUpsLogsReadingsAndTalksToTheUi()
    {
        string tty = Path.Combine(dir, "tty");
        Ups(tty);
        string home = Service("a", c => { });
        using (Ui ui = new Ui())
        {
            Assert.True(ui.Got(l => l.StartsWith("M1,Q1Data,(") && l.Length == 57 && l.EndsWith("\r"), 20));
            Assert.True(ui.Got(l => l.StartsWith("M1,IData,#"), 10));
            Assert.True(ui.Got(l => l == "M1,FData,#230.0 004 24.00 50.0\r", 10));
            ui.Send("TestSoft,T");
            Assert.True(Until(() => Log(tty + ".log").Contains(" T -> (no reply)"), 10));
            //line noise in a reading: polling goes on
            File.WriteAllText(tty + ".ctl", "1 noise=1\n");
            Assert.True(Until(() => Log(tty + ".log").Contains("Q1 -> '(2#"), 10));
            Assert.True(Until(() => Count(Log(tty + ".log").Substring(Log(tty + ".log").IndexOf("Q1 -> '(2#")), "Q1 -> ") >= 3, 20));
        }
        Assert.True(Until(() => Column(home, "select InputVoltage from Machine0").Count(v => double.Parse(v) > 200) >= 3, 10));
        Assert.Contains("10", Events(home));
    }

    [Fact]
    public void UpsStatusAndLinkLossWriteTheirEvents()
    {
        string tty = Path.Combine(dir, "tty");
        Ups(tty);
        string home = Service("a", c => { });
        Assert.True(Until(() => Events(home).Contains("10"), 20));
        File.WriteAllText(tty + ".ctl", "1 flags=11010100 load=110\n");
        Assert.True(Until(() => new[] { "1", "2", "4", "6", "8" }.All(Events(home).Contains), 15));
        File.WriteAllText(tty + ".ctl", "1 flags=00000000 load=25\n");
        Assert.True(Until(() => Events(home).Contains("9"), 15));
        File.WriteAllText(tty + ".ctl", "1 on=0\n");
        Assert.True(Until(() => Events(home).Contains("11"), 15));
        File.WriteAllText(tty + ".ctl", "1 on=1\n");
        Assert.True(Until(() => Events(home).Count(e => e == "10") == 2, 15));
    }

    [Fact]
    public void SeveralUpsOnOneLineArePolledInTurn()
    {
        string tty = Path.Combine(dir, "tty");
        Ups(tty);
        File.WriteAllText(tty + ".ctl", "1 load=110\n");
        string home = Service("a", c => c[1] = "2");
        using (Ui ui = new Ui())
        {
            Assert.True(ui.Got(l => l.StartsWith("M1,Q1Data,("), 20));
            Assert.True(ui.Got(l => l.StartsWith("M2,Q1Data,("), 20));
        }
        Assert.Contains("@2 Q1 ->", Log(tty + ".log"));
        //UPS1 stays overloaded, UPS2 not: one overload event
        Assert.True(Until(() => Count(Log(tty + ".log"), "@1 Q1 ->") >= 9, 45));
        Assert.Equal(new[] { "Machine1" }, Column(home, "select MachineName from AllEvent where EventIndex = 8"));
    }

    [Fact]
    public void JbusFramesGoOutWithTheirCrcAndTheCycleGoesOn()
    {
        string tty = Path.Combine(dir, "tty");
        Ups(tty);
        Service("a", c => c[2] = c[2].Replace(",Q1,", ",JBUS,"));
        Assert.True(Until(() => Log(tty + ".log").Split('\n').Count(l => l.Contains("JBUS 01 06 15 b0 00 01 4d e1 ->")) >= 2, 25));
        Assert.Contains("JBUS 01 03 10 60 00 30 41 00 -> 01 03 60", Log(tty + ".log"));
    }

    [Fact]
    public void UsbLinkCarriesTheSameFrames()
    {
        Ups("/dev/hidraw0");
        Service("a", c => c[2] = "UPS1,Q1,USB,1,2400");
        using (Ui ui = new Ui())
            Assert.True(ui.Got(l => l.StartsWith("M1,Q1Data,("), 20));
        Assert.True(Until(() => Log("/tmp/hidraw0.log").Contains(" F -> "), 10));
    }

    [Fact]
    public void SecondCopyInClientModeGetsAndLogsTheFirstOnesData()
    {
        string tty = Path.Combine(dir, "tty");
        Ups(tty);
        Service("a", c => { });
        string b = Service("b", c => c[0] = "127.0.0.2");
        Assert.True(Until(() => Column(b, "select InputVoltage from Machine0").Count(v => double.Parse(v) > 200) >= 2, 25));
    }

    // a DeviceClass over an in-memory line: Answer is what the UPS sends back to each write
    private class Wire : DeviceClass
    {
        public readonly List<byte> Incoming = new List<byte>(), Sent = new List<byte>();
        public byte[] Answer;
        protected override void Open() { }
        protected override void Close() { }
        protected override void Write(byte[] data) { Sent.AddRange(data); if (Answer != null) Incoming.AddRange(Answer); }
        protected override int Read(byte[] buffer)
        {
            int n = Math.Min(Incoming.Count, 5);
            Incoming.CopyTo(0, buffer, 0, n);
            Incoming.RemoveRange(0, n);
            return n;
        }
    }

    private static string Text(byte[] b)
    {
        return b == null ? null : Encoding.ASCII.GetString(b);
    }

    [Fact]
    public void DeviceProbesWithTheAddressAndGivesOneWholeReplyAtATime()
    {
        Wire w = new Wire { Answer = Encoding.ASCII.GetBytes("(230.0 230.0 230.0 025 50.0 2.25 30.0 00000000\r") };
        int connects = 0;
        w.ConnectEventHappen += () => connects++;
        Assert.True(w.TestConnect("Q1,2", false));
        Assert.Equal(new byte[] { 0x51, 0x31, 2, 0x0D }, w.Sent);
        Assert.Equal(1, connects);
        w.Answer = null;
        w.Incoming.AddRange(Encoding.ASCII.GetBytes("#230.0 004 24.00 50.0\r(23"));
        Assert.Equal("#230.0 004 24.00 50.0\r", Text(w.GetReceive()));
        Assert.Null(w.GetReceive());
        w.SetCommand(new byte[] { 0x46, 0x0D }, true);
        w.Incoming.AddRange(Encoding.ASCII.GetBytes("#1\r"));
        Assert.Equal("#1\r", Text(w.GetReceive()));

        w.Answer = new byte[] { 1, 3, 2, 0, 0, 0xB8, 0x44 };
        Assert.True(w.TestConnect("JBUS,1", true));
        Assert.Equal(new byte[] { 1, 3, 0x10, 0, 0, 1, 0x80, 0xCA }, w.Sent.Skip(6));
        w.Answer = null;
        w.Incoming.AddRange(new byte[] { 1, 6, 0x15, 0xB0, 0, 1, 0x4D });
        Assert.Null(w.GetReceive());
        w.Incoming.Add(0xE1);
        Assert.Equal(8, w.GetReceive().Length);
    }

    [Fact]
    public void AMissingPortIsReportedNotThrown()
    {
        RS232 port = new RS232(Path.Combine(dir, "none"), 2400);
        int lost = 0;
        port.DisConnectEventHappen += () => lost++;
        Assert.False(port.TestConnect("Q1,1", true));
        Assert.Equal(1, lost);
        Assert.False(port.IsConnect);
        port.SetCommand(new byte[] { 0x46, 0x0D }, true);
        Assert.Null(port.GetReceive());
    }

    [Fact]
    public void JbusReplyBitsBecomeStateAndAlarmFlagsOnlyWithAGoodCrc()
    {
        JBus jbus = new JBus();
        System.Collections.ArrayList frame = new System.Collections.ArrayList { 1, 3, 8, 0x01, 0, 0, 0x80, 0, 0x02, 0, 0 };
        jbus.AddCRC(ref frame);
        jbus.ArrayToByte(frame);
        byte[] reply = (byte[])jbus.GetSendData.Clone();
        jbus.ReceiveCheckData(reply, 0x1040);
        Func<string[], int[]> set = f => Enumerable.Range(0, 32).Where(i => f[i] == "T").ToArray();
        Assert.Equal(new[] { 0, 31 }, set(jbus.GetError));
        Assert.Equal(new[] { 9 }, set(jbus.GetAlarm));
        reply[3] = 0xFF;
        jbus.ReceiveCheckData(reply, 0x1040);
        Assert.Equal(new[] { 0, 31 }, set(jbus.GetError));
    }

    [Fact]
    public void UiLinkIsOneMessageALineAndItsPortIsFreeAgainWhenTheUiLeaves()
    {
        SocketServer server = new SocketServer();
        server.ServerSendCommand("nobody");
        server.SockServerStart();
        using (TcpClient ui = new TcpClient("127.0.0.1", 6001))
        {
            Assert.True(Until(() => SocketServer.ConnectCorrect, 5));
            server.ServerSendCommand("M1,FData,#230.0 004 24.00 50.0\r");
            Assert.Equal("M1,FData,#230.0 004 24.00 50.0\r", SocketServer.ReadLine(ui.GetStream()));
            byte[] msgs = Encoding.ASCII.GetBytes("UI Close\r\nTestSoft,T\n");
            ui.GetStream().Write(msgs, 0, msgs.Length);
            Assert.True(Until(() => SocketServer.Getsb == "TestSoft,T", 5));
        }
        Assert.True(Until(() => SocketServer.UIRestart, 5));
        Assert.False(SocketServer.ConnectCorrect);
        server.SockServerClose();
        SocketServer.UIRestart = false;
        server = new SocketServer();
        server.SockServerStart();
        Assert.False(SocketServer.UIRestart);
        using (TcpClient ui = new TcpClient("127.0.0.1", 6001))
        {
            Assert.True(Until(() => SocketServer.ConnectCorrect, 5));
            server.SockServerClose();
        }
        SocketServer.Getsb = null;
    }

    [Fact]
    public void RemoteClientKeepsTheLatestMessageAndAbortedThreadsFreeTheirSockets()
    {
        RemoteServer server = new RemoteServer();
        RemoteClient client = new RemoteClient();
        for (int round = 0; round < 2; round++)
        {
            Thread ts = new Thread(server.RemoteServerStart), tc = new Thread(client.RemoteClientStart);
            ts.Start();
            tc.Start();
            Assert.True(Until(() => RemoteServer.NetClientCon, 10));
            server.ServerSendCommand("M1,Machine not connect");
            server.ServerSendCommand("M1,FData,#230.0 004 24.00 50.0\r");
            Assert.True(Until(() => RemoteClient.remoteClientData == "M1,FData,#230.0 004 24.00 50.0\r", 5));
            ts.Abort();
            ts.Join();
            Assert.True(Until(() => RemoteClient.remoteClientData == "", 5));
            tc.Abort();
            tc.Join();
        }
        Assert.False(RemoteServer.RemoteServerRestart);
    }
}
