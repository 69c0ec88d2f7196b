/*
 * Holds the lines of a receipt and paints them onto a printed page. Callers fill
 * PrnTicketInfoList, where each entry carries a text line with its font number, bold flag and
 * underline flag. DriverPrintHandle has the shape of a PrintPage event handler. It draws each line
 * from the top in the 宋体 font, then skips a gap and adds blank feed lines. Setting the list raises
 * a property-change notification through the base class.
 */
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;


namespace ZalroDex.Ui.Service
{
    [Serializable]
    public class PrnSendDrvInfo : NewClass
    {
        /// <summary>
        /// 图片打印数据集
        /// </summary>
        private List<PrnTicketInfo> _PrnTicketInfoList;
        public List<PrnTicketInfo> PrnTicketInfoList
        {
            get
            {
                return _PrnTicketInfoList;
            }
            set
            {
                _PrnTicketInfoList = value;
                this.NotifyPropertyChanged("PrnTicketInfoList");
            }
        }


        public string HeadLogoUrl = "";//头部logo

        public string EndLogoUrl = "";

        /// <summary>
        /// Kept as text and parsed with int.Parse when printing; "0" adds no feed lines, and a
        /// non-numeric value is swallowed by the handler's inner catch, so nothing is drawn after
        /// the receipt lines.
        /// </summary>
        public string FeedingEndLines = "0";

        public string ReceiptLength = "";

        public int ReceiptType = 0;


        /// <summary>
        /// 是否打印单号二维码
        /// </summary>
        public bool bPrnBillNoBarCode = false;

        /// <summary>
        /// 单据单号二维码值
        /// </summary>
        public string sPrnBillNo = "";

        /// <summary>
        /// 来源二维码地址
        /// </summary>
        public string SourceQrcodeURI = "";

        /// <summary>
        /// 来源二维码值
        /// </summary>
        public string SourceQrcodeText = "";

        public PrnSendDrvInfo() : base()
        {
            // Assigning through the property fires the change notification, and the empty list
            // makes the handler return without drawing until lines are added.
            PrnTicketInfoList =new List<PrnTicketInfo>();
        }

      

        /// <summary>
        /// solid == 1 selects bold and raises the size by 3 points, and underline == 1 adds
        /// underline; any other value counts as off. For example, length 9, solid 1 and underline 1
        /// give a 12-point bold underlined font.
        /// </summary>
        private static System.Drawing.Font CreatePrintFont(string fontType, int length, int solid, int underline)
        {
            System.Drawing.Font exportFont = null;
            if (underline == 1)
            {
                if (solid == 1)
                {
                    exportFont = new System.Drawing.Font(fontType, length + 3, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline); //返回相应的字体 
                }
                else
                {
                    exportFont = new System.Drawing.Font(fontType, length, System.Drawing.FontStyle.Underline); //返回相应的字体 
                }
            }
            else
            {
                if (solid == 1)
                {
                    exportFont = new System.Drawing.Font(fontType, length + 3, System.Drawing.FontStyle.Bold); //返回相应的字体 
                }
                else
                {
                    exportFont = new System.Drawing.Font(fontType, length, System.Drawing.FontStyle.Regular); //返回相应的字体 
                }
            }
            return exportFont;
        }

        /// <summary>
        /// 打印 对象 por.Pri
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DriverPrintHandle(object sender, PrintPageEventArgs e)
        {
            // Both try blocks swallow every exception, so a failure while drawing leaves the page
            // with whatever was already drawn. HasMorePages is never set, so all output goes on a
            // single page.
            try
            {
                //如果没有内容就返回
                if (this.PrnTicketInfoList == null || !(this.PrnTicketInfoList.Count > 0))
                    return;

                string printCetent = "";
                // Positions are in Display units because of the PageUnit set below, and they start
                // at the page's top-left corner.
                double PosY = 0;//y位置
                double PosX = 0;//x位置
                int lineHeight = 100;

                int logoHeight = 100;

                System.Drawing.Font exportFont = new System.Drawing.Font("宋体", 9, System.Drawing.FontStyle.Bold);
                System.Drawing.Brush myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);//设置打印颜色

                //解决打印模糊问题
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;

                //单据抬头区域打印
                foreach (var item in this.PrnTicketInfoList)
                {
                    printCetent = item.sPrnLineStr;
                    //设置文字形态
                    exportFont = CreatePrintFont("宋体", item.iPrnFontNo.Value, item.iSolid.Value, item.iUnderLine.Value);

                    // The next line moves down by the item's font number plus 10, not by the
                    // rendered height, so a bold line (3 points larger) gets the same step as a
                    // regular one with the same number; font 9 advances by 19.
                    e.Graphics.DrawString(printCetent, exportFont, myBrush, (float)PosX, (float)PosY);//打印文字

                    //y位置 进行位移
                    PosY += item.iPrnFontNo.Value + 10;
                    PosX = 0;
                }





                try
                {
                    // Before the feed lines a gap of logoHeight + 5 = 105 units is skipped. Each
                    // feed line then draws a single space and advances 19, the same step a size-9
                    // receipt line gets.
                    if (int.Parse(this.FeedingEndLines) > 0)
                    {
                        PosY += logoHeight + 5;
                        //会签行，根据喂纸行数打空格
                        for (int i = 0; i < int.Parse(this.FeedingEndLines); i++)
                        {
                            printCetent = " ";
                            exportFont = CreatePrintFont("宋体", 9, 0, 0);

                            e.Graphics.DrawString(printCetent, exportFont, myBrush, (float)PosX, (float)PosY);//打印文字
                            PosY += 19;
                            PosX = 0;
                        }
                    } 
                }
                catch
                {
                }


            }
            catch
            {
            }
        }
    }
}
