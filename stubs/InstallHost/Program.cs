// Example host of the setup's custom action: does the part of InstallUtil / Windows Installer
// that Installer1 needs (an InstallContext with assemblypath, the Install and Uninstall events) and no more.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using Microsoft.Win32;

namespace InstallHost
{
    //Mono's Installer.Install/Uninstall are empty: raise the events as .NET's Installer does
    public class HostedInstaller : InstallClass.Installer1
    {
        public HostedInstaller(string dir)
        {
            Context = new InstallContext(null, new string[] { "assemblypath=" + Path.Combine(dir, "InstallClass.dll") });
            //Windows always has the Run key; Mono's file registry starts empty
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
        }

        public override void Install(IDictionary stateSaver)
        {
            OnBeforeInstall(stateSaver);
            base.Install(stateSaver);
            OnAfterInstall(stateSaver);
        }

        public override void Uninstall(IDictionary savedState)
        {
            OnBeforeUninstall(savedState);
            base.Uninstall(savedState);
            OnAfterUninstall(savedState);
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            HostedInstaller installer = new HostedInstaller(AppDomain.CurrentDomain.BaseDirectory);
            if (args.Length > 0 && args[0] == "-u")
            {
                installer.Uninstall(null);
                Console.WriteLine("Uninstalled");
            }
            else
            {
                installer.Install(new Hashtable());
                Console.WriteLine("Installed");
            }
        }
    }
}
