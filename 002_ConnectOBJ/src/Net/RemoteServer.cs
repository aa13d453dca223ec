using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Net
{
    //遠端服務的伺服器: 所有位址的TCP 6002, 一行一個訊息('\n')
    public class RemoteServer
    {
        public static bool RemoteServerRestart = false;
        public static bool NetClientCon = false;

        private TcpClient Client;

        //執行緒主體: 接受連線, 新的連線取代舊的
        public void RemoteServerStart()
        {
            Thread.CurrentThread.IsBackground = true;
            TcpListener Listener = new TcpListener(IPAddress.Any, 6002);
            TcpClient c = null;
            try
            {
                Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                Listener.Start();
                while (true)
                {
                    c = Listener.AcceptTcpClient();
                    lock (this)
                    {
                        if (Client != null) Client.Close();
                        Client = c;
                        NetClientCon = true;
                    }
                }
            }
            catch (SocketException)
            {
                RemoteServerRestart = true;
            }
            finally
            {
                Listener.Stop();
                lock (this)
                {
                    if (c != null) c.Close();
                    NetClientCon = false;
                }
            }
        }

        public void ServerSendCommand(string msg)
        {
            lock (this)
            {
                try
                {
                    byte[] data = Encoding.UTF8.GetBytes(msg + "\n");
                    Client.GetStream().Write(data, 0, data.Length);
                }
                catch (Exception)
                {
                    NetClientCon = false;
                }
            }
        }
    }
}
