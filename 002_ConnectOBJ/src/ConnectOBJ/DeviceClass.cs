using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace ConnectOBJ
{
    //UPS連線的共用部分: 開啟, 測試連線(Q1/JBUS), 送出命令, 取出一筆完整回應
    public abstract class DeviceClass
    {
        public event ConnectEvent ConnectEventHappen;
        public event DisConnectEvent DisConnectEventHappen;

        private bool Opened = false;
        private string Protocol = "Q1";
        private List<byte> Rx = new List<byte>();
        private byte[] Chunk = new byte[256];

        protected abstract void Open();
        protected abstract void Close();
        protected abstract void Write(byte[] data);
        //不等待, 沒有資料時回傳0
        protected abstract int Read(byte[] buffer);

        public bool IsConnect
        {
            get { return Opened; }
        }

        //protoAddr: "Q1,1" / "JBUS,1"; oneUps: 單機時Q1不帶位址
        public bool TestConnect(string protoAddr, bool oneUps)
        {
            string[] tmpS = protoAddr.Split(',');
            int addr;
            if (!int.TryParse(tmpS[1], out addr) || addr < 1 || addr > 4) addr = 1;
            Protocol = tmpS[0];
            byte[] probe;
            if (Protocol == "JBUS")
            {
                //讀一個暫存器 @0x1000
                ArrayList tmpList = new ArrayList { addr, 3, 0x10, 0x00, 0x00, 1 };
                CommunicationProtocal.JBus Frame = new CommunicationProtocal.JBus();
                Frame.AddCRC(ref tmpList);
                Frame.ArrayToByte(tmpList);
                probe = Frame.GetSendData;
            }
            else if (oneUps) probe = new byte[] { 0x51, 0x31, 0x0D };
            else probe = new byte[] { 0x51, 0x31, (byte)addr, 0x0D };

            bool ok = false;
            try
            {
                if (!Opened)
                {
                    Open();
                    Opened = true;
                }
                SetCommand(probe, true);
                for (int i = 0; i < 20 && !ok && Opened; i++)
                {
                    Thread.Sleep(50);
                    ok = GetReceive() != null;
                }
            }
            catch (Exception)
            {
                DisConnect();
            }
            if (ok && ConnectEventHappen != null) ConnectEventHappen();
            if (!ok && DisConnectEventHappen != null) DisConnectEventHappen();
            return ok;
        }

        //丟掉未讀的資料後送出
        public void SetCommand(byte[] data, bool haveReceive)
        {
            if (!Opened) return;
            try
            {
                while (Read(Chunk) > 0) { }
                Rx.Clear();
                if (data != null) Write(data);
            }
            catch (Exception)
            {
                DisConnect();
            }
        }

        //一筆完整回應(Q1到'\r', JBUS一個frame), 不完整時回傳null
        public byte[] GetReceive()
        {
            if (!Opened) return null;
            try
            {
                int n;
                while ((n = Read(Chunk)) > 0)
                {
                    for (int i = 0; i < n; i++) Rx.Add(Chunk[i]);
                }
            }
            catch (Exception)
            {
                DisConnect();
                return null;
            }
            int len = Rx.IndexOf(0x0D) + 1;
            if (Protocol == "JBUS")
            {
                len = Rx.Count < 3 ? 0 : Rx[1] == 3 ? 5 + Rx[2] : Rx[1] > 0x80 ? 5 : 8;
            }
            if (len == 0 || len > Rx.Count) return null;
            byte[] reply = Rx.GetRange(0, len).ToArray();
            Rx.RemoveRange(0, len);
            return reply;
        }

        public void DisConnect()
        {
            Opened = false;
            Rx.Clear();
            try
            {
                Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
