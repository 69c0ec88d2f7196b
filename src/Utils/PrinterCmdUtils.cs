/*
 * Builds raw ESC/POS command bytes for receipt printers: initialise, character size, line feeds,
 * partial cut, status query and raster images. Each method returns a new byte array, and
 * byteMerger joins them in list order into one buffer to send.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ZalroDex.Utils
{
    /// <summary>
    /// ESC/POS 打印指令
    /// </summary>
    public class PrinterCmdUtils
    {
        public const byte ESC = 0x1B;
        public const byte GS = 0x1D;
        public const byte DLE = 0x10;
        public const byte LF = 0x0A;

        /// <summary>
        /// 初始化打印机 ESC @
        /// </summary>
        public static byte[] init_printer()
        {
            return new byte[] { ESC, 0x40 };
        }

        /// <summary>
        /// 字体倍数 GS ! n（1 为正常，2 为倍宽倍高，最大 8）
        /// </summary>
        public static byte[] fontSetTimes(int times)
        {
            // times is clamped to 1..8, and that value minus one goes into both nibbles, width
            // high and height low. For example, 2 gives 0x11, 0 gives 0x00 and 10 gives 0x77.
            int n = times < 1 ? 0 : (times > 8 ? 8 : times) - 1;
            return new byte[] { GS, 0x21, (byte)((n << 4) | n) };
        }

        /// <summary>
        /// 换行（走纸 lineNum 行）
        /// </summary>
        public static byte[] nextLine(int lineNum)
        {
            // Zero gives an empty array; a negative count throws OverflowException.
            byte[] result = new byte[lineNum];
            for (int i = 0; i < lineNum; i++)
            {
                result[i] = LF;
            }
            return result;
        }

        /// <summary>
        /// 走纸并半切 GS V 66 0
        /// </summary>
        public static byte[] feedPaperCutPartial()
        {
            return new byte[] { GS, 0x56, 0x42, 0x00 };
        }

        /// <summary>
        /// 查询打印机状态 DLE EOT 1（正常时打印机回 0x16，即 22）
        /// </summary>
        public static byte[] GetStatusCmd()
        {
            return new byte[] { DLE, 0x04, 0x01 };
        }

        /// <summary>
        /// 按顺序合并指令
        /// </summary>
        public static byte[] byteMerger(List<byte[]> byteList)
        {
            List<byte> result = new List<byte>();
            foreach (byte[] item in byteList)
            {
                result.AddRange(item);
            }
            return result.ToArray();
        }

        /// <summary>
        /// 位图转打印指令：行距 0，每 24 点一条 ESC * 33，深色点打印，最后恢复默认行距
        /// </summary>
        public static byte[] bmpToByte(Bitmap bmp)
        {
            // ESC 3 0 removes line spacing so the 24-dot bands print without gaps between them.
            List<byte> result = new List<byte>() { ESC, 0x33, 0x00 };
            for (int y = 0; y < bmp.Height; y += 24)
            {
                // Mode 33 prints 24-dot columns at double density, and the width is sent low byte
                // then high byte; for example, 384 gives 128 and 1.
                result.AddRange(new byte[] { ESC, 0x2A, 33, (byte)(bmp.Width % 256), (byte)(bmp.Width / 256) });
                for (int x = 0; x < bmp.Width; x++)
                {
                    byte[] column = new byte[3];
                    for (int k = 0; k < 24 && y + k < bmp.Height; k++)
                    {
                        Color dot = bmp.GetPixel(x, y + k);
                        // A dot counts as dark when the average of R, G and B is below 128 and it
                        // is not fully transparent.
                        if ((dot.R + dot.G + dot.B) / 3 < 128 && dot.A > 0)
                        {
                            // Bit k of the column lands in byte k/8, highest bit first; for
                            // example, k = 10 sets 0x20 in the second byte. Rows past the bottom
                            // stay zero, so a 50-row image prints bands at 0, 24 and 48, the last
                            // with 2 real rows.
                            column[k / 8] |= (byte)(128 >> (k % 8));
                        }
                    }
                    result.AddRange(column);
                }
                result.Add(LF);
            }
            // ESC 2 returns the printer to its default line spacing.
            result.AddRange(new byte[] { ESC, 0x32 });
            return result.ToArray();
        }
    }
}
