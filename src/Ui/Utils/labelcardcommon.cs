/*
 * Declares P/Invoke entry points into the native ReadRfid.dll: connect using address, port, serial
 * and rate settings, configure the sector and block layout, read or write a tag, and release it.
 * Reads and writes return raw IntPtr values for the caller to marshal.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalroDex.Ui.Utils
{
    public class labelcardcommon
    {


        [DllImport("ReadRfid.dll")]
        public static extern int InitRFIDConn(int optype, string ip, string port, string com, string rate, string opframe);

        [DllImport("ReadRfid.dll")]
        public static extern int InitRFIDTagConfig(int secno, int blkno, int BlkLen, int verifylen, int verifybklno, bool ifencrypt);

        [DllImport("ReadRfid.dll")]
        public static extern IntPtr TryReadRFTag();

        [DllImport("ReadRfid.dll")]
        public static extern IntPtr TryWriteRFTag(string Dishstr);

        [DllImport("ReadRfid.dll")]
        public static extern int Dis_pose();

        [DllImport("ReadRfid.dll")]
        public static extern void Test();

    }
}
