using System;
using System.IO;

namespace ConnectOBJ
{
    //USB連線: HID裝置 /dev/hidraw<index>, 與RS232相同的資料格式
    public class USBCLASS : DeviceClass
    {
        private string Path;
        private FileStream Input;
        private FileStream Output;
        private byte[] Chunk = new byte[256];
        private IAsyncResult Pending;

        public USBCLASS(int index, int unused)
        {
            Path = "/dev/hidraw" + index;
        }

        protected override void Open()
        {
            Output = new FileStream(Path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
            Input = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            Pending = null;
        }

        protected override void Close()
        {
            if (Output != null) Output.Close();
            if (Input != null) Input.Close();
        }

        protected override void Write(byte[] data)
        {
            Output.Write(data, 0, data.Length);
            Output.Flush();
        }

        //讀取在背景等待, 完成後才取出
        protected override int Read(byte[] buffer)
        {
            if (Pending == null) Pending = Input.BeginRead(Chunk, 0, Chunk.Length, null, null);
            if (!Pending.IsCompleted) return 0;
            int n = Input.EndRead(Pending);
            Pending = null;
            Array.Copy(Chunk, buffer, n);
            return n;
        }
    }
}
