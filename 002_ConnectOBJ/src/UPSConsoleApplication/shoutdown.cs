using System;
using System.Diagnostics;

namespace UPSConsoleApplication
{
    //關閉作業系統: 以shutdown.exe代替ExitWindowsEx
    class shoutdown
    {
        //flg: 0 登出, 1 關機(EWX_SHUTDOWN), 2 重新開機, 8 關閉電源
        public void DoExitWin(int flg)
        {
            Process p = new Process();
            p.StartInfo.FileName = "shutdown.exe";
            p.StartInfo.Arguments = (flg == 0 ? "-l" : flg == 2 ? "-r" : flg == 8 ? "-p" : "-s") + " -t 0";
            p.StartInfo.UseShellExecute = false;
            p.Start();
        }
    }
}
