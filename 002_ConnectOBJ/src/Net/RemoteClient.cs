using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Net
{
    //遠端服務的用戶端: 連到config.co第0行的位址, TCP 6002
    public class RemoteClient
    {
        public static string remoteClientData = "";

        //執行緒主體: 保留最後一個訊息(含'\r'), 斷線後重試
        public void RemoteClientStart()
        {
            Thread.CurrentThread.IsBackground = true;
            TcpClient c = null;
            try
            {
                string server = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.co"))[0];
                while (true)
                {
                    try
                    {
                        c = new TcpClient(server, 6002);
                        string line;
                        while ((line = SocketServer.ReadLine(c.GetStream())) != null)
                        {
                            remoteClientData = line;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    remoteClientData = "";
                    if (c != null) c.Close();
                    Thread.Sleep(1000);
                }
            }
            finally
            {
                if (c != null) c.Close();
            }
        }
    }
}
