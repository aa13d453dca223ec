using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;
using static ServiceTests;

// Alerts (mail to an SMTP sink, SMS), UPS and OS shutdowns, schedules and purge of the service run as the README runs it.
public class AlertTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "alert-tests", Guid.NewGuid().ToString("N")), tty;
    private readonly List<Process> started = new List<Process>();
    private readonly int smtpPort;
    private readonly StringBuilder mail;

    public AlertTests()
    {
        Directory.CreateDirectory(dir);
        tty = Path.Combine(dir, "tty");
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        smtpPort = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        mail = Start("python3", "-W ignore -u -m smtpd -n -c DebuggingServer 127.0.0.1:" + smtpPort, dir, null);
        Until(() => { try { new TcpClient("127.0.0.1", smtpPort).Close(); return true; } catch (SocketException) { return false; } }, 10);
    }

    public void Dispose()
    {
        started.Reverse();
        foreach (Process p in started)
        {
            Process.Start("kill", p.Id.ToString()).WaitForExit();
            if (!p.WaitForExit(5000)) p.Kill();
        }
        // the SMSTo.exe copies that the service started may still be writing SMSTo.log
        for (int i = 0; Directory.Exists(dir); i++)
            try { Directory.Delete(dir, true); }
            catch (IOException) when (i < 20) { Thread.Sleep(500); }
    }

    private StringBuilder Start(string file, string args, string cwd, Dictionary<string, string> env)
    {
        ProcessStartInfo si = new ProcessStartInfo(file, args) { WorkingDirectory = cwd, UseShellExecute = false, RedirectStandardOutput = true };
        foreach (var kv in env ?? new Dictionary<string, string>()) si.EnvironmentVariables[kv.Key] = kv.Value;
        Process p = Process.Start(si);
        StringBuilder output = new StringBuilder();
        p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        p.BeginOutputReadLine();
        started.Add(p);
        return output;
    }

    // starts the UPS stand-in, or sets it by its control file
    private void Ups(string ctl)
    {
        if (ctl == null)
        {
            Start("python3", Repo.Path("stubs/ups/ups.py") + " " + tty, dir, null);
            Assert.True(Until(() => File.Exists(tty), 10));
        }
        else File.WriteAllText(tty + ".ctl", ctl + "\n");
    }

    // a copy of the service with MailTo and SMSTo in its own folder, every alert on in config.co, started by mono-service
    private string Service(string name, Action<string[]> edit)
    {
        string home = Path.Combine(dir, name), run = Path.Combine(home, "reg/LocalMachine/software/microsoft/windows/currentversion/run");
        Directory.CreateDirectory(run);
        foreach (string f in new[] { "UPSUtilityService.exe", "NetFwTypeLib.dll", "Data.sql", "MailTo.exe", "SMSTo.exe" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(home, f));
        string[] c = File.ReadAllLines(Repo.Path("002_ConnectOBJ/config.co"));
        c[2] = "UPS1,Q1," + tty + ",1,2400";
        c[8] = "From:ups@localhost,secret," + smtpPort;
        c[9] = "SMTP Server:127.0.0.1,secret";
        for (int i = 13; i < 39; i++) c[i] = c[i].Replace("False,", "True,");
        c[24] = "http://www.clickatell.com/,API1";
        c[25] = "user1,8D+U4JeoASs=";
        c[26] = "0912345678";
        edit(c);
        File.WriteAllLines(Path.Combine(home, "config.co"), c);
        File.WriteAllText(Path.Combine(run, "values.xml"), "<values><value name=\"UPS Utility\" type=\"string\">" + home + "\\UserInterface.exe</value></values>");
        string shim = Path.Combine(dir, "ttyshim.so");
        if (!File.Exists(shim))
            Process.Start("gcc", "-shared -fPIC -o " + shim + " " + Repo.Path("stubs/ups/ttyshim.c") + " -ldl").WaitForExit();
        Start("mono-service", "--no-daemon -l:" + home + "/lock UPSUtilityService.exe", home, new Dictionary<string, string> {
            { "MONO_IOMAP", "all" }, { "MONO_REGISTRY_PATH", Path.Combine(home, "reg") }, { "LD_PRELOAD", shim },
            { "SHUTDOWN_LOG", Path.Combine(home, "shutdown.log") }, { "PATH", Repo.Path("stubs/path") + ":" + Environment.GetEnvironmentVariable("PATH") } });
        return home;
    }

    private static void Sql(string home, string sql)
    {
        using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(home, "Data.mdb") + ";Journal Mode=WAL;Default Timeout=10"))
        {
            c.Open();
            new SqliteCommand(sql, c).ExecuteNonQuery();
        }
    }

    [Fact]
    public void PowerFailAndOtherEventsMailTextAndShutTheUpsAndTheOsDown()
    {
        Ups(null);
        string home = Service("a", c => { c[6] = "F,T,1,F,0,T,2,F,0"; c[44] = "True"; });
        using (Ui ui = new Ui())
        {
            Assert.True(ui.Got(l => l.StartsWith("M1,Q1Data,("), 20));
            Ups("1 flags=10000000");
            Assert.True(ui.Got(l => l == "UPSShutdown:2,1&Shutdown:1", 15));
            DateTime failed = DateTime.Now;
            Assert.Contains("S02R0001 -> ", Log(tty + ".log"));
            Ups("1 flags=10010100 load=110");
            Assert.True(Until(() => new[] { "1", "4", "6", "8" }.All(Events(home).Contains), 15));
            Ups("1 flags=10010100 load=110 on=0");
            Assert.True(Until(() => Events(home).Contains("11"), 15));
            Ups("1 flags=10010100 load=110 on=1");
            Assert.True(Until(() => Events(home).Count(e => e == "10") == 2, 15));
            Assert.True(Until(() => Log(home + "/shutdown.log").Contains("shutdown.exe -s -t 0") && Events(home).Contains("12"), 75 - (int)(DateTime.Now - failed).TotalSeconds));
            Ups("1 flags=01000000 load=25");
            Assert.True(ui.Got(l => l == "Shutdown Stop", 15));
            Assert.True(Until(() => Events(home).Contains("9") && Events(home).Contains("2"), 5));
            Assert.Contains("@- C -> ", Log(tty + ".log"));
        }
        string[] alerts = { "UPS1, Machine connect", "Power failure", "UPS failed", "Test in progress", "Over load", "UPS1, Machine not connect", "Power restored", "Battery low" };
        Assert.True(Until(() => alerts.All(a => mail.ToString().Contains("Subject: " + a + "'")), 10), mail.ToString());
        Assert.True(Until(() => alerts.All(a => Log(home + "/SMSTo.log").Contains("text=" + a.Replace(", ", ",").Replace(" ", "_") + " ")), 5));
    }

    [Fact]
    public void ScheduledS05ReachesTheUpsWithoutStoppingPollingAndADeletedRowStops()
    {
        Ups(null);
        string home = Service("a", c => { });
        Assert.True(Until(() => Events(home).Contains("10"), 20));
        DateTime now = DateTime.Now;
        Sql(home, "insert into Schedule (Machine,Repeat,Event,Date,Week,Time,Note,EventCode) values " + string.Join(",", Enumerable.Range(0, 4).Select(i =>
            "('UPS1','Everyday','Shutdown','" + now.ToString("yyyy/MM/dd") + "','" + now.DayOfWeek + "','" + now.AddMinutes(i).ToString("HH:mm") + "','','S05')")));
        Assert.True(Until(() => Log(tty + ".log").Contains("@- S05 -> "), 80));
        Sql(home, "delete from Schedule");
        Thread.Sleep(70000);
        string log = Log(tty + ".log");
        Assert.Equal(1, Count(log, "@- S05 -> "));
        Assert.True(Count(log.Substring(log.IndexOf("@- S05 -> ")), "@- Q1 -> ") > 20);
    }

    [Fact]
    public void ScheduleRunsInEachMinuteWhenAPassOverFourUpsTakesLongerThanOne()
    {
        Ups(null);
        Ups("2 on=0\n3 on=0\n4 on=0");
        string home = Service("a", c => c[1] = "4");
        Assert.True(Until(() => Events(home).Contains("10"), 20));
        DateTime now = DateTime.Now;
        Sql(home, "insert into Schedule (Machine,Repeat,Event,Date,Week,Time,Note,EventCode) values " + string.Join(",", new[] { "T", "TL", "T" }.Select((code, i) =>
            "('UPS1','Everyday','Test','" + now.ToString("yyyy/MM/dd") + "','" + now.DayOfWeek + "','" + now.AddMinutes(i + 1).ToString("HH:mm") + "','','" + code + "')")));
        Assert.True(Until(() => Count(Log(tty + ".log"), "@1 T -> ") == 2 && Log(tty + ".log").Contains("@1 TL -> "), 270 - now.Second));
    }

    [Fact]
    public void PurgeDropsRowsOlderThanTheDaysKeptFromEachUpsTable()
    {
        Ups(null);
        string home = Path.Combine(dir, "a"), old = DateTime.Now.AddDays(-4).ToString("yyyy/MM/dd"), kept = DateTime.Now.AddDays(-2).ToString("yyyy/MM/dd");
        Directory.CreateDirectory(home);
        Sql(home, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data.sql")) + string.Concat(Enumerable.Range(0, 4).Select(i =>
            ";create table Machine" + i + " as select * from base;insert into Machine" + i + " (date) values ('" + old + "'),('" + kept + "')")));
        Service("a", c => { c[1] = "4"; c[40] = "3"; });
        Func<string, bool> gone = d => Enumerable.Range(0, 4).All(i => Column(home, "select count(*) from Machine" + i + " where date = '" + d + "'").Contains("0"));
        Assert.True(Until(() => gone(old), 15));
        Assert.False(gone(kept));
    }

    [Fact]
    public void ClientModeLogsAndSendsARemoteOverloadOnce()
    {
        Ups(null);
        Service("a", c => { });
        string b = Service("b", c => c[0] = "127.0.0.2");
        Ups("1 load=110");
        Assert.True(Until(() => Events(b).Contains("8"), 25));
        Thread.Sleep(5000);
        Assert.Equal(1, Events(b).Count(e => e == "8"));
        Assert.Equal(1, Count(Log(b + "/SMSTo.log"), "text=Over_load "));
    }

    [Fact]
    public void ClientModeLogsARemoteOverloadOfOneOfTwoUpsOnce()
    {
        Ups(null);
        Service("a", c => c[1] = "2");
        string b = Service("b", c => { c[0] = "127.0.0.2"; c[1] = "2"; });
        Assert.True(Until(() => Column(b, "select count(*) from Machine1").Any(n => n != "0"), 25));
        Ups("1 load=110");
        Assert.True(Until(() => Events(b).Contains("8"), 25));
        Thread.Sleep(15000);
        Assert.Equal(1, Events(b).Count(e => e == "8"));
    }
}
