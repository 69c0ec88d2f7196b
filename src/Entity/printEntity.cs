/*
 * Holds the data for one print job and the handlers that draw its ticket onto a System.Drawing
 * print page. printSendInfo carries the target printer, log entries, raw text or bytes and a list
 * of ticket lines. Its four *DriverPrintHandle methods match the PrintPage event signature, and
 * each one walks PrnTicketInfoList from top to bottom, advancing a shared yPos after every line.
 * The JZD handler also reads CommonBLL.SysParainfo to add a head logo, an optional QR block, a
 * bill-number barcode and a tail logo around the lines. printTableTypeInfo and PrnBQDItem are
 * change-notifying records, and PrinterEnum holds a setting value compared by the JZD handler.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    /// One print job, and four page handlers that render PrnTicketInfoList in different ways;
    /// besides the common fields, the JZD handler depends on isNewPrePrint, QrCodePath and
    /// PrnBillNo.
    /// </summary>
    [Serializable]
    public class printSendInfo : NewClass
    {
        private printInfo _Printer;
        private List<printLogInfo> _PrintLogList;
        private string _PrintText;
        private byte[] _PrintBytes;
        /// <summary>
        /// Ticket lines, drawn one DrawString per entry in list order by every handler below; a
        /// null or empty list means no ticket line is drawn by any handler.
        /// </summary>
        private List<PrnTicketInfo> _PrnTicketInfoList;

        public printInfo Printer
        {
            get { return _Printer; }
            set { _Printer = value; NotifyPropertyChanged("Printer"); }
        }

        /// <summary>
        /// 目标打印机的 ID（没有打印机时为 0）
        /// </summary>
        public int PrinterID
        {
            // Derived on every read and has no backing field, so it follows later changes to
            // Printer; it yields 0 while Printer is null instead of throwing.
            get { return Printer == null ? 0 : Printer.ID; }
        }

        public List<printLogInfo> PrintLogList
        {
            get { return _PrintLogList; }
            set { _PrintLogList = value; NotifyPropertyChanged("PrintLogList"); }
        }

        public string PrintText
        {
            get { return _PrintText; }
            set { _PrintText = value; NotifyPropertyChanged("PrintText"); }
        }

        public byte[] PrintBytes
        {
            get { return _PrintBytes; }
            set { _PrintBytes = value; NotifyPropertyChanged("PrintBytes"); }
        }
        /// <summary>
        /// 清醒打印/新版VCom12协议相关
        /// </summary>
        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get { return _PrnTicketInfoList; }
            set { _PrnTicketInfoList = value; NotifyPropertyChanged("PrnTicketInfoList"); }
        }
        /// <summary>
        /// 预打印新定制化功能
        /// </summary>
        private bool _isNewPrePrint = false;
        /// <summary>
        /// Read only by JZDDriverPrintHandle, where it must be true together with a non-blank
        /// QrCodePath before the QR block is printed.
        /// </summary>
        public virtual bool isNewPrePrint
        {
            get { return _isNewPrePrint; }
            set { _isNewPrePrint = value; NotifyPropertyChanged("isNewPrePrint"); }
        }
        private string _QrCodePath = "";
        /// <summary>
        /// Defaults to an empty string so the QR block is skipped until a path is set; the file is
        /// loaded with Image.FromFile at print time, not when the value is assigned.
        /// </summary>
        public virtual string QrCodePath
        {
            get { return _QrCodePath; }
            set { _QrCodePath = value; NotifyPropertyChanged("QrCodePath"); }
        }
        private string _PrnBillNo = "";
        /// <summary>
        /// Source text for the barcode in JZDDriverPrintHandle; while it is blank the barcode block
        /// is skipped even if the barcode setting is on.
        /// </summary>
        public virtual string PrnBillNo
        {
            get { return _PrnBillNo; }
            set { _PrnBillNo = value; NotifyPropertyChanged("PrnBillNo"); }
        }

        /// <summary>
        /// PrintPage handler that draws only the ticket lines, using fonts from
        /// LptControl.PrnSetFont with the 宋体 face.
        /// </summary>
        public void CDDDriverPrintHandle(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            try
            {
                // Returning here leaves the page blank; because HasMorePages is never set, the
                // print job ends after this page.
                if ((PrnTicketInfoList == null) || !(PrnTicketInfoList.Count > 0))
                    return;

                string strPrintLine = "";
                double yPos = 0;
                double xPos = 0;

                System.Drawing.Font PrinterFont = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Bold);
                System.Drawing.Brush PrinterBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

                // Display units are set before any drawing, so every x, y and step size below is
                // measured in that unit.
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;

                foreach (var item in PrnTicketInfoList)
                {
                    strPrintLine = item.sPrnLineStr;
                    // Each line replaces the starting font, so the bold size 9 font created above
                    // only applies if the list has no entries.
                    PrinterFont = Service.LptControl.PrnSetFont("宋体", item.iPrnFontNo.Value, item.iSolid.Value, item.iUnderLine.Value);
                    e.Graphics.DrawString(strPrintLine, PrinterFont, PrinterBrush, (int)xPos, (int)yPos);
                    // The next line starts font size plus 10 lower, e.g. a size 12 line at y 0
                    // moves the next one to y 22; x is reset to 0, so all lines are left-aligned.
                    yPos = yPos + item.iPrnFontNo.Value + 10;
                    xPos = 0;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged with its message and swallowed, so the page ends with
                // whatever was drawn before the failing line.
                LogHelper.NotesToFile("进入CDDDriverPrintHandle异常:" + ex.Message);
            }
        }


        /// <summary>
        /// Same flow as CDDDriverPrintHandle; only the 黑体 face and the logged text differ.
        /// </summary>
        public void KTDDriverPrintHandle(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            try
            {
                if ((PrnTicketInfoList == null) || !(PrnTicketInfoList.Count > 0))
                    return;

                string strPrintLine = "";
                double yPos = 0;
                double xPos = 0;

                System.Drawing.Font PrinterFont = new System.Drawing.Font("黑体", 9, System.Drawing.FontStyle.Bold);
                System.Drawing.Brush PrinterBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
                foreach (var item in PrnTicketInfoList)
                {
                    strPrintLine = item.sPrnLineStr;
                    PrinterFont = Service.LptControl.PrnSetFont("黑体", item.iPrnFontNo.Value, item.iSolid.Value, item.iUnderLine.Value);
                    e.Graphics.DrawString(strPrintLine, PrinterFont, PrinterBrush, (int)xPos, (int)yPos);
                    yPos = yPos + item.iPrnFontNo.Value + 10;
                    xPos = 0;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("进入KTDDriverPrintHandle异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 设置字体
        /// </summary>
        /// <param name="fontName">字体名称</param>
        /// <param name="fontSize">字体大小</param>
        /// <param name="fontBold">是否加粗</param>
        /// <param name="fontUnderLine">是否下划线</param>
        /// <returns></returns>
        private System.Drawing.Font GetPrinterFont(string fontName, int fontSize, int fontBold, int fontUnderLine)
        {
            System.Drawing.Font PrinterFont = null;
            // Only the value 1 switches a style on, so 0 or any other number means off; e.g. bold
            // 1 and underline 0 give Bold, while both 1 give Bold | Underline.
            if (fontUnderLine == 1)
            {
                if (fontBold == 1)
                    PrinterFont = new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline);
                else
                    PrinterFont = new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Underline);
            }
            else
            {
                if (fontBold == 1)
                    PrinterFont = new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Bold);
                else
                    PrinterFont = new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Regular);
            }
            return PrinterFont;
        }


        /// <summary>
        /// Draws, in order, the head logo, the QR block, the ticket lines, the barcode and the tail
        /// logo, with yPos carried through every step so each part sits below the previous one.
        /// </summary>
        public void JZDDriverPrintHandle(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            try
            {
                // The early return comes before the logos, so an empty line list prints no logos,
                // no QR code and no barcode either.
                if ((PrnTicketInfoList == null) || !(PrnTicketInfoList.Count > 0))
                    return;
                string strPrintLine = "";
                double yPos = 0;
                double xPos = 0;
                // Captured once, so the expiry time printed in the QR block is measured from when
                // this page started drawing.
                DateTime now = DateTime.Now;
                System.Drawing.Font PrinterFont = new System.Drawing.Font("黑体", 9, System.Drawing.FontStyle.Bold);
                // Regular-weight font used only for the two QR caption lines.
                System.Drawing.Font EndPrinterFont = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Regular);
                System.Drawing.Brush PrinterBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
                //打印LOGO
                if (System.IO.File.Exists(CommonBLL.SysParainfo.HeadLogo))
                {
                    // Convert.ToInt16 rounds 262.5 to the even value 262, giving a centred x of
                    // (262 - 100) / 2 = 81; when JZDPageWidth is "48" the width is 200 and x
                    // becomes 50.
                    int PageSize = Convert.ToInt16(262.5);
                    if (CommonBLL.SysParainfo.JZDPageWidth == PrinterEnum.JZDPageWidth48)
                    {
                        PageSize = Convert.ToInt16(200.0);
                    }
                    // The logo is drawn 15 units down, and the 115 step after it covers the
                    // 100-unit image plus a 15-unit gap, so the content below starts at y 130.
                    yPos = yPos + 15;
                    System.Drawing.Image myImage = System.Drawing.Image.FromFile(CommonBLL.SysParainfo.HeadLogo);
                    System.Drawing.Rectangle cropArea = new System.Drawing.Rectangle(Convert.ToInt16((PageSize - 100) / 2), (int)yPos, 100, 100);
                    // The whole source image is scaled into a 100 by 100 box whatever its size, so
                    // its aspect ratio is not kept.
                    e.Graphics.DrawImage(myImage, cropArea, 0, 0, myImage.Width, myImage.Height, System.Drawing.GraphicsUnit.Pixel);
                    yPos = yPos + 115;
                }

                //打印QR
                if (!string.IsNullOrWhiteSpace(QrCodePath) && isNewPrePrint)
                {
                    //添加有效二维码提示语，预计4分钟后失效
                    string qrTitle = "请在此时间内进行结账消费支付";
                    e.Graphics.DrawString(qrTitle, EndPrinterFont, PrinterBrush, (int)xPos, (int)yPos);
                    yPos = yPos + 15;
                    // The printed expiry is the capture time plus 4 minutes, formatted to minute
                    // precision.
                    e.Graphics.DrawString("二维码失效时间为" + now.AddMinutes(4).ToString("yyyy-MM-dd HH:mm") + "分钟\r\n", EndPrinterFont, PrinterBrush, (int)xPos, (int)yPos);
                    yPos = yPos + 15;
                    //打印订单附带的二维码
                    System.Drawing.Image myImage = System.Drawing.Image.FromFile(QrCodePath);
                    // The QR code is drawn left-aligned at x 0 in a 100 by 100 box, and the 115
                    // step below leaves a 15-unit gap before the ticket lines.
                    System.Drawing.Rectangle cropArea = new System.Drawing.Rectangle(0, (int)yPos, 100, 100);
                    e.Graphics.DrawImage(myImage, cropArea, 0, 0, myImage.Width, myImage.Height, System.Drawing.GraphicsUnit.Pixel);
                    myImage.Dispose();
                    yPos = yPos + 115;
                }

                if (PrnTicketInfoList == null)
                    return;
                foreach (var item in PrnTicketInfoList)
                {
                    strPrintLine = item.sPrnLineStr;
                    // Unlike the CDD and KTD handlers, this uses the local GetPrinterFont, so only
                    // iSolid and iUnderLine values of 1 add styles.
                    PrinterFont = GetPrinterFont("黑体", item.iPrnFontNo.Value, item.iSolid.Value, item.iUnderLine.Value);
                    e.Graphics.DrawString(strPrintLine, PrinterFont, PrinterBrush, (int)xPos, (int)yPos);
                    yPos = yPos + item.iPrnFontNo.Value + 10;
                    xPos = 0;
                }

                //打印条码
                if (CommonBLL.SysParainfo.PrnBillNoBarCode == "1" && !string.IsNullOrWhiteSpace(PrnBillNo))
                {
                    // The inner try keeps barcode failures away from the outer catch, so when the
                    // barcode fails, the tail logo is still drawn.
                    try
                    {
                        // ReceiptLength "80", for example, gives 80 * 6.25 = 500 and a barcode x
                        // of (500 - 200) / 2 = 150; a non-numeric value throws FormatException,
                        // the empty catch below swallows it and the barcode is skipped.
                        int PageSize1 = (int)(Int32.Parse(CommonBLL.SysParainfo.ReceiptLength) * 6.25);
                        yPos = yPos + 20;
                        System.Drawing.Image oImage = null;
                        oImage = ZalroDex.Ui.Service.MakeBarCodeUtil.GeneratorBar(PrnBillNo);
                        System.Drawing.Image myImage = oImage;
                        System.Drawing.Rectangle cropArea = new System.Drawing.Rectangle(Convert.ToInt16((PageSize1 - 200) / 2), (int)yPos, 150, 60);
                        // The generated image is scaled into a 150 by 60 box; the 80 step after it
                        // covers that height plus a 20-unit gap.
                        e.Graphics.DrawImage(myImage, cropArea, 0, 0, myImage.Width, myImage.Height, System.Drawing.GraphicsUnit.Pixel);
                        yPos = yPos + 80;
                    }
                    catch
                    {

                    }
                }

                //打印尾部LOGO
                if (System.IO.File.Exists(CommonBLL.SysParainfo.EndLogo))
                {
                    // Centred the same way as the head logo, e.g. x 81, or 50 when JZDPageWidth is
                    // "48".
                    int PageSize = Convert.ToInt16(262.5);
                    if (CommonBLL.SysParainfo.JZDPageWidth == PrinterEnum.JZDPageWidth48)
                    {
                        PageSize = Convert.ToInt16(200.0);
                    }
                    // The tail logo sits 30 units below the last element drawn, whether that was
                    // the barcode or the last ticket line.
                    yPos = yPos + 30;
                    System.Drawing.Image myImage = System.Drawing.Image.FromFile(CommonBLL.SysParainfo.EndLogo);
                    System.Drawing.Rectangle cropArea = new System.Drawing.Rectangle(Convert.ToInt16((PageSize - 100) / 2), (int)yPos, 100, 100);
                    e.Graphics.DrawImage(myImage, cropArea, 0, 0, myImage.Width, myImage.Height, System.Drawing.GraphicsUnit.Pixel);
                }

            }
            catch (Exception ex)
            {
                // Failures outside the barcode block are logged and swallowed, so the page ends
                // with the parts already drawn.
                LogHelper.NotesToFile("进入JZDDriverPrintHandle异常:" + ex.Message);
            }
        }


        /// <summary>
        /// Unlike the other handlers, this has no try/catch, so any exception from font creation or
        /// drawing reaches the code that raised the PrintPage event.
        /// </summary>
        public void BQDDriverPrintHandle(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {

            string strPrintLine = "";
            double yPos = 0;
            double xPos = 0;

            System.Drawing.Font PrinterFont = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Bold);
            System.Drawing.Brush PrinterBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;
            // A null list returns after the page unit is set, and an empty list simply runs the
            // loop zero times; either way, the page stays blank.
            if (PrnTicketInfoList == null)
                return;
            foreach (var item in PrnTicketInfoList)
            {
                strPrintLine = item.sPrnLineStr;
                // The loop uses the 黑体 face through GetPrinterFont, so the 宋体 font created above
                // is never used for drawing.
                PrinterFont = GetPrinterFont("黑体", item.iPrnFontNo.Value, item.iSolid.Value, item.iUnderLine.Value);
                e.Graphics.DrawString(strPrintLine, PrinterFont, PrinterBrush, (int)xPos, (int)yPos);
                yPos = yPos + item.iPrnFontNo.Value + 10;
                xPos = 0;
            }
        }
       

    }

    /// <summary>
    /// Change-notifying record that links a printer to a table type; IType starts at 1 and
    /// AppUpdateFlag at 0 unless they are set.
    /// </summary>
    [Serializable]
    public class printTableTypeInfo : NewClass
    {
        private int _ID;
        private long _SID;
        private int _PrinterID;
        private int _IType = 1;
        private long _TableTypeID;
        private int _AppUpdateFlag = 0;

        public virtual int ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }

        public virtual long SID
        {
            get { return _SID; }
            set { _SID = value; NotifyPropertyChanged("SID"); }
        }

        public virtual int PrinterID
        {
            get { return _PrinterID; }
            set { _PrinterID = value; NotifyPropertyChanged("PrinterID"); }
        }

        public virtual int IType
        {
            get { return _IType; }
            set { _IType = value; NotifyPropertyChanged("IType"); }
        }

        public virtual long TableTypeID
        {
            get { return _TableTypeID; }
            set { _TableTypeID = value; NotifyPropertyChanged("TableTypeID"); }
        }

        /// <summary>
        /// 餐区编号在表 printTableTypeInfo 中的列名（同 TableTypeID）
        /// </summary>
        public virtual long tablegroupid
        {
            // Both accessors forward to TableTypeID, so a write here raises the change
            // notification under the name "TableTypeID" and not "tablegroupid".
            get { return TableTypeID; }
            set { TableTypeID = value; }
        }

        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); }
        }

        public printTableTypeInfo()
        {
        }
        /// <summary>
        /// json转换对象
        /// </summary>
        /// <param name="item"></param>
        public printTableTypeInfo(Newtonsoft.Json.Linq.JObject item)
        {
            // ID has no null check: when the key is absent, the JObject indexer returns null and
            // the ToObject call throws, so every input object must contain ID.
            ID = item["ID"].ToObject<int>();
            if (item["SID"] != null)
            {
                SID = item["SID"].ToObject<long>();
            }
            if (item["PrinterID"] != null)
            {
                PrinterID = item["PrinterID"].ToObject<int>();
            }
            // A missing or blank IType keeps the default of 1; TableTypeID and AppUpdateFlag are
            // not read from the JSON and keep their defaults of 0.
            if (item["IType"] != null && !string.IsNullOrWhiteSpace(item["IType"].ToString()))
            {
                IType = item["IType"].ToObject<int>();
            }
        }
    }


    /// <summary>
    /// Change-notifying record of label fields for one dish line; every value is a string that
    /// defaults to empty, except TableNo.
    /// </summary>
    [Serializable]
    public class PrnBQDItem : NewClass
    {
        /// <summary>
        /// 标签名称
        /// </summary>
        private string _TicketTitle = "";
        public virtual string TicketTitle
        {
            get { return _TicketTitle; }
            set { _TicketTitle = value; NotifyPropertyChanged("TicketTitle"); }
        }
        /// <summary>
        /// 台号
        /// </summary>
        private string _TableNo = "出品单";
        /// <summary>
        /// Unlike the other fields, this starts with non-empty placeholder text, so a label shows
        /// that text until a real table number is assigned.
        /// </summary>
        public virtual string TableNo
        {
            get { return _TableNo; }
            set { _TableNo = value; NotifyPropertyChanged("TableNo"); }
        }
        /// <summary>
        /// 桌名
        /// </summary>
        private string _TableName = "";
        public virtual string TableName
        {
            get { return _TableName; }
            set { _TableName = value; NotifyPropertyChanged("TableName"); }
        }
        /// <summary>
        /// 菜名
        /// </summary>
        private string _DishName = "";
        public virtual string DishName
        {
            get { return _DishName; }
            set { _DishName = value; NotifyPropertyChanged("DishName"); }
        }
        /// <summary>
        /// 数量
        /// </summary>
        private string _DishNums = "";
        public virtual string DishNums
        {
            get { return _DishNums; }
            set { _DishNums = value; NotifyPropertyChanged("DishNums"); }
        }
        /// <summary>
        /// 单位
        /// </summary>
        private string _DishUnit = "";
        public virtual string DishUnit
        {
            get { return _DishUnit; }
            set { _DishUnit = value; NotifyPropertyChanged("DishUnit"); }
        }
        /// <summary>
        /// 原价
        /// </summary>
        private string _DishOrgPrice = "";
        public virtual string DishOrgPrice
        {
            get { return _DishOrgPrice; }
            set { _DishOrgPrice = value; NotifyPropertyChanged("DishOrgPrice"); }
        }
        /// <summary>
        /// 菜品单价
        /// </summary>
        private string _DishPrice = "";
        public virtual string DishPrice
        {
            get { return _DishPrice; }
            set { _DishPrice = value; NotifyPropertyChanged("DishPrice"); }
        }
        /// <summary>
        /// 金额
        /// </summary>
        private string _Amount = "";
        public virtual string Amount
        {
            get { return _Amount; }
            set { _Amount = value; NotifyPropertyChanged("Amount"); }
        }
        /// <summary>
        /// 品项备注
        /// </summary>
        private string _DishMemo = "";
        public virtual string DishMemo
        {
            get { return _DishMemo; }
            set { _DishMemo = value; NotifyPropertyChanged("DishMemo"); }
        }
        /// <summary>
        /// 账单号
        /// </summary>
        private string _BillNo = "";
        public virtual string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; NotifyPropertyChanged("BillNo"); }
        }
        /// <summary>
        /// 账单备注
        /// </summary>
        private string _BillLabelMemo = "";
        public virtual string BillLabelMemo
        {
            get { return _BillLabelMemo; }
            set { _BillLabelMemo = value; NotifyPropertyChanged("BillLabelMemo"); }
        }
        /// <summary>
        /// 开台时间
        /// </summary>
        private string _KaiTaiSJ = "";
        public virtual string KaiTaiSJ
        {
            get { return _KaiTaiSJ; }
            set { _KaiTaiSJ = value; NotifyPropertyChanged("KaiTaiSJ"); }
        }
        /// <summary>
        /// 自定义标题1
        /// </summary>
        private string _UserDefineH1 = "";
        public virtual string UserDefineH1
        {
            get { return _UserDefineH1; }
            set { _UserDefineH1 = value; NotifyPropertyChanged("UserDefineH1"); }
        }
        /// <summary>
        /// 自定义标题2
        /// </summary>
        private string _UserDefineH2 = "";
        public virtual string UserDefineH2
        {
            get { return _UserDefineH2; }
            set { _UserDefineH2 = value; NotifyPropertyChanged("UserDefineH2"); }
        }
        /// <summary>
        /// 自定义标题3
        /// </summary>
        private string _UserDefineH3 = "";
        public virtual string UserDefineH3
        {
            get { return _UserDefineH3; }
            set { _UserDefineH3 = value; NotifyPropertyChanged("UserDefineH3"); }
        }
        /// <summary>
        /// 自定义标题4
        /// </summary>
        private string _UserDefineH4 = "";
        public virtual string UserDefineH4
        {
            get { return _UserDefineH4; }
            set { _UserDefineH4 = value; NotifyPropertyChanged("UserDefineH4"); }
        }
        /// <summary>
        /// 自定义标题5
        /// </summary>
        private string _UserDefineH5 = "";
        public virtual string UserDefineH5
        {
            get { return _UserDefineH5; }
            set { _UserDefineH5 = value; NotifyPropertyChanged("UserDefineH5"); }
        }
        /// <summary>
        /// 自定义标题6
        /// </summary>
        private string _UserDefineH6 = "";
        public virtual string UserDefineH6
        {
            get { return _UserDefineH6; }
            set { _UserDefineH6 = value; NotifyPropertyChanged("UserDefineH6"); }
        }
        /// <summary>
        /// 票据流水号
        /// </summary>
        private string _TicketSerialNo = "";
        public virtual string TicketSerialNo
        {
            get { return _TicketSerialNo; }
            set { _TicketSerialNo = value; NotifyPropertyChanged("TicketSerialNo"); }
        }

        /// <summary>
        /// 外卖小票编号
        /// </summary>
        private string _WaiMaiBillNo = "";
        public virtual string WaiMaiBillNo
        {
            get { return _WaiMaiBillNo; }
            set { _WaiMaiBillNo = value; NotifyPropertyChanged("WaiMaiBillNo"); }
        }
        /// <summary>
        /// 扫码点单标签
        /// </summary>
        private string _SaoMaBillNo = "";
        public virtual string SaoMaBillNo
        {
            get { return _SaoMaBillNo; }
            set { _SaoMaBillNo = value; NotifyPropertyChanged("SaoMaBillNo"); }
        }

    }

    /// <summary>
    /// 打印机设置的取值
    /// </summary>
    public static class PrinterEnum
    {
        /// <summary>
        /// 结账单纸宽（SysParainfo.JZDPageWidth）为 48 时 logo 缩小
        /// </summary>
        public const string JZDPageWidth48 = "48";
    }
}
