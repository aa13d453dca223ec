namespace CommunicationProtocal
{
    partial class JBus
    {
        //4個byte的32個bit(每個byte由bit0起)轉成"T"/"F"
        private void WordToBoolean(byte[] mem, string[] target, int b0, int b1, int b2, int b3)
        {
            int[] index = { b0, b1, b2, b3 };
            for (int i = 0; i < target.Length && i < 32; i++)
            {
                target[i] = ((mem[index[i / 8]] >> (i % 8)) & 1) == 1 ? "T" : "F";
            }
        }
    }
}
