/*
 * Pairs a command string with a HaveReceive flag in a value-type struct.
 */
using System;

namespace ConnectOBJ
{
    //聲明數據結構
    public struct UserCommand
    {
        public String Command;
        public bool HaveReceive;
    }
}
