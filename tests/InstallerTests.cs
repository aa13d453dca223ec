using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//The setup's custom action, run by the README's example host
public class InstallerTests
{
    const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

    static string NewDir()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "upsinstall-" + Guid.NewGuid().ToString("N"))).FullName;
    }

    [Fact]
    public void AfterInstallWritesTheRunValue()
    {
        string dir = NewDir();
        new InstallHost.HostedInstaller(dir).Install(new Hashtable());
        Assert.Equal(dir + "\\UserInterface.exe", Registry.LocalMachine.OpenSubKey(RunKey).GetValue("UPS Utility"));
    }

    [Fact]
    public void BeforeUninstallClosesUIRemovesServiceDatabaseFirewallRuleAndRunValue()
    {
        string dir = NewDir();
        string log = Path.Combine(dir, "cmd.log");
        File.WriteAllText(Path.Combine(dir, "Data.mdb"), "");
        InstallHost.HostedInstaller installer = new InstallHost.HostedInstaller(dir);
        Registry.LocalMachine.OpenSubKey(RunKey, true).SetValue("UPS Utility", dir + "\\UserInterface.exe");
        Environment.SetEnvironmentVariable("CMD_LOG", log);
        Environment.SetEnvironmentVariable("PATH", Repo.Path("stubs/path") + ":" + Environment.GetEnvironmentVariable("PATH"));
        //the UI started the README's way: a copy of the Mono runtime named UserInterface, as the process is named on Windows
        File.Copy(Process.GetCurrentProcess().MainModule.FileName, Path.Combine(dir, "UserInterface"));
        Process ui = Process.Start(new ProcessStartInfo(Path.Combine(dir, "UserInterface"), "UserInterface.exe") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false });
        Assert.Contains(Process.GetProcessesByName("UserInterface"), p => p.Id == ui.Id);

        installer.Uninstall(null);

        Assert.True(ui.WaitForExit(5000));
        Assert.False(File.Exists(Path.Combine(dir, "Data.mdb")));
        Assert.Null(Registry.LocalMachine.OpenSubKey(RunKey).GetValue("UPS Utility"));
        string commands = File.ReadAllText(log);
        Assert.Contains("cd \"" + dir + "\"", commands);
        Assert.Contains("installutil -u UPSUtilityService.exe", commands);
        Assert.Contains("netsh advfirewall firewall delete rule name = UPSUtilityService", commands);

        //a Data.mdb that can't be deleted, as when it stays locked: the uninstall gives up on it and goes on
        Directory.CreateDirectory(Path.Combine(dir, "Data.mdb"));
        Registry.LocalMachine.OpenSubKey(RunKey, true).SetValue("UPS Utility", dir + "\\UserInterface.exe");
        Assert.True(System.Threading.Tasks.Task.Run(() => installer.Uninstall(null)).Wait(30000));
        Assert.Null(Registry.LocalMachine.OpenSubKey(RunKey).GetValue("UPS Utility"));
    }
}
