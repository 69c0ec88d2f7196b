/*
 * Reprints a label from the sale held in a nested print-state object of LptControl by passing that
 * sale, its detail lines and three flags to LptControl's static label handler. The file also
 * declares a private PrintArea struct of five integer fields.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using Dapper;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.Timers;
using System.Windows;
using ZXing;
using ZXing.QrCode;
namespace ZalroDex.Service
{
    public partial class LptControl
    {
        private sealed partial class LabelPrintState2
        {
            internal void ReprintLabel()
            {
                if (printLabelFlag)
                {
                    // Nothing happens when printLabelFlag is false; otherwise the stored master
                    // and detail list each go through DeepClone, and those results reach the
                    // handler instead of the fields themselves.
                    saleMasterInfo saleMaster = ObjectCopierExtensions.DeepClone<saleMasterInfo>(SaleMaster);
                    List<saleDetailInfo> saleDetails = ObjectCopierExtensions.DeepClone<List<saleDetailInfo>>(SaleDetailList);
                    LptControl.ScanCodePrintLabelInfoHandle(saleMaster, saleDetails, isCombULabel, microFlag, labelFlag);
                }
            }
        }

        private struct PrintArea
        {
            private int _start;
            private int _length;
            private int Offset;
            private int _row;
            private int _column;
        }
    }
}
