/*
 * Installer run when the service is installed. It sets up the service and process installers, then
 * opens Windows Firewall for the service executable. The firewall step runs after
 * InitializeComponent because it reads serviceInstaller1.ServiceName, which InitializeComponent
 * sets.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace WindowsService1
{
    using NetFwTypeLib;

    [System.ComponentModel.RunInstaller(true)]
    public partial class ProjectInstaller : System.Configuration.Install.Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
            SetupWindowsFirewall();   
        }

        /// <summary>
        /// Registers the executing assembly as an authorized application named after the service,
        /// for all scopes, through the HNetCfg COM manager. If either ProgID is unregistered,
        /// GetTypeFromProgID returns null and CreateInstance throws.
        /// </summary>
        void SetupWindowsFirewall()
        {
            try
            {
                Type tagINetFwMgr = Type.GetTypeFromProgID("HNetCfg.FwMgr", false);
                Type tagINetFwAuthorizedApplication = Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication", false);
                INetFwMgr fwMgr = (INetFwMgr)Activator.CreateInstance(tagINetFwMgr);
                INetFwAuthorizedApplication authorizedApplication = (INetFwAuthorizedApplication)Activator.CreateInstance(tagINetFwAuthorizedApplication);
                authorizedApplication.Name = serviceInstaller1.ServiceName;
                authorizedApplication.Enabled = true;
                authorizedApplication.ProcessImageFileName = Assembly.GetExecutingAssembly().Location;
                authorizedApplication.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                fwMgr.LocalPolicy.CurrentProfile.AuthorizedApplications.Add(authorizedApplication);
                // Before Windows 6.1, only the COM registration is done. From 6.1 on, a hidden
                // cmd.exe receives a netsh advfirewall command that moves the same-named rule to
                // the private and public profiles.
                if (Environment.OSVersion.Version < new Version(6, 1)) return;
                Process Executer = new Process();
                Executer.StartInfo.FileName = "cmd.exe";
                Executer.StartInfo.UseShellExecute = false;
                Executer.StartInfo.RedirectStandardInput = true;
                Executer.StartInfo.RedirectStandardOutput = true;
                Executer.StartInfo.RedirectStandardError = true;
                Executer.StartInfo.CreateNoWindow = true;
                Executer.StartInfo.Verb = "runas";
                Executer.Start();
                Executer.StandardInput.WriteLine("netsh advfirewall firewall set rule name = " + serviceInstaller1.ServiceName + " new profile=private,public");
                Executer.StandardInput.WriteLine("exit");
                // ReadToEnd returns only once cmd closes its output after "exit", so Close runs
                // after netsh has finished.
                Executer.StandardOutput.ReadToEnd();
                Executer.Close();
            }
            catch (Exception ex)
            {
                // Writes the exception to the Event Log under the source "Service1Installer", and
                // the installer carries on.
                EventLog.WriteEntry("Service1Installer", ex.ToString());
            }
        }
    }
}
