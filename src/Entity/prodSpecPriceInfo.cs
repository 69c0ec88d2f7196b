/*
 * Holds one pricing record as a set of properties that can be changed and bound. Each property
 * stores its value in a private backing field and then calls NotifyPropertyChanged with its own
 * name. The field initializers supply the starting values. The JObject constructor copies keys
 * from a Json.NET object into these properties one at a time. Keys that are absent or have blank
 * text are skipped, so those properties keep their initializer values. Numbers are converted with
 * ToObject, and dates are parsed from the token's text with Convert.ToDateTime.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class prodSpecPriceInfo : NewClass
    {

        /// <summary>
        /// Every setter follows the same pattern: it assigns the field, then passes the property
        /// name as a string literal to NotifyPropertyChanged. The setter does not compare the old
        /// and new values before that call. If a property is renamed, its literal must be changed
        /// with it.
        /// </summary>
        public virtual long ID
        {
            get { return _ID; }
            set { _ID = value; NotifyPropertyChanged("ID"); }
        }

        public virtual long SID
        {
            get { return _SID; }
            set { _SID = value; NotifyPropertyChanged("SID"); }
        }

        public virtual long SPID
        {
            get { return _SPID; }
            set { _SPID = value; NotifyPropertyChanged("SPID"); }
        }

        public virtual long ScopeSID
        {
            get { return _ScopeSID; }
            set { _ScopeSID = value; NotifyPropertyChanged("ScopeSID"); }
        }

        public virtual int Customer
        {
            get { return _Customer; }
            set { _Customer = value; NotifyPropertyChanged("Customer"); }
        }

        public virtual int MemberTypeID
        {
            get { return _MemberTypeID; }
            set { _MemberTypeID = value; NotifyPropertyChanged("MemberTypeID"); }
        }

        public virtual long ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; NotifyPropertyChanged("ProductID"); }
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        public virtual string ProductCode
        {
            get { return _ProductCode; }
            set { _ProductCode = value; NotifyPropertyChanged("ProductCode"); }
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public virtual string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; NotifyPropertyChanged("ProductName"); }
        }

        public virtual int SpecID
        {
            get { return _SpecID; }
            set { _SpecID = value; NotifyPropertyChanged("SpecID"); }
        }

        public virtual decimal Price
        {
            get { return _Price; }
            set { _Price = value; NotifyPropertyChanged("Price"); }
        }

        /// <summary>
        /// StartDate and EndDate are not nullable. When the JSON lacks them they stay at
        /// default(DateTime), which is DateTime.MinValue, not null.
        /// </summary>
        public virtual DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; NotifyPropertyChanged("StartDate"); }
        }

        public virtual DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; NotifyPropertyChanged("EndDate"); }
        }

        /// <summary>
        /// StartTime and EndTime hold full DateTime values. Convert.ToDateTime on a time-only
        /// string such as "08:30" attaches the current date, so only TimeOfDay reflects the input.
        /// </summary>
        public virtual DateTime StartTime
        {
            get { return _StartTime; }
            set { _StartTime = value; NotifyPropertyChanged("StartTime"); }
        }

        public virtual DateTime EndTime
        {
            get { return _EndTime; }
            set { _EndTime = value; NotifyPropertyChanged("EndTime"); }
        }

        /// <summary>
        /// Day1 to Day7 all start at 1 through their initializers, so an item without a dayN key
        /// leaves that day at 1.
        /// </summary>
        public virtual int Day1
        {
            get { return _Day1; }
            set { _Day1 = value; NotifyPropertyChanged("Day1"); }
        }

        public virtual int Day2
        {
            get { return _Day2; }
            set { _Day2 = value; NotifyPropertyChanged("Day2"); }
        }

        public virtual int Day3
        {
            get { return _Day3; }
            set { _Day3 = value; NotifyPropertyChanged("Day3"); }
        }

        public virtual int Day4
        {
            get { return _Day4; }
            set { _Day4 = value; NotifyPropertyChanged("Day4"); }
        }

        public virtual int Day5
        {
            get { return _Day5; }
            set { _Day5 = value; NotifyPropertyChanged("Day5"); }
        }

        public virtual int Day6
        {
            get { return _Day6; }
            set { _Day6 = value; NotifyPropertyChanged("Day6"); }
        }

        public virtual int Day7
        {
            get { return _Day7; }
            set { _Day7 = value; NotifyPropertyChanged("Day7"); }
        }

        /// <summary>
        /// 报盘人
        /// </summary>
        public virtual int OperID
        {
            get { return _OperID; }
            set { _OperID = value; NotifyPropertyChanged("OperID"); }
        }

        public virtual int Status
        {
            get { return _Status; }
            set { _Status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// CreateTime and UpdateTime are the only nullable dates here. They stay null unless the
        /// JSON supplies non-blank text for them.
        /// </summary>
        public virtual DateTime? CreateTime
        {
            get { return _CreateTime; }
            set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); }
        }

        public virtual DateTime? UpdateTime
        {
            get { return _UpdateTime; }
            set { _UpdateTime = value; NotifyPropertyChanged("UpdateTime"); }
        }

        /// <summary>
        /// The JObject constructor reads no key for AppUpdateFlag, Seq or PriceOrg. These keep
        /// their initializer values of 0 until a caller sets them.
        /// </summary>
        public virtual int AppUpdateFlag
        {
            get { return _AppUpdateFlag; }
            set { _AppUpdateFlag = value; NotifyPropertyChanged("AppUpdateFlag"); }
        }

        /// <summary>
        /// 打印顺序
        /// </summary>
        public virtual int Seq
        {
            get { return _Seq; }
            set { _Seq = value; NotifyPropertyChanged("Seq"); }
        }

        /// <summary>
        /// 平台门价
        /// </summary>
        public virtual decimal PriceOrg
        {
            get { return _PriceOrg; }
            set { _PriceOrg = value; NotifyPropertyChanged("PriceOrg"); }
        }
        public virtual string FlowNo
        {
            get { return _FlowNo; }
            set { _FlowNo = value; NotifyPropertyChanged("FlowNo"); }
        }

        /// <summary>
        /// These fields have no initializer. The long fields start at 0 and the strings start at
        /// null.
        /// </summary>
        private long _ID;
        private long _SID;
        private long _SPID;
        private string _ProductCode;
        private string _ProductName;
        private string _FlowNo;
        private long _ScopeSID= 0;
        private int _Customer= 0;
        private int _MemberTypeID= 0;
        private long _ProductID= 0;
        private int _SpecID= 0;
        private decimal _Price= default(decimal);
        private DateTime _StartDate= default(DateTime);
        private DateTime _EndDate= default(DateTime);
        private DateTime _StartTime= default(DateTime);
        private DateTime _EndTime= default(DateTime);
        /// <summary>
        /// The initializer value of 1 is the value that survives a missing or blank dayN key in the
        /// JObject constructor.
        /// </summary>
        private int _Day1= 1;
        private int _Day2= 1;
        private int _Day3= 1;
        private int _Day4= 1;
        private int _Day5= 1;
        private int _Day6= 1;
        private int _Day7= 1;
        private int _OperID= 0;
        /// <summary>
        /// Status starts at 1, so an item without a usable "status" key gets 1 rather than 0.
        /// </summary>
        private int _Status= 1;
        private DateTime? _CreateTime;
        private DateTime? _UpdateTime;
        private int _AppUpdateFlag= 0;
        private int _Seq = 0;
        private decimal _PriceOrg = default(decimal);
        /// <summary>
        /// Produces an instance that holds only the field initializer values. Callers fill it by
        /// setting properties.
        /// </summary>
        public prodSpecPriceInfo()
        {

        }

        /// <summary>
        /// The "id" key is read without a presence check, so the item must contain it. If it is
        /// missing, the indexer returns null and ToObject throws NullReferenceException. Each value
        /// is assigned through its property, so each assignment also calls NotifyPropertyChanged.
        /// </summary>
        public prodSpecPriceInfo(JObject item)
        {
            //主键
            this.ID = item["id"].ToObject<long>();

            // 街店
            if (item["sid"] != null)
            {
                // For sid, spid and scopeSid only the presence of the key is checked. The later
                // keys are also skipped when their text is blank.
                this.SID = item["sid"].ToObject<long>();
            }
            // 商品分店
            if (item["spid"] != null)
            {
                this.SPID = item["spid"].ToObject<long>();
            }
            // 有效范围分店
            if (item["scopeSid"] != null)
            {
                this.ScopeSID = item["scopeSid"].ToObject<long>();
            }
            // 会员类型
            if (item["customer"] != null && !string.IsNullOrWhiteSpace(item["customer"]+""))
            {
                // Appending "" turns the token into its text, and blank text leaves the
                // initializer value. For example, "customer": "" keeps Customer at 0, while
                // "customer": 3 sets it to 3.
                this.Customer = item["customer"].ToObject<int>();
            }
            // 会员子类型
            if (item["memberTypeId"] != null && !string.IsNullOrWhiteSpace(item["memberTypeId"]+""))
            {
                this.MemberTypeID = item["memberTypeId"].ToObject<int>();
            }
            // 商品
            if (item["productId"] != null && !string.IsNullOrWhiteSpace(item["productId"]+""))
            {
                this.ProductID = item["productId"].ToObject<long>();
            }
            // 商品规格
            if (item["specId"] != null && !string.IsNullOrWhiteSpace(item["specId"]+""))
            {
                this.SpecID = item["specId"].ToObject<int>();
            }
            // 价格
            if (item["price"] != null && !string.IsNullOrWhiteSpace(item["price"]+""))
            {
                this.Price = item["price"].ToObject<decimal>();
            }
            // 开始日期
            if (item["startDate"] != null && !string.IsNullOrWhiteSpace(item["startDate"]+""))
            {
                // The date is parsed from the token's text using the current culture. Text that
                // Convert.ToDateTime cannot parse throws FormatException and ends construction.
                this.StartDate = Convert.ToDateTime(item["startDate"]+"");
            }
            // 结束日期
            if (item["endDate"] != null && !string.IsNullOrWhiteSpace(item["endDate"]+""))
            {
                this.EndDate = Convert.ToDateTime(item["endDate"]+"");
            }
            // 开始时间
            if (item["startTime"] != null && !string.IsNullOrWhiteSpace(item["startTime"]+""))
            {
                // A value such as "2024-05-01 09:00" keeps both its date and its time. A value
                // such as "09:00" gets today's date.
                this.StartTime = Convert.ToDateTime(item["startTime"]+"");
            }
            // 结束时间
            if (item["endTime"] != null && !string.IsNullOrWhiteSpace(item["endTime"]+""))
            {
                this.EndTime = Convert.ToDateTime(item["endTime"]+"");
            }
            // 星期一
            if (item["day1"] != null && !string.IsNullOrWhiteSpace(item["day1"]+""))
            {
                // A supplied "day1": 0 replaces the initializer value of 1 with 0. If the key is
                // absent or blank, the value stays 1.
                this.Day1 = item["day1"].ToObject<int>();
            }
            // 星期二
            if (item["day2"] != null && !string.IsNullOrWhiteSpace(item["day2"]+""))
            {
                this.Day2 = item["day2"].ToObject<int>();
            }
            // 星期三
            if (item["day3"] != null && !string.IsNullOrWhiteSpace(item["day3"]+""))
            {
                this.Day3 = item["day3"].ToObject<int>();
            }
            // 星期四
            if (item["day4"] != null && !string.IsNullOrWhiteSpace(item["day4"]+""))
            {
                this.Day4 = item["day4"].ToObject<int>();
            }
            // 星期五
            if (item["day5"] != null && !string.IsNullOrWhiteSpace(item["day5"]+""))
            {
                this.Day5 = item["day5"].ToObject<int>();
            }
            // 星期六
            if (item["day6"] != null && !string.IsNullOrWhiteSpace(item["day6"]+""))
            {
                this.Day6 = item["day6"].ToObject<int>();
            }
            // 星期日
            if (item["day7"] != null && !string.IsNullOrWhiteSpace(item["day7"]+""))
            {
                this.Day7 = item["day7"].ToObject<int>();
            }
            // 报盘人
            if (item["operId"] != null && !string.IsNullOrWhiteSpace(item["operId"]+""))
            {
                this.OperID = item["operId"].ToObject<int>();
            }
            // 状态1正常0不可用
            if (item["status"] != null && !string.IsNullOrWhiteSpace(item["status"]+""))
            {
                // Because of the blank-text check, "status": "" leaves Status at its initializer
                // value of 1.
                this.Status = item["status"].ToObject<int>();
            }
            // 创建时间
            if (item["createTime"] != null && !string.IsNullOrWhiteSpace(item["createTime"]+""))
            {
                // The parsed value comes from a non-nullable conversion, so once this key is
                // present and non-blank, CreateTime is never null.
                this.CreateTime = Convert.ToDateTime(item["createTime"]+"");
            }
            // 更新时间
            if (item["updateTime"] != null && !string.IsNullOrWhiteSpace(item["updateTime"]+""))
            {
                this.UpdateTime = Convert.ToDateTime(item["updateTime"]+"");
            }
            // Only the presence of the key is tested here, with no blank check. An absent key
            // leaves FlowNo null, while a blank or JSON null value sets it to an empty string.
            if (item["flowNo"] != null)
            {
                // String tokens give their text without quotes, and number tokens give their
                // digits, so flowNo: 1001 becomes "1001".
                this.FlowNo = item["flowNo"]+"";
            }
        }
    }
}
