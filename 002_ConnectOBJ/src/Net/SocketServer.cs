using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Net
{
    //與本機UI的連線: 127.0.0.1:6001, 一行一個訊息('\n')
    public class SocketServer
    {
        public static string Getsb;
        public static bool UIRestart = false;
        public static bool ConnectCorrect = false;

        private TcpListener Listener;
        private TcpClient Client;
        private bool Closed = false;

        public void SockServerStart()
        {
            try
            {
                Listener = new TcpListener(IPAddress.Loopback, 6001);
                Listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                Listener.Start();
                Thread t = new Thread(Serve);
                t.IsBackground = true;
                t.Start();
            }
            catch (Exception)
            {
                UIRestart = true;
            }
        }

        //等UI連線, 收訊息; UI離開後由MainThread重建
        private void Serve()
        {
            try
            {
                Client = Listener.AcceptTcpClient();
                Listener.Stop();
                ConnectCorrect = true;
                string line;
                while ((line = ReadLine(Client.GetStream())) != null)
                {
                    Getsb = line.TrimEnd('\r');
                }
            }
            catch (Exception)
            {
            }
            if (!Closed)
            {
                ConnectCorrect = false;
                UIRestart = true;
            }
        }

        public void SockServerClose()
        {
            Closed = true;
            ConnectCorrect = false;
            try
            {
                Listener.Stop();
                if (Client != null) Client.Close();
            }
            catch (Exception)
            {
            }
        }

        public void ServerSendCommand(string msg)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(msg + "\n");
                Client.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception)
            {
            }
        }

        //讀一行(不含'\n'), 對方離線時回傳null
        internal static string ReadLine(Stream s)
        {
            List<byte> line = new List<byte>();
            int b;
            while ((b = s.ReadByte()) != -1)
            {
                if (b == '\n') return Encoding.UTF8.GetString(line.ToArray());
                line.Add((byte)b);
            }
            return null;
        }
    }
}
