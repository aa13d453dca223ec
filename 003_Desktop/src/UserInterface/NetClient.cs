using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UserInterface
{
    /// <summary>
    /// 與服務程式的UI連線 (127.0.0.1:6001)，一行一個訊息 ("\n" 結尾).
    /// </summary>
    public class NetClient
    {
        internal static int Port = 6001;
        public delegate void ReceiveHandler(string msg);
        private ReceiveHandler receive;
        private StreamWriter writer;

        public NetClient(ReceiveHandler receive)
        {
            this.receive = receive;
            Thread thread = new Thread(new ThreadStart(Run));
            thread.IsBackground = true;
            thread.Start();
        }

        //服務程式未啟動時每秒重試連線
        private void Run()
        {
            while (true)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", Port))
                    {
                        NetworkStream stream = client.GetStream();
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                        writer = new StreamWriter(stream, new UTF8Encoding(false));
                        writer.AutoFlush = true;
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            receive(line);
                        }
                    }
                }
                catch
                {
                }
                writer = null;
                Thread.Sleep(1000);
            }
        }

        public void ClientSendCommand(string msg)
        {
            try
            {
                writer.Write(msg + "\n");
            }
            catch
            {
            }
        }
    }
}
