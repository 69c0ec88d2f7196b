/*
 * Holds one takeout order header and its detail lines, filled either by hand through the
 * parameterless constructor or from a JSON object. The JSON constructor looks up each key by its
 * exact, case-sensitive name, including the lowercase "printmark" and "realamt". Absent or blank
 * values are skipped, so those properties keep their defaults (null strings, 0 numbers,
 * DateTime.MinValue dates). It then builds DetailList from a nested array, numbering the lines
 * from 1. Every property setter calls the inherited NotifyPropertyChanged, so bound views update
 * whether a value comes from JSON or is set later.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class takeoutOrderMasterInfo : NewClass
    {
        /// <summary>
        /// Leaves every field at its default, with IsSelected true and DetailList an empty list,
        /// for callers that fill the order property by property.
        /// </summary>
        public takeoutOrderMasterInfo()
        {
        }

        /// <summary>
        /// Copies the order fields out of item one key at a time, in the order they are declared
        /// below. Each assignment goes through the notifying setter, so change events fire during
        /// construction too.
        /// </summary>
        public takeoutOrderMasterInfo(JObject item)
        {

            // ID is the only key read with no presence check, so the JSON must carry it; without
            // it the indexer yields null and the conversion throws before any other field is read.
            ID = item["ID"].ToObject<Int64>();
            // SID is skipped only when the key is absent; unlike most numeric fields below, a
            // present but blank value is still passed to the conversion.
            if (item["SID"] != null)
                SID = item["SID"].ToObject<Int64>();
            // A present JSON null comes back from ToString as an empty string, so Customer becomes
            // "" rather than staying null; the same holds for the other text fields read this way.
            if (item["Customer"] != null) Customer = item["Customer"].ToString();
            if (item["PhoneList"] != null) PhoneList = item["PhoneList"].ToString();
            if (item["OrderID"] != null) OrderID = item["OrderID"].ToString();
            if (item["OrderView"] != null) OrderView = item["OrderView"].ToString();
            if (item["ShopID"] != null) ShopID = item["ShopID"].ToString();
            // The blank test covers both an empty string and a JSON null, since both print as
            // empty. For example, "Invoiced": "" or "Invoiced": null leaves Invoiced at 0 instead
            // of failing the int conversion.
            if (item["Invoiced"] != null && !string.IsNullOrWhiteSpace(item["Invoiced"].ToString())) Invoiced = item["Invoiced"].ToObject<int>();
            if (item["InvoiceTitle"] != null) InvoiceTitle = item["InvoiceTitle"].ToString();
            if (item["TaxpayerID"] != null) TaxpayerID = item["TaxpayerID"].ToString();
            if (item["TakeOut"] != null && !string.IsNullOrWhiteSpace(item["TakeOut"].ToString())) TakeOut = item["TakeOut"].ToObject<int>();
            // Dates are taken from the token's text and parsed with Convert.ToDateTime, which
            // follows the current culture. Unlike the amounts, the same text can therefore read
            // differently, or fail, on machines with other regional settings. A skipped date stays
            // DateTime.MinValue.
            if (item["OrderCreateTime"] != null && !string.IsNullOrWhiteSpace(item["OrderCreateTime"].ToString())) OrderCreateTime = Convert.ToDateTime(item["OrderCreateTime"].ToString());
            if (item["OrderConfirmTime"] != null && !string.IsNullOrWhiteSpace(item["OrderConfirmTime"].ToString())) OrderConfirmTime = Convert.ToDateTime(item["OrderConfirmTime"].ToString());

            // The cancel, hurry, app-refund and refund times are each optional and independent.
            // Any subset may be present, and each missing one stays DateTime.MinValue.
            if (item["OrderCancelTime"] != null && !string.IsNullOrWhiteSpace(item["OrderCancelTime"].ToString())) OrderCancelTime = Convert.ToDateTime(item["OrderCancelTime"].ToString());
            if (item["OrderHurryTime"] != null && !string.IsNullOrWhiteSpace(item["OrderHurryTime"].ToString())) OrderHurryTime = Convert.ToDateTime(item["OrderHurryTime"].ToString());
            if (item["OrderAppRefundTime"] != null && !string.IsNullOrWhiteSpace(item["OrderAppRefundTime"].ToString())) OrderAppRefundTime = Convert.ToDateTime(item["OrderAppRefundTime"].ToString());
            if (item["OrderRefundTime"] != null && !string.IsNullOrWhiteSpace(item["OrderRefundTime"].ToString())) OrderRefundTime = Convert.ToDateTime(item["OrderRefundTime"].ToString());

            if (item["PayType"] != null && !string.IsNullOrWhiteSpace(item["PayType"].ToString())) PayType = item["PayType"].ToObject<int>();
            // Amounts are read with ToObject, independently of the current culture, so a dot in
            // the JSON reads alike where the decimal separator is a comma. A missing or blank
            // amount stays 0.
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString())) Amt = item["Amt"].ToObject<decimal>();
            if (item["Address"] != null) Address = item["Address"].ToString();
            // The delivery fee, free delivery amount, package amount and the two favour amounts
            // are each stored exactly as sent. None of them is checked against Amt or against one
            // another here.
            if (item["DeliverFee"] != null && !string.IsNullOrWhiteSpace(item["DeliverFee"].ToString())) DeliverFee = item["DeliverFee"].ToObject<decimal>();
            if (item["FreeDeliverFee"] != null && !string.IsNullOrWhiteSpace(item["FreeDeliverFee"].ToString())) FreeDeliverFee = item["FreeDeliverFee"].ToObject<decimal>();
            if (item["PackageAmt"] != null && !string.IsNullOrWhiteSpace(item["PackageAmt"].ToString())) PackageAmt = item["PackageAmt"].ToObject<decimal>();
            if (item["TakeOutFavour"] != null && !string.IsNullOrWhiteSpace(item["TakeOutFavour"].ToString())) TakeOutFavour = item["TakeOutFavour"].ToObject<decimal>();
            if (item["ShopFavour"] != null && !string.IsNullOrWhiteSpace(item["ShopFavour"].ToString())) ShopFavour = item["ShopFavour"].ToObject<decimal>();
            if (item["RRAmt"] != null && !string.IsNullOrWhiteSpace(item["RRAmt"].ToString())) RRAmt = item["RRAmt"].ToObject<decimal>();
            if (item["Dinners"] != null && !string.IsNullOrWhiteSpace(item["Dinners"].ToString())) Dinners = item["Dinners"].ToObject<int>();
            if (item["Memo"] != null) Memo = item["Memo"].ToString();
            // The key is lowercase to match the property name, so a payload that spells it
            // "PrintMark" is not picked up.
            if (item["printmark"] != null) printmark = item["printmark"].ToString();
            if (item["OrderStatus"] != null && !string.IsNullOrWhiteSpace(item["OrderStatus"].ToString())) OrderStatus = item["OrderStatus"].ToObject<int>();
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString())) CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());
            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString())) UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            if (item["Sort"] != null && !string.IsNullOrWhiteSpace(item["Sort"].ToString())) Sort = item["Sort"].ToObject<int>();
            if (item["DeliverTime"] != null && !string.IsNullOrWhiteSpace(item["DeliverTime"].ToString())) DeliverTime = Convert.ToDateTime(item["DeliverTime"].ToString());
            if (item["ServiceFee"] != null && !string.IsNullOrWhiteSpace(item["ServiceFee"].ToString())) ServiceFee = item["ServiceFee"].ToObject<decimal>();
            // realamt is read from its own lowercase key and is not derived from Amt, the fees or
            // the favours. If the key is missing it stays 0 even when the other amounts are set.
            if (item["realamt"] != null && !string.IsNullOrWhiteSpace(item["realamt"].ToString())) realamt = item["realamt"].ToObject<decimal>();
            // DetailList is rebuilt only when the key holds a non-blank value. The value must then
            // be a JSON array, because the cast below throws for any other token type.
            if (item["DetailList"] != null && !string.IsNullOrWhiteSpace(item["DetailList"].ToString()))
            {
                DetailList.Clear();
                // Lines are numbered by their position in the array, starting at 1. An array of
                // three entries gets Seq 1, 2 and 3, whatever Seq each detail's own constructor
                // may have set.
                int i = 1;
                JArray details = (JArray)item["DetailList"];
                foreach (JToken token in details)
                {
                    // Every array element must be a JSON object, since the cast throws for a bare
                    // value.
                    JObject j = (JObject)token;
                    takeoutOrderDetailInfo detail = new takeoutOrderDetailInfo(j);
                    detail.Seq = i;
                    DetailList.Add(detail);
                    i++;
                }
            }


        }

        /// <summary>
        /// Starts true and is never read from JSON, so every order built here begins selected.
        /// </summary>
        private bool _IsSelected = true;
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            // The setter raises the notification on every assignment, even when the new value
            // equals the old one. The other properties in the class behave the same way.
            set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }


        /// <summary>
        /// Seq is a display position that the JSON constructor does not set; callers assign it.
        /// </summary>
        private int _Seq;
        public virtual int Seq
        {
            get { return _Seq; }
            set { _Seq = value; NotifyPropertyChanged("Seq"); }
        }
        private long _ID;
        public virtual long ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }
        private long _SID;
        public virtual long SID
        {
            get { return _SID; }
            set { _SID = value; NotifyPropertyChanged("SID"); }
        }
        private string _Customer;
        public virtual string Customer
        {
            get { return _Customer; }
            set { _Customer = value; NotifyPropertyChanged("Customer"); }
        }
        private string _PhoneList;
        public virtual string PhoneList
        {
            get { return _PhoneList; }
            set { _PhoneList = value; NotifyPropertyChanged("PhoneList"); }
        }
        private string _OrderID;
        public virtual string OrderID
        {
            get { return _OrderID; }
            set { _OrderID = value; NotifyPropertyChanged("OrderID"); }
        }
        private string _OrderView;
        public virtual string OrderView
        {
            get { return _OrderView; }
            set { _OrderView = value; NotifyPropertyChanged("OrderView"); }
        }
        private string _ShopID;
        public virtual string ShopID
        {
            get { return _ShopID; }
            set { _ShopID = value; NotifyPropertyChanged("ShopID"); }
        }
        /// <summary>
        /// The explicit 0 matches the int default, so a missing or blank "Invoiced" key leaves it
        /// at 0.
        /// </summary>
        private int _Invoiced = 0;
        public virtual int Invoiced
        {
            get { return _Invoiced; }
            set { _Invoiced = value; NotifyPropertyChanged("Invoiced"); }
        }
        private string _InvoiceTitle;
        public virtual string InvoiceTitle
        {
            get { return _InvoiceTitle; }
            set { _InvoiceTitle = value; NotifyPropertyChanged("InvoiceTitle"); }
        }
        private string _TaxpayerID;
        public virtual string TaxpayerID
        {
            get { return _TaxpayerID; }
            set { _TaxpayerID = value; NotifyPropertyChanged("TaxpayerID"); }
        }
        private int _TakeOut;
        public virtual int TakeOut
        {
            get { return _TakeOut; }
            set { _TakeOut = value; NotifyPropertyChanged("TakeOut"); }
        }
        /// <summary>
        /// 平台的订单状态（WAIT_SELLER_ACCEPT、AUTO ...）
        /// </summary>
        public virtual string STATUS { get; set; } = "";
        /// <summary>
        /// These DateTime fields use DateTime.MinValue, not null, to mean "not supplied". Code that
        /// shows or compares the times has to test for that value.
        /// </summary>
        private DateTime _OrderCreateTime;
        public virtual DateTime OrderCreateTime
        {
            get { return _OrderCreateTime; }
            set { _OrderCreateTime = value; NotifyPropertyChanged("OrderCreateTime"); }
        }
        private DateTime _OrderConfirmTime;
        public virtual DateTime OrderConfirmTime
        {
            get { return _OrderConfirmTime; }
            set { _OrderConfirmTime = value; NotifyPropertyChanged("OrderConfirmTime"); }
        }
        private DateTime _OrderCancelTime;
        public virtual DateTime OrderCancelTime
        {
            get { return _OrderCancelTime; }
            set { _OrderCancelTime = value; NotifyPropertyChanged("OrderCancelTime"); }
        }
        private DateTime _OrderHurryTime;
        public virtual DateTime OrderHurryTime
        {
            get { return _OrderHurryTime; }
            set { _OrderHurryTime = value; NotifyPropertyChanged("OrderHurryTime"); }
        }
        private DateTime _OrderAppRefundTime;
        public virtual DateTime OrderAppRefundTime
        {
            get { return _OrderAppRefundTime; }
            set { _OrderAppRefundTime = value; NotifyPropertyChanged("OrderAppRefundTime"); }
        }
        private DateTime _OrderRefundTime;
        public virtual DateTime OrderRefundTime
        {
            get { return _OrderRefundTime; }
            set { _OrderRefundTime = value; NotifyPropertyChanged("OrderRefundTime"); }
        }
        /// <summary>
        /// PayType holds the numeric code exactly as sent; nothing here maps it to a name.
        /// </summary>
        private int _PayType;
        public virtual int PayType
        {
            get { return _PayType; }
            set { _PayType = value; NotifyPropertyChanged("PayType"); }
        }
        private decimal _Amt;
        public virtual decimal Amt
        {
            get { return _Amt; }
            set { _Amt = value; NotifyPropertyChanged("Amt"); }
        }
        private string _Address;
        public virtual string Address
        {
            get { return _Address; }
            set { _Address = value; NotifyPropertyChanged("Address"); }
        }
        private decimal _DeliverFee;
        public virtual decimal DeliverFee
        {
            get { return _DeliverFee; }
            set { _DeliverFee = value; NotifyPropertyChanged("DeliverFee"); }
        }
        private decimal _FreeDeliverFee;
        public virtual decimal FreeDeliverFee
        {
            get { return _FreeDeliverFee; }
            set { _FreeDeliverFee = value; NotifyPropertyChanged("FreeDeliverFee"); }
        }
        private decimal _PackageAmt;
        public virtual decimal PackageAmt
        {
            get { return _PackageAmt; }
            set { _PackageAmt = value; NotifyPropertyChanged("PackageAmt"); }
        }
        private decimal _TakeOutFavour;
        public virtual decimal TakeOutFavour
        {
            get { return _TakeOutFavour; }
            set { _TakeOutFavour = value; NotifyPropertyChanged("TakeOutFavour"); }
        }
        private decimal _ShopFavour;
        public virtual decimal ShopFavour
        {
            get { return _ShopFavour; }
            set { _ShopFavour = value; NotifyPropertyChanged("ShopFavour"); }
        }
        private decimal _RRAmt;
        public virtual decimal RRAmt
        {
            get { return _RRAmt; }
            set { _RRAmt = value; NotifyPropertyChanged("RRAmt"); }
        }
        private int _Dinners;
        public virtual int Dinners
        {
            get { return _Dinners; }
            set { _Dinners = value; NotifyPropertyChanged("Dinners"); }
        }
        private string _Memo;
        public virtual string Memo
        {
            get { return _Memo; }
            set { _Memo = value; NotifyPropertyChanged("Memo"); }
        }
        private string _printmark;
        public virtual string printmark
        {
            get { return _printmark; }
            set { _printmark = value; NotifyPropertyChanged("printmark"); }
        }
        private int _OrderStatus;
        public virtual int OrderStatus
        {
            get { return _OrderStatus; }
            set { _OrderStatus = value; NotifyPropertyChanged("OrderStatus"); }
        }
        private DateTime _CreateTime;
        public virtual DateTime CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); }
        }
        private DateTime _UpdateTime;
        public virtual DateTime UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }
        /// <summary>
        /// The list instance exists from construction, so DetailList is never null unless a caller
        /// assigns null. Replacing the list raises a notification, but adding or removing items
        /// does not, because List raises no change events.
        /// </summary>
        private List<takeoutOrderDetailInfo> _DetailList = new List<takeoutOrderDetailInfo>();
        public List<takeoutOrderDetailInfo> DetailList
        {
            get { return _DetailList; }
            set { _DetailList = value; NotifyPropertyChanged("DetailList"); }
        }

        /// <summary>
        /// Sort is read from JSON like the other integers and keeps 0 when absent or blank.
        /// </summary>
        private int _Sort;
        public virtual int Sort
        {
            get { return _Sort; }
            set { _Sort = value; NotifyPropertyChanged("Sort"); }
        }

        /// <summary>
        /// DeliverTime follows the same culture-dependent parsing as the other dates. It stays
        /// DateTime.MinValue when the key is missing or blank.
        /// </summary>
        private DateTime _DeliverTime;
        public virtual DateTime DeliverTime
        {
            get { return _DeliverTime; }
            set { _DeliverTime = value; NotifyPropertyChanged("DeliverTime"); }
        }

        /// <summary>
        /// ServiceFee is a separate amount from DeliverFee and PackageAmt, read from its own key
        /// and not combined with them anywhere in this class.
        /// </summary>
        private decimal _ServiceFee;
        public virtual decimal ServiceFee
        {
            get { return _ServiceFee; }
            set { _ServiceFee = value; NotifyPropertyChanged("ServiceFee"); }
        }
        private decimal _realamt;
        public virtual decimal realamt
        {
            get { return _realamt; }
            set { _realamt = value; NotifyPropertyChanged("realamt"); }
        }
    }
}
