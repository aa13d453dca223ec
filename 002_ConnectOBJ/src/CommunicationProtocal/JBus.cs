/*
 * Builds and checks JBus frames that carry a CRC-16, and keeps a 1024-byte image of the device's
 * register data. Outgoing frames go through AddCRC, which turns the ArrayList into SendData and
 * appends the CRC low byte and then the high byte. Incoming read replies go through
 * ReceiveCheckData, which verifies the CRC and copies the payload into JBusMem. It then rebuilds
 * the measurement, configuration, state and alarm arrays from fixed offsets of that image. The Get
 * properties hand out the live arrays.
 */
using System;

using System.Collections;

namespace CommunicationProtocal
{
    partial class JBus
    {
        private byte[] SendData;

        /// <summary>
        /// Holds the result of the most recent CalCRC run. CheckData and AddCRC read it straight
        /// after their own CalCRC call.
        /// </summary>
        private long Calcrc=0;
        private long ExactCRC;
        private long Lsb;   //低8bit
        private long Hsb;   //高

        private byte[] JBusMem = new byte[1024];

        private string []Identifiers_Data =new string[12];
        private string []States_Data=new string[32];
        private string []Alarm_Data=new string[32];
        private float []Measurements_Data = new float [48];
        private float []Configuration_Data = new float[32];
        private string []Commands_Data = new string[8];

        /// <summary>
        /// Alarm_Data and States_Data both have 32 entries, so one loop fills both with "F".
        /// </summary>
        public JBus()
        {
            for (int i = 0; i < Alarm_Data.Length; i++)
            {
                Alarm_Data[i] = "F";
                States_Data[i] = "F";
            }
        }


        /// <summary>
        /// CRC-16 with start value 0xFFFF and the reflected polynomial 0xA001, as Modbus RTU uses.
        /// CRC stays non-negative, so CRC % 2 tests the low bit and /2 is a right shift.
        /// </summary>
        private void CalCRC(byte[] msg2)
        {
            long CRC = 65535L;
            for (int ii = 0; ii < msg2.Length; ii++)
            {
                CRC ^= msg2[ii];              //xor
                for (int i = 0; i < 8; i++)
                {
                    //shiftbit 0
                    if ((CRC % 2) != 0)
                    {
                        CRC  = CRC / 2;
                        //polynominal A001, exor
                        CRC  = CRC ^ 40961L;
                    }
                    else
                        CRC  = CRC / 2;  //shift
                }
            }
            Calcrc = CRC;
        }

        


        /// <summary>
        /// SendData holds the bytes without the CRC. The two CRC entries exist only in msg until
        /// ArrayToByte runs again.
        /// </summary>
        public void AddCRC(ref ArrayList msg)
        {
            
            ArrayToByte(msg);
            CalCRC(SendData);
            msg.Add(Calcrc % 256L);
            msg.Add(Calcrc / 256L);
        }

        /// <summary>
        /// Each item must print as a whole number from 0 to 255, or Convert.ToByte throws.
        /// </summary>
        public void ArrayToByte(ArrayList msg1)
        {
            SendData = new byte[msg1.Count];
            for (int i = 0; i < msg1.Count; i++)
                SendData[i] = Convert.ToByte(msg1[i].ToString());
        }


        public void ReceiveCheckData(byte[] checkmsg,long address)
        {
            long string_Address=0;

            if (!CheckData(checkmsg)) return;
            if (checkmsg[1] == 0x03)
            {
                // Only a function 0x03 reply with an address from 32 to 350 shifts the copy; every
                // other reply lands at offset 0. Example: address 40 puts payload byte 0 at
                // JBusMem[8].
                if (address >= 32 && address < 32 + 319)
                {
                    string_Address = address - 32;
                }
            }

            // checkmsg[2] is the payload byte count, and the payload starts after the first three
            // bytes.
            for (int i = 0; i < checkmsg[2]; i++)
                JBusMem [i+string_Address]  =checkmsg[i+3];

            // Measurements come from bytes 96..191 as 48 words. Configuration takes the next 32
            // words, bytes 192..255.
            for (int i = 0, j = 0; i < Measurements_Data.Length; i++, j += 2)
                Measurements_Data[i] = WordToInt(JBusMem, 96 + j);

            for (int i = 0, j = 0; i < Configuration_Data.Length; i++, j += 2)
                Configuration_Data[i] = WordToInt(JBusMem,96*2 + j);

            WordToBoolean(JBusMem, States_Data, 0, 1, 2, 3);
            WordToBoolean(JBusMem, Alarm_Data, 4, 5, 6, 7);

            
        }

        public bool ReceiveCheckWriteData(byte[] checkmsg)
        {
            return CheckData(checkmsg);
        }


        /// <summary>
        /// The last two bytes are the received CRC, low byte first; a trailer of 0x34,0x12 gives
        /// 0x1234. A message shorter than 2 bytes throws.
        /// </summary>
        private bool CheckData(byte[] checkmsg)
        {
            byte[] Data = new byte[checkmsg.Length-2];

            Lsb = checkmsg[checkmsg.Length - 2];
            Hsb = checkmsg[checkmsg.Length - 1];

            for (int i = 0; i < checkmsg.Length - 2; i++)
                Data[i] = checkmsg[i];

            ExactCRC = Hsb * 256L + Lsb;
            CalCRC(Data);
            return ExactCRC == Calcrc;
            
        }

        /// <summary>
        /// Reads an unsigned big-endian 16-bit word (0..65535). Example: bytes 0x01,0x2C give 300.
        /// </summary>
        private float WordToInt(byte[] receivemsg, long point)
        {
            int lsb = receivemsg[point + 1];
            int hsb = receivemsg[point];
            return hsb * 256 + lsb;
        }

        /// <summary>
        /// Little-endian 32-bit read in which the byte at point is the least significant. Example:
        /// 0x01,0x00,0x00,0x00 gives 1.
        /// </summary>
        private long WordToLong(byte[] receivemsg, long point)
        {
            int lsb = receivemsg[point + 3];
            int lsb2 = receivemsg[point + 2];
            int hsb2 = receivemsg[point + 1];
            int hsb = receivemsg[point];
            return (long)lsb * 256 * 256 * 256 + (long)lsb2 * 256 * 256 + hsb2 * 256 + hsb;
        }

        /// <summary>
        /// Returns the arrays to the same state the constructor leaves them in.
        /// </summary>
        public void ClearData()
        {
            Array.Clear(Measurements_Data, 0, Measurements_Data.Length);
            Array.Clear(Configuration_Data, 0, Configuration_Data.Length);
            for (int i = 0; i < Alarm_Data.Length; i++)
                Alarm_Data[i] = "F";
            for (int i = 0; i < States_Data.Length; i++)
                States_Data[i] = "F";
        }

        public byte[] GetSendData
        {
            get
            {
                return SendData;
            }
        }

        /// <summary>
        /// These properties return the arrays themselves, so callers see later updates and their
        /// writes change this object.
        /// </summary>
        public float [] GetUser_Data
        {
            get
            {
                return Measurements_Data;
            }
        }

        public float[] GetRectifier_Data
        {
            get
            {
                return Configuration_Data;
            }
        }

        public string[] GetAlarm
        {
            get
            {
                return Alarm_Data;
            }
        }

        public string[] GetError
        {
            get
            {
                return States_Data;
            }
        }

    }
}
