/*
 * Hooks Windows installer events to register a per-machine startup entry after install and to tear
 * the application down before uninstall. After install, the directory of the installed assembly
 * plus UserInterface.exe is written under the machine Run key. Before uninstall, the UI process is
 * stopped, the service is uninstalled through a hidden cmd.exe, the database files are deleted
 * with retries, the firewall rule is removed and the Run value is deleted. Several uninstall steps
 * read the install folder back from that Run value, so it must be removed last.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using Microsoft.Win32;

using System.Management;

namespace InstallClass
{
    /// <summary>
    /// RunInstaller(true) marks this class for the installer tooling to discover and instantiate,
    /// so the constructor's event wiring is what activates the custom steps.
    /// </summary>
    [RunInstaller(true)]
    public class Installer1 : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Releases the component container created in InitializeComponent before the base
        /// installer cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// InitializeComponent must run first so the components field is set before Dispose can use
        /// it.
        /// </summary>
        public Installer1()
        {
            InitializeComponent();
            this.BeforeUninstall += new InstallEventHandler(Installer1_BeforeUninstall);
            this.AfterInstall += new InstallEventHandler(Installer1_AfterInstall);
        }

        private void Installer1_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // The loop and switch only sequence two phases: stop the UI and wait two seconds, then
            // run all remaining cleanup in case 2.
            for (int i = 1; i < 3; i++)
            {
                switch (i)
                {
                    case 1:
                        this.CloseUI();
                        System.Threading.Thread.Sleep(2000);
                        break;
                    case 2:
                        // Runs before RemoveReg because both UnistService and SearchPath locate
                        // the install folder from the Run value that RemoveReg deletes.
                        this.UnistService();

                        #region 刪除Log         
                        // Up to ten delete attempts, one second apart; if deleting Data.ldb
                        // throws, Data.mdb is not tried in that round. Trace: retryCount goes
                        // 1..10 on failures, and after the tenth failure 10 < 10 is false, so the
                        // loop ends without deleting.
                        bool retrying = true;
                        int retryCount = 0;
                        string DBDirectory = SearchPath();
                        while (retrying)
                        {
                            try
                            {
                                System.IO.File.Delete(DBDirectory + "\\Data.ldb");
                                System.IO.File.Delete(DBDirectory + "\\Data.mdb");
                                break;
                            }
                            catch
                            {
                                retrying = ++retryCount < 10;
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                        #endregion

                        #region 刪除防火牆         
                        // Commands are piped into a hidden cmd.exe; "exit" ends the shell, and
                        // ReadToEnd blocks until output closes, so the rule is gone before the
                        // method continues.
                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = "cmd.exe";
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.RedirectStandardInput = true;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
                        p.StartInfo.CreateNoWindow = true;
                        p.Start();
                        p.StandardInput.WriteLine("netsh advfirewall firewall delete rule name = UPSUtilityService");
                        p.StandardInput.WriteLine("exit");
                        p.StandardOutput.ReadToEnd();
                        p.Close();
                        #endregion
                        this.RemoveReg();
                        break;

                }

            }
        }

        private void Installer1_AfterInstall(object sender, InstallEventArgs e)
        {

            // assemblypath is the full path of the installed assembly; only its folder is kept so
            // the UI executable next to it can be referenced.
            string path = this.Context.Parameters["assemblypath"];
            string directory = Path.GetDirectoryName(path);
            RegistryKey rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);

            // Storing this path under the Run key starts the UI at logon and is the value later
            // parsed to find the install folder.
            rsg.SetValue("UPS Utility", directory+ "\\UserInterface.exe");
            rsg.Close();

        }

        /// <summary>
        /// 搜尋路徑是在哪個資料夾內
        /// </summary>
        private string SearchPath()
        {
            // Any exception, including a missing key, a missing value or a path with no backslash
            // making Substring get -1, falls back to the fixed default folder.
            string Path = "";
            try
            {
                // Only on version 6.0 or 5.2 does a 64-bit result switch to the Wow6432Node view;
                // every other version reads the plain Run key.
                if (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor == 0 || System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor == 2)
                {

                    if (Distinguish64or32System() == "64")
                    {
                        RegistryKey rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run");
                        string UIPath = (string)rsg.GetValue("UPS Utility");
                        // Cuts at the last backslash, so "D:\Apps\X\UserInterface.exe" gives
                        // "D:\Apps\X".
                        int m = UIPath.LastIndexOf(@"\");
                        Path = UIPath.Substring(0, m);
                        rsg.Close();
                    }
                    else
                    {
                        RegistryKey rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                        string UIPath = (string)rsg.GetValue("UPS Utility");
                        int m = UIPath.LastIndexOf(@"\");
                        Path = UIPath.Substring(0, m);
                        rsg.Close();
                    }


                }
                else
                {
                    RegistryKey rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                    string UIPath = (string)rsg.GetValue("UPS Utility");
                    int m = UIPath.LastIndexOf(@"\");
                    Path = UIPath.Substring(0, m);
                    rsg.Close();
                }

                return Path;
            }
            catch
            {
                Path = @"C:\Program Files\UPS Utility";
                return Path;
            }

        }

        /// <summary>
        /// 關閉 UI 程式
        /// </summary>
        private void CloseUI()
        {

            try
            {
                // Only the first process with this name is handled; Kill follows CloseMainWindow
                // at once without waiting for a graceful exit. Exceptions propagate to the
                // uninstall handler.
                Process[] listTemp = System.Diagnostics.Process.GetProcessesByName("UserInterface");
                if (listTemp.Length > 0)
                {
                    Process Runpro = listTemp[0];
                    Runpro.CloseMainWindow();
                    Runpro.Kill();

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// 移除登錄檔
        /// </summary>
        private void RemoveReg()
        {
            RegistryKey rsg;

            // Unlike SearchPath, only version 6.0 checks for a 64-bit system here. Passing false
            // to DeleteValue means a missing value does not throw.
            if (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor == 0)
            {

                if (Distinguish64or32System() == "64")
                {
                    rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run", true);
                    rsg.DeleteValue("UPS Utility",false);


                }
                else
                {
                    rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    rsg.DeleteValue("UPS Utility", false);
                }
            }
            else
            {
                rsg = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                rsg.DeleteValue("UPS Utility",false);
            }
            rsg.Close();

        }

        /// <summary>
        /// 反安裝服務
        /// </summary>
        private void UnistService()
        {
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            string DLLPath;


            // Reads only the plain Run key, with the same last-backslash parsing and the same
            // default folder as SearchPath on failure.
            try
            {
                //讀取登錄檔所記錄的路徑
                RegistryKey rsg = Registry.LocalMachine.OpenSubKey(@"Software\microsoft\windows\currentversion\Run");
                string UIPath = (string)rsg.GetValue("UPS Utility");
                int m = UIPath.LastIndexOf(@"\");
                DLLPath = UIPath.Substring(0, m);
                rsg.Close();
            }
            catch
            {
                DLLPath = @"C:\Program Files\UPS Utility";
            }
            // cd in cmd does not change drive, so a drive letter other than C is sent as its own
            // command first; "D:\Apps\X" sends "D:".
            string diskName = DLLPath.Substring(0, 1) + ":";
            p.Start();
            if (diskName != "c:" && diskName != "C:")
            {
                p.StandardInput.WriteLine(diskName);
            }
            // Embedded quotes are stripped and the folder re-quoted so paths with spaces work;
            // installutil -u then runs from that folder.
            p.StandardInput.WriteLine("cd \"" + DLLPath.Replace("\"", "") + "\"");
            p.StandardInput.WriteLine("installutil -u UPSUtilityService.exe");
            p.StandardInput.WriteLine("exit");
            p.StandardOutput.ReadToEnd();
            p.Close();

        }

        /// <summary>
        /// 確認是否為64位元系統
        /// </summary>
        public string Distinguish64or32System()
        {

            // Queries WMI for each processor's AddressWidth; the last processor read wins, giving
            // a string such as "64" or "32".
            try
            {
                string addressWidth = string.Empty;
                ConnectionOptions conn = new ConnectionOptions();
                ManagementScope managementScope = new ManagementScope(@"\\localhost", conn);
                ObjectQuery objq = new ObjectQuery("select AddressWidth from Win32_Processor");
                ManagementObjectSearcher result = new ManagementObjectSearcher(managementScope, objq);
                ManagementObjectCollection moc = result.Get();
                foreach (ManagementObject mo in moc)
                {
                    addressWidth = mo["AddressWidth"].ToString();
                }
                moc.Dispose();
                result.Dispose();
                return addressWidth;
            }
            catch (Exception e)
            {
                // On failure, or when no processor is returned, the result is empty, which callers
                // treat as not 64-bit.
                Console.WriteLine(e.ToString());
                return string.Empty;
            }
        }
    }
}
