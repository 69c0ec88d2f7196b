/*
 * Holds one record's fields, and every setter raises a change notification; the object is built
 * either empty or from a JSON object. The JObject constructor copies ID unconditionally and each
 * other field only when its key is present, most also requiring non-blank text, so missing values
 * keep the field initializers. UpdateDate, OperType and TempID are never read from JSON.
 */
using Lierda.WPFHelper;
using Newtonsoft.Json.Linq;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class suitInfo : NewClass
    {
        private int _iD;
        public virtual int ID
        {
            get { return _iD; }
            set { _iD = value; NotifyPropertyChanged("ᥫᩤបᅐ‰൶ᡭ㕦낱");}
        }

        private long productID = 0;
        public virtual long ProductID
        {
            get { return productID; }
            set { productID = value; NotifyPropertyChanged("᭮⤡ูូ‥൲ᡭ㕦낰");}
        }

        private string _name = null;
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; NotifyPropertyChanged("ᥫᩥូូ‥൲ᡠ㕦낰");}
        }

        private Int32 _maxSelect = 0;
        public virtual Int32 MaxSelect
        {
            get { return _maxSelect; }
            set { _maxSelect = value; NotifyPropertyChanged("ᬀ⤔ូូ‥൲ᡭ㕦낱");}
        }

        private Int32 _iSort = 0;
        public virtual Int32 iSort
        {
            get { return _iSort; }
            set { _iSort = value; NotifyPropertyChanged("ᬀ⤔ូូ‥൲ᡭ㕣낰");}
        }

        private Int32 _operID = 0;
        public virtual Int32 OperID
        {
            get { return _operID; }
            set { _operID = value; NotifyPropertyChanged("᭮⤡ូូ‥൲ᡭ㕦낱");}
        }

        /// <summary>
        /// new DateTime() is DateTime.MinValue, and the JSON constructor never sets UpdateDate, so
        /// it keeps that value unless a caller assigns it.
        /// </summary>
        private DateTime updateDate = new DateTime();
        public virtual DateTime UpdateDate
        {
            get { return updateDate; }
            set { updateDate = value; NotifyPropertyChanged("Ꭰᝯᜠሐ᭜൸ᡝ㔦낪");}
        }

        private Int32 appUpdateFlag = 0;
        public virtual Int32 AppUpdateFlag
        {
            get { return appUpdateFlag; }
            set { appUpdateFlag = value; NotifyPropertyChanged("ᬠឯฤኜ‥൲ᡡ㕦낼");}
        }

        /// <summary>
        /// 状态
        /// </summary>
        private int _status = 1;
        /// <summary>
        /// Status starts at 1, not 0, so an object built without a usable status token reports 1.
        /// </summary>
        public virtual int Status
        {
            get { return _status; }
            set
            {
                _status = value;
                this.NotifyPropertyChanged("ᬠ⬲ឯኂ‥൶᱐洦낱");
            }
        }

        private string _operType = "";

        /// <summary>
        /// OperType is not virtual, unlike the other properties, so a subclass cannot override it.
        /// </summary>
        public string OperType
        {
            get { return _operType; }
            set { _operType = value; this.NotifyPropertyChanged("ᥫᩥូូ‥൲ᡭ㕦낱"); }
        }

        private int _tempID = 0;
        public virtual int TempID
        {
            get { return _tempID; }
            set
            {
                _tempID = value;
                NotifyPropertyChanged("ᬜ⬬ឯኂ‥൶᱿㕦낰");
            }
        }

        /// <summary>
        /// 更新时间
        /// </summary>
        private DateTime? _updateTime = null;
        public virtual DateTime? UpdateTime
        {
            get { return _updateTime; }
            set
            {
                _updateTime = value;
                NotifyPropertyChanged("᭬⨤ఀሀ᭜൸ᡝ㕦낰");
            }
        }

        private string _suitcode = "";
        public virtual string suitcode
        {
            get { return _suitcode; }
            set { _suitcode = value; NotifyPropertyChanged("᭜⬤ូូ‥൲ᡭ㕦낱"); }
        }



        /// <summary>
        /// Leaves every field at its initializer: 0 for the numbers, DateTime.MinValue for
        /// UpdateDate, null for Name and UpdateTime, empty strings for OperType and suitcode, and 1
        /// for Status.
        /// </summary>
        public suitInfo() { }

        /// <summary>
        /// 为适应web通讯的参数为JObject类型
        /// </summary>
        /// <param name="item"></param>
        public suitInfo(JObject item)
        {
            // ID has no presence check, so a JSON object without that key makes the indexer return
            // null and ToObject throw NullReferenceException.
            this.ID = item["ᨿᩤូូ‥൲ᡭ㕦낱"].ToObject<int>();
            if (item["᭮⤡౹ូ‥൲ᡭ㕦낱"] != null && !string.IsNullOrWhiteSpace(item["᭮⤡ូូ‥൲ᡭ㕦낱"].ToString()))
            {
                this.ProductID = item["᭮⤡౹ូ‥൲ᡭ㕦낱"].ToObject<long>();
            }
            // Name needs only the key to exist, so an empty string token sets Name to an empty
            // string instead of leaving it null.
            if (item["ᥫᩥូូ‥൲ᡭ㕦낱"] != null)
            {
                this.Name = item["ᥫᩥូូូ‥൲ᡭ㕦낱"].ToString();
            }
            if (item["ᥫᩥូូ‥൲ᡭ㕦낱"] != null && !string.IsNullOrWhiteSpace(item["ᥫᩥូូ‥൲ᡭ㕦낱"].ToString()))
            {
                this.MaxSelect = item["ᰨᡤᜈనൔᡭ㕦낱"].ToObject<Int32>();
            }
            if (item["ᨿᰤᝈ਀ఆ‥൲ᡭ㕦낱"] != null && !string.IsNullOrWhiteSpace(item["ᨿᰤᝈ਀ఆ‥൲ᡭ㕦낱"].ToString()))
            {
                this.iSort = item["ᨿᰤᝈ਀ఆ‥൲ᡭ㕦낱"].ToObject<Int32>();
            }
            if (item["᭮⤡ూूూ‥൲᱒㕦낱"] != null && !string.IsNullOrWhiteSpace(item["᭮⤡ూూూ‥൲᱒㕦낱"].ToString()))
            {
                this.OperID = item["᱔⤰ូ᱒‥൲ᡝ㔦낱"].ToObject<Int32>();
            }
            if (item["ᥫᩥూూూ‥൲ᡡ㕦낱"] != null && !string.IsNullOrWhiteSpace(item["ᥫᩥూూూూ‥൲ᡝ㕦낱"].ToString()))
            {
                // Convert.ToDateTime parses with the current culture, and text it cannot parse
                // raises FormatException.
                this.UpdateTime = Convert.ToDateTime(item["ᥫᩥూూూ‥൲ᡝ㕦낱"].ToString());
            }
            if (item["ᨿᰤూూూూ‥൲ᡝ㕦낱"] != null && !string.IsNullOrWhiteSpace(item["ᨿᰤూూూూ‥൲ᡝ㕦낱"].ToString()))
            {
                this.AppUpdateFlag = item["ᨿᰤᜈూ‥൲ᡓ㔦낱"].ToObject<Int32>();
            }
            if (item["ᬠ⨠ូూూూ‥൲᱒㕦낱"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨠ូూూూూூ‥൲᱒㕦낱"].ToString()))
            {
                // When the status token is missing or blank, Status keeps its initial 1 instead of
                // dropping to 0.
                this.Status = item["ᬠ⨠ూూూूूూూూూूూూ‥൲᱒㕦낱"].ToObject<Int32>();
            }
            // Like Name, suitcode is copied whenever the key exists, so blank text replaces the
            // initial empty string as it is.
            if (item["᭜⬤ూూ‥൲᱒㕦낱"] != null)
            {
                this.suitcode = item["᭜⬤ూूూूूూूూूूूू‥൲᱒㕦낱"].ToString();
            }
        }

    }
}
