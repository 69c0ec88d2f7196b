/*
 * Turns a text message into a System.Drawing image through ZXing.Net: one method renders a square
 * QR code, the other a Code 128 barcode. Each call builds its own BarcodeWriter, so calls share no
 * state and can be made in any order.
 */
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using System.Drawing;


namespace ZalroDex.Ui.Service
{
    public static class MakeBarCodeUtil
    {

        /// <summary>
        /// 生成二维码
        /// </summary>
        /// <param name="msg">消息体</param>
        /// <returns></returns>
        public static Image GeneratorQR(string msg)
        {
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE };//注意QR_CODE 大小写
            //设置内容编码
            writer.Options.Hints.Add(EncodeHintType.CHARACTER_SET, "UTF-8");
            //设置容错级别，这个值越高，扫描的速度相对较慢
            writer.Options.Hints.Add(EncodeHintType.ERROR_CORRECTION, ErrorCorrectionLevel.H);
            //设置二维码的宽度和高度
            int width = 256;
            // Height and Width both take 256, so the QR image is square, and margin 0 drops the
            // blank quiet zone around the modules.
            writer.Options.Height = width;
            writer.Options.Width = width;
            writer.Options.Margin = 0;
            //创建二维码矩阵
            var matrix = writer.Encode(msg);
            //转换为位图
            var img = writer.Write(matrix);
            return img;
        }

        /// <summary>
        /// 生成条形码
        /// </summary>
        /// <param name="msg">消息体</param>
        /// <returns></returns>
        public static Image GeneratorBar(string msg)
        {
            // With PureBarcode false the writer also draws the message as text under the bars,
            // inside the same 200 by 60 area.
            var options = new EncodingOptions
            {
                Width = 200,
                PureBarcode = false,
                Height = 60
            };


            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = options
            };
            Image bitmap = writer.Write(msg);

            return bitmap;
        }
    }
}
