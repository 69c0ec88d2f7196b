/*
 * Reads a card serial number through the iccardcommon reader functions and returns it as a
 * ten-digit zero-padded string, or "" when reading is skipped or fails. ReadCardNo sets up the
 * reader from GlobalData.SysParainfo, selects a card into the static cardSnr, beeps, then formats
 * and logs the number. It closes the reader in finally.
 */
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Utils;
using System;

namespace ZalroDex.Common.CardReader
{
    internal class ICCardReader
    {
        private static short port = 0;
        private static int baudRate = 4;
        public static int DeviceHandle = -1;
        private static uint cardSnr = 0;
        public static short Status;
        public static int ReturnCode;

        public static string GetCardNo()
        {
            return ReadCardNo();
        }

        public static string GetCardData()
        {
            string text = "";
            return text;
        }

        public static string ReadCardNo()
        {
            string text = "";
            // Skips the reader when CardReaderType is "3", or when CardReaderPort is "com" or "sp"
            // in any letter case.
            if (!(!(GlobalData.SysParainfo.CardReaderType == "3") && !(GlobalData.SysParainfo.CardReaderPort.ToLower() == "com")) || GlobalData.SysParainfo.CardReaderPort.ToLower() == "sp")
            {
                return "";
            }
            // These parses sit outside the try, so a non-numeric port or baud rate throws to the
            // caller.
            port = short.Parse(GlobalData.SysParainfo.CardReaderPort);
            baudRate = int.Parse(GlobalData.SysParainfo.CardReaderBaudRate);
            // A configured port of "3" is passed to rf_init as 2.
            port -= 1;
            try
            {
                DeviceHandle = iccardcommon.rf_init(port, baudRate);
                if (DeviceHandle < 0)
                {
                    CMessageBox.Show("读卡器初始化失败，请检测！");
                    return "";
                }
                Status = iccardcommon.rf_card(DeviceHandle, 0, out cardSnr);
                if (Status != 0)
                {
                    CMessageBox.Show("读卡失败，请重新刷卡" + Status.ToString());
                    return "";
                }
                iccardcommon.rf_beep(DeviceHandle, 10);
                text = FormatCardNo();
                FileHelper.NotesToFile("刷卡：" + text);
            }
            catch
            {
            }
            finally
            {
                CloseReader();
            }
            return text;
        }

        public static void CloseReader()
        {
            try
            {
                iccardcommon.rf_reset(DeviceHandle, 10);
                iccardcommon.rf_exit(DeviceHandle);
            }
            catch
            {
            }
        }

        public static string FormatCardNo()
        {
            // A uint has at most ten digits, so padding never truncates: serial 12345 becomes
            // "0000012345". The value is whatever the last rf_card call left in cardSnr.
            return cardSnr.ToString().PadLeft(10, '0');
        }
    }
}
