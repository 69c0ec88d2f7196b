/*
 * Represents a memo entry with code, name, type, price, quantity and status, plus mealmemocode,
 * mealbillcode and mealhelpcode. It can be built empty or from a JSON object. Every setter passes
 * its own name to NotifyPropertyChanged, and Price and Qty also report FormatPrice because that
 * text is computed from both. The JSON constructor assigns through the public setters, so it
 * replaces the field defaults only for keys it finds.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class memoInfo : NewClass
    {
        public memoInfo()
        {
        }
        /// <summary>
        /// ID is read unconditionally, so the object must contain an ID key; a missing key yields
        /// null and the ToObject call then throws. SPID, Code, Name and the three meal codes only
        /// need to be present, and an empty string is copied as is. IType, Price, MemoTypeID,
        /// Status and UpdateTime are also skipped when blank, which leaves IType 1, Price 0,
        /// MemoTypeID 0, Status 1 and UpdateTime null.
        /// </summary>
        public memoInfo(JObject item)
        {
            ID = item["ID"].ToObject<int>();
            if (item["SPID"] != null)
            {
                SPID = item["SPID"].ToObject<Int64>();
            }
            if (item["Code"] != null)
            {
                Code = item["Code"].ToString();
            }

            if (item["Name"] != null)
            {
                Name = item["Name"].ToString();
            }
            if (item["IType"] != null && !string.IsNullOrWhiteSpace(item["IType"].ToString()))
            {
                IType = item["IType"].ToObject<int>();
            }
            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString()))
            {
                // Converted from the token independently of the current culture, so a price
                // such as "12.50" reads the same where the decimal separator is a comma.
                Price =  item["Price"].ToObject<decimal>();
            }

            if (item["MemoTypeID"] != null && !string.IsNullOrWhiteSpace(item["MemoTypeID"].ToString()))
            {
                MemoTypeID = item["MemoTypeID"].ToObject<int>();
            }

            if (item["Status"] != null && !string.IsNullOrWhiteSpace(item["Status"].ToString()))
            {
                Status = item["Status"].ToObject<int>();
            }

            if (item["UpdateTime"] != null && !string.IsNullOrWhiteSpace(item["UpdateTime"].ToString()))
            {
                // Unlike Price, the time is parsed from its string form by Convert.ToDateTime,
                // which follows the current culture's date format.
                UpdateTime = Convert.ToDateTime(item["UpdateTime"].ToString());
            }
            if (item["mealmemocode"] != null )
            {
                mealmemocode = item["mealmemocode"].ToString();
            }
            if (item["mealbillcode"] != null)
            {
                mealbillcode = item["mealbillcode"].ToString();
            }
            if (item["mealhelpcode"] != null )
            {
                mealhelpcode = item["mealhelpcode"].ToString();
            }
        }
        private bool _IsSelected;
        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); } }
        private bool _IsLastSelected;
        public virtual bool IsLastSelected { get { return _IsLastSelected; } set { _IsLastSelected = value; NotifyPropertyChanged("IsLastSelected"); } }
        private long _ID = 0;
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        private long _SPID = 0;
        public virtual long SPID { get { return _SPID; } set { _SPID = value; NotifyPropertyChanged("SPID"); } }
        private string _Code = "";
        public virtual string Code { get { return _Code; } set { _Code = value; NotifyPropertyChanged("Code"); } }
        private string _Name = "";
        public virtual string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        private int _IType = 1;
        public virtual int IType { get { return _IType; } set { _IType = value; NotifyPropertyChanged("IType"); } }
        private decimal _Price=0;
        public virtual decimal Price { get { return _Price; } set { _Price = value; NotifyPropertyChanged("Price"); NotifyPropertyChanged("FormatPrice"); } }
        private int _MemoTypeID = 0;
        public virtual int MemoTypeID { get { return _MemoTypeID; } set { _MemoTypeID = value; NotifyPropertyChanged("MemoTypeID"); } }
        private int _Status = 1;
        public virtual int Status { get { return _Status; } set { _Status = value; NotifyPropertyChanged("Status"); } }
        private DateTime? _UpdateTime;
        public virtual DateTime? UpdateTime { get { return _UpdateTime; } set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); } }
        private int _AppUpdateFlag = 0;
        public virtual int AppUpdateFlag { get { return _AppUpdateFlag; } set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); } }

        private int _Seq = 0;
        public virtual int Seq { get { return _Seq; } set { _Seq = value; NotifyPropertyChanged("Seq"); } }
        /// <summary>
        /// Qty starts at 1, which FormatPrice treats as a single item. The JSON constructor never
        /// sets Qty, Seq or AppUpdateFlag.
        /// </summary>
        private decimal _Qty = 1;
        public virtual decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); NotifyPropertyChanged("FormatPrice"); } }
        private string _FormatPrice = "";
        public virtual string FormatPrice
        {
            // The price is formatted as currency with two decimals in the current culture. The
            // quantity prefix appears only above 1 and uses the decimal's default text: Qty 2 with
            // Price 12.5 gives "2 x " followed by 12.50 in the local currency format, while Qty
            // 2.00 keeps its scale and shows "2.00 x ".
            get
            {
                if (_Qty > 1)
                {
                    return Qty.ToString() + " x " + _Price.ToString("C2");
                }
                else
                {
                    return _Price.ToString("C2");
                }
            }
            set { _FormatPrice = value; NotifyPropertyChanged("FormatPrice"); }
        }
        private string _mealmemocode = "";
        public virtual string mealmemocode { get { return _mealmemocode; } set { _mealmemocode = value; NotifyPropertyChanged("mealmemocode"); } }
        private string _mealbillcode = "";
        public virtual string mealbillcode { get { return _mealbillcode; } set { _mealbillcode = value; NotifyPropertyChanged("mealbillcode"); } }
        private string _mealhelpcode = "";
        public virtual string mealhelpcode { get { return _mealhelpcode; } set { _mealhelpcode = value; NotifyPropertyChanged("mealhelpcode"); } }
    }
}
