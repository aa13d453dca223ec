using System.ServiceProcess;
using UPSConsoleApplication;

namespace WindowsService1
{
    //服務: 啟動時建立MainThread並開始管理
    public class Service1 : ServiceBase
    {
        private MainThread UPSMain;

        public Service1()
        {
            ServiceName = "UPSUtilityService";
        }

        protected override void OnStart(string[] args)
        {
            UPSMain = new MainThread();
            UPSMain.manage();
        }
    }
}
