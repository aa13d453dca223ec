using System;
using System.IO.Ports;

namespace ConnectOBJ
{
    //RS232連線, 8N1
    public class RS232 : DeviceClass
    {
        private SerialPort Port;

        public RS232(string portName, short baud)
        {
            Port = new SerialPort(portName, baud, Parity.None, 8, StopBits.One);
        }

        protected override void Open()
        {
            Port.Open();
        }

        protected override void Close()
        {
            Port.Close();
        }

        protected override void Write(byte[] data)
        {
            Port.Write(data, 0, data.Length);
        }

        protected override int Read(byte[] buffer)
        {
            int n = Math.Min(Port.BytesToRead, buffer.Length);
            return n > 0 ? Port.Read(buffer, 0, n) : 0;
        }
    }
}
