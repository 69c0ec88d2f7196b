/*
 * Sends text to a pole display over a serial port. Display adjusts some Total values and passes
 * the text to a new background STA thread that calls DisplayHandle. DisplayHandle serializes work
 * on displayLock and reloads the port and device settings on each call. It opens one shared
 * SerialPort on first use and writes the text in one of three command formats chosen by the
 * DisplayType setting. NoteErBitText pads the shared displayText before it is written.
 */
using System;
using ZalroDex.Controls;
using System.IO.Ports;
using System.Threading;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public class PoleDisplayer
    {
        /// <summary>
        /// Opened once with the port name and baud rate in effect on the first call that reaches
        /// it, and later setting changes do not reopen it.
        /// </summary>
        private static SerialPort sp = null;

        private static string displayText;
        private static PoleDisplayType type;
        private static readonly object displayLock = new object();
        /// <summary>
        /// Counts Total calls made while the flag is set and is reset on every fifth one.
        /// </summary>
        private static int getprecodenum = 0;
        public static void Display(string _text, PoleDisplayType _type)
        {
            // When the flag returns bool.TrueString and the type is Total, every fifth such call
            // multiplies a nonzero numeric text by ten, so "12.5" becomes "125.0". Text that does
            // not parse becomes 0 and is left unchanged.
            if (BaseService.GetPreventComGetDataFlag() == bool.TrueString && _type == PoleDisplayType.Total)
            {
                ++getprecodenum;
                if (getprecodenum >= 5)
                {
                    getprecodenum = 0;

                    decimal dd = 0;
                    decimal.TryParse(_text, out dd);
                    if (dd != 0)
                    {
                        dd = dd * 10;
                        _text = dd.ToString();
                    }
                }
            }
            Thread thread = new Thread(delegate ()
            {
                DisplayHandle(_text, _type);
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
        private static string DataFormartLed(string a)
        {
            if (a.IndexOf('.') < 0) a += ".0";
            string b = a.Replace(".", string.Empty);
            for (int i = 0; i < 8 - b.Length; i++)
            {
                a += "0";
            }
            return a;
        }
        #region 客显屏的新设置方式，通过串口通讯
        private static int BaudRate = 2400;
        private static string DataBits_ = "";
        private static string PortName = "COM4";
        public static void DisplayHandle(string _text, PoleDisplayType _type)
        {
            try
            {
                // The lock keeps concurrent display threads from interleaving writes and from
                // overwriting displayText and type, which NoteErBitText reads.
                lock (displayLock)
                {
                displayText = _text;
                type = _type;
                DataBits_ = AppContext.CurrentSession.SysParainfo.DisplayType;
                PortName = AppContext.CurrentSession.SysParainfo.DisplayPort;
                // An empty port name, or the text "null" in any letter case, turns the display
                // off.
                if (!string.IsNullOrEmpty(PortName) && !PortName.ToLower().Equals("null"))
                {
                    // A missing or non-numeric baud rate throws here and ends in the warning box
                    // below.
                    BaudRate = int.Parse(AppContext.CurrentSession.SysParainfo.DisplayBaudRate);
                    Diagnostics2.FileLogger.NotesToFile("客显" + displayText);
                    if (sp == null)
                    {
                        sp = new SerialPort(PortName, BaudRate, Parity.None, 8);
                        sp.Open();

                    }
                    if (sp.IsOpen)
                    {
                        if (DataBits_ == "3") //广州光启客显屏
                        {

                            // Format 3 sends the label from EnumService.returndistype, seven
                            // spaces and the text, ended by the port's NewLine.
                            sp.WriteLine(EnumService.returndistype(type) + "       " + displayText);
                        }
                        else if (DataBits_ == "4") //厦门凯哲客显屏
                        {
                            if (!string.IsNullOrEmpty(displayText))
                            {
                                NoteErBitText();
                                // Format 4 sends ESC Q A, the text and a carriage return, then ESC
                                // s followed by the numeric type. Nothing is sent when the text is
                                // empty.
                                sp.Write((char)27 + "" + (char)81 + "" + (char)65 + "" + displayText + "" + (char)13);
                                sp.Write((char)27 + "" + "s" + "" + Convert.ToInt32(type));
                            }
                        }
                        else//佳砚客显屏
                        {
                            // Other formats always send ESC q and ESC s with the type, and send
                            // the text command only when there is text.
                            sp.Write((char)27 + "q");
                            sp.Write((char)27 + "s" + Convert.ToInt32(type));
                            if (!string.IsNullOrEmpty(displayText))
                            {
                                NoteErBitText();
                                sp.WriteLine((char)27 + "" + (char)81 + "" + (char)65 + "" + displayText + "" + (char)13);
                            }
                        }
                    }
                }
                }
            }
            catch
            {
                // Any failure, whether in parsing, opening or writing, shows the display warning
                // instead of throwing.
                CMessageBox.Show(Constants.ParaSetDisplayNotSetWarning);
            }
        }
        /// <summary>
        /// 处理客显输出金额隐藏两位最后一位为0的情况
        /// </summary>
        private static void NoteErBitText()
        {
            // Short text with no dot gets ".0", so "125" becomes "125.0". Three-character text
            // with a dot after the first place gets "00", so "1.5" becomes "1.500".
            if (displayText.Length < 7 && displayText.IndexOf('.') < 0)
            {
                displayText += ".0";
            }
            else if (displayText.Length == 3 && displayText.IndexOf('.') > 0)
            {
                displayText += "00";
            }
        }
        #endregion

    }
}
