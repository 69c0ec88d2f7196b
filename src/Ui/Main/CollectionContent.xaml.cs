/*
 * Public option switches and values for the collection window, all starting off or zero, with Type
 * starting at 1. Nothing shown here reads them.
 */
using ZalroDex.Controls;
using System;
using System.Windows;
using System.Windows.Controls;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// CollectionContent.xaml 的交互逻辑
    /// </summary>
    public partial class CollectionContent : NewWindow
    {
        public bool PREFERENTIAL_ON = false;
        public bool UNION_ON = false;
        public bool FREE_ORDER_ON = false;
        public bool UNION_PAY_ON = false;
        /// <summary>
        /// Unlike the bool switches beside it, this switch is an int.
        /// </summary>
        public int MEMBER_POINT_ON = 0;
        public decimal MEMBER_POINT_EXCHANGE = 0;
        public bool ELECTRONIC_COUPON_ON = false;
        public string sqloption = "";


        public int Type = 1;
    }
}
