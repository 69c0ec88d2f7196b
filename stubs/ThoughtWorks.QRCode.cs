// Stand-in for ThoughtWorks.QRCode, which no package registry serves: the encoder this program
// calls, with the encoding handed on to ZXing.Net.
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using ZXing;
using ZXing.QrCode.Internal;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public ENCODE_MODE QRCodeEncodeMode { get; set; }

        /// <summary>
        /// 0 lets the encoder pick the smallest version that fits.
        /// </summary>
        public int QRCodeVersion { get; set; }

        /// <summary>
        /// Pixels per module.
        /// </summary>
        public int QRCodeScale { get; set; } = 4;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        /// <summary>
        /// QRCodeEncodeMode is never read here, so ZXing picks the mode from the content.
        /// ThoughtWorks encodes in the mode that was set.
        /// </summary>
        public Bitmap Encode(string content, Encoding encoding)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.CHARACTER_SET] = encoding.WebName;
            if (QRCodeVersion > 0)
            {
                hints[EncodeHintType.QR_VERSION] = QRCodeVersion;
            }
            ErrorCorrectionLevel level = QRCodeErrorCorrect == ERROR_CORRECTION.L ? ErrorCorrectionLevel.L
                : QRCodeErrorCorrect == ERROR_CORRECTION.Q ? ErrorCorrectionLevel.Q
                : QRCodeErrorCorrect == ERROR_CORRECTION.H ? ErrorCorrectionLevel.H : ErrorCorrectionLevel.M;
            ByteMatrix matrix = ZXing.QrCode.Internal.Encoder.encode(content, level, hints).Matrix;
            Bitmap image = new Bitmap(matrix.Width * QRCodeScale, matrix.Height * QRCodeScale);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                for (int y = 0; y < matrix.Height; y++)
                {
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        if (matrix[x, y] == 1)
                        {
                            g.FillRectangle(Brushes.Black, x * QRCodeScale, y * QRCodeScale, QRCodeScale, QRCodeScale);
                        }
                    }
                }
            }
            return image;
        }
    }
}
