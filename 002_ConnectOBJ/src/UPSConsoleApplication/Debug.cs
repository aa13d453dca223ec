/*
 * Appends a message and the current time to a fixed file on drive C.
 */
using System;
using System.IO;

namespace UPSConsoleApplication
{
    class Debug
    {
        public void WriteBug(String Bug)
        {
            FileStream f = new FileStream(@"C:\Bug.txt", FileMode.OpenOrCreate, FileAccess.Write);
            StreamWriter m_streamWriter = new StreamWriter(f);
            // OpenOrCreate keeps existing content, and seeking to the end makes writes append
            // instead of overwriting it.
            m_streamWriter.BaseStream.Seek(0, SeekOrigin.End);
            m_streamWriter.WriteLine(Bug + DateTime.Now.ToString() + "\n");
            m_streamWriter.Flush();
            m_streamWriter.Close();
            f.Close();
        }
    }
}
