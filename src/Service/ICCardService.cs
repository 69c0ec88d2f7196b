/*
 * Reads the serial number of a card on a serial-port RF reader through the iccardcommon and
 * mifareone calls, keeping the device handle, status and serial in static fields that every method
 * shares. Read_Card opens the reader, requests and anticollides a card, beeps and returns the
 * padded serial. getICCardSNR formats whatever serial is currently stored. WriteCard and
 * RestoreCard start their workers on background STA threads, and BindMem combines a card read with
 * a member lookup.
 */
using System;
using System.Threading;
using ZalroDex.Entity;
using ZalroDex.Controls;
using System.Windows;
using ZalroDex.Utils;
using System.Windows.Interop;
using System.Data.SQLite;

namespace ZalroDex.Service
{
    class ICCardService
    {
        /// <summary>
        /// Set by WriteCard just before its worker thread starts; this is how the member code
        /// reaches Write_Card.
        /// </summary>
        static string membercode;

        public static int icdev;
        public static short st;
        public static int sec;
        public static void WriteCard(string _membercode)
        {
            membercode = _membercode;
            // Being a background thread, it does not keep the process alive at exit.
            Thread myThread = new Thread(Write_Card);
            myThread.SetApartmentState(ApartmentState.STA);
            myThread.IsBackground = true;
            myThread.Start();
        }
        public static void RestoreCard()
        {
            Thread myThread = new Thread(Restore_Card);
            myThread.SetApartmentState(ApartmentState.STA);
            myThread.IsBackground = true;
            myThread.Start();
        }
        public static string ReadCard()
        {
            // The delegate is invoked directly, so the read runs synchronously on the caller's
            // thread.
            MyDelegate2 temp = Read_Card;
            return temp();
        }
        private static memberInfo BindMem()
        {
            memberInfo mem = new memberInfo();
            string membserial = Read_Card();
            string cardSnr = getICCardSNR();
            // The member is looked up only when at least one value is non-empty; the result is
            // null when both are empty or MemberService reports no match.
            if (!string.IsNullOrEmpty(membserial) || !string.IsNullOrEmpty(cardSnr))
            {
                if (!MemberService.GetMemberInfo(membserial, cardSnr, mem))//如果查询都没有结果则清空
                {
                    mem = null;
                }
            }
            else
            {
                mem = null;
            }
            return mem;
        }
        private delegate string MyDelegate2();
        static short port = 0;
        static int baud = 4;
        static UInt16 tagtype = 0;
        static byte size = (byte)0;
        static UInt32 snr = 0;
        private static void Write_Card()
        {
        }
        private static void Restore_Card()
        {
        }
        public static string Read_Card()
        {
            string s_read = "";
            // Cleared first so a failed read never returns the previous card's serial.
            snr = 0;
            // With no reader configured, this returns an empty string without touching the
            // hardware or showing a message.
            if (Program.SysParainfo.CardReaderType == "无读卡器" || Program.SysParainfo.CardReaderPort.ToLower() == "none")
                return s_read;

            try
            {
                //获取读卡器串口
                port = short.Parse(Program.SysParainfo.CardReaderPort);
                //获取读卡器波特率
                baud = int.Parse(Program.SysParainfo.CardReaderBaudRate);
                // The configured port is reduced by one before rf_init; for example, a setting of
                // "3" opens port 2.
                port--;


                try
                {
                    // Releases any handle left from an earlier read, ignoring errors.
                    iccardcommon.rf_exit(icdev);
                }
                catch { }
                icdev = iccardcommon.rf_init(port, baud);
                // rf_init returning a positive handle means the reader opened.
                if (icdev > 0)
                {
                    mifareone.rf_reset(icdev, 3);
                    st = mifareone.rf_request(icdev, 1, out tagtype);
                    // A nonzero status from request or anticollision, like a failed init, is
                    // turned into an exception, so every failure ends in the catch that shows the
                    // reader warning and returns an empty string.
                    if (st != 0)
                    {
                        throw new ArgumentNullException();
                    }
                    st = mifareone.rf_anticoll(icdev, 0, out snr);
                    if (st != 0)
                    {
                        throw new ArgumentNullException();
                    }
                    iccardcommon.rf_beep(icdev, 5);
                    s_read = getICCardSNR();
                    try
                    {
                        st = iccardcommon.rf_exit(icdev);
                    }
                    catch
                    {
                    }
                    return s_read;
                }
                else
                {
                    throw new ArgumentNullException();
                }
            }
            catch
            {
                CMessageBox.Show(Constants.CardReaderReadWarning);
            }

            return s_read;
        }

        public static string getICCardSNR()
        {
            // Example: snr 12345 becomes "0000012345".
            return snr.ToString().PadLeft(10, '0');
        }
    }
}
