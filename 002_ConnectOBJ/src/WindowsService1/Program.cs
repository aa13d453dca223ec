using System.ServiceProcess;

namespace WindowsService1
{
    static class Program
    {
        //服務的進入點
        static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new Service1() });
        }
    }
}
