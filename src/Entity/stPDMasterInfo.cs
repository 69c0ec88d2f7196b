/*
 * Holds one master record and its list of detail records, and every property setter stores the new
 * value and then calls NotifyPropertyChanged. The parameterless constructor only creates an empty
 * detail list. The JObject constructor also copies values from a JSON object, skipping keys that
 * are absent or blank, and turns a JSON array into detail objects numbered from 1 in array order.
 * Both constructors assign DetailList through its property, so a change notification is raised
 * during construction.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializable lets the runtime serializer include this object, and DetailList is serialized
    /// with it, so binary serialization also depends on stPDDetailInfo being serializable.
    /// </summary>
    [Serializable]
    public class stPDMasterInfo : NewClass
    {
        private int _iD;

        private long _spid;

        private long _sid;

        private string _billNo;
        /// <summary>
        /// The operator and audit fields start at 0 and AuditTime at null, and they keep these
        /// values when the JSON constructor finds no usable token for them.
        /// </summary>
        private int _operID = 0;
        private int _auditFlag = 0;
        private int _auditID = 0;
        private DateTime? _auditTime = default(DateTime?);

        private string _memo;

        private DateTime _ioTime;

        private DateTime _createTime;

        private int _seq;

        /// <summary>
        /// Both constructors give this a new empty list, but the setter accepts null, so code that
        /// assigns DetailList directly can leave it null.
        /// </summary>
        private List<stPDDetailInfo> _detailList;
        public virtual int ID
        {
            get
            {
                return _iD;
            }
            set
            {
                _iD = value;
                // The field is written before the notification, so a handler that reads ID back
                // sees the new value, and every setter in this class follows the same order.
                NotifyPropertyChanged("ቺူຐ‚൙ᙨ磋멸㭻");
            }
        }


        public virtual long SPID
        {
            get
            {
                return _spid;
            }
            set
            {
                this._spid = value;
                NotifyPropertyChanged("ᄯ円핐€᱔ᥨ眨넜㥾");
            }
        }


        public virtual long SID
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
                NotifyPropertyChanged("ቯ䠯핆‰᱕ᥲ眾널㥎");
            }
        }


        public virtual string BillNo
        {
            get
            {
                return _billNo;
            }
            set
            {
                _billNo = value;
                NotifyPropertyChanged("ቸ䡆핆");
            }
        }

        public virtual int OperID
        {
            get
            {
                return _operID;
            }
            set
            {
                _operID = value;
                NotifyPropertyChanged("䤴⤂ូ‥൤ᡣ唵뵽");
            }
        }

        public virtual int AuditFlag
        {
            get
            {
                return _auditFlag;
            }
            set
            {
                _auditFlag = value;
                NotifyPropertyChanged("䤯⤄ូ‥൤ᡣ唵뵶");
            }
        }

        public virtual int AuditID
        {
            get
            {
                return _auditID;
            }
            set
            {
                _auditID = value;
                NotifyPropertyChanged("Ꮖࠥឯኂ‥൤ᡣ唵뵽");
            }
        }

        public virtual DateTime? AuditTime
        {
            get
            {
                return _auditTime;
            }
            set
            {
                _auditTime = value;
                NotifyPropertyChanged("Ꮖࠬᝯᜈሀ᭭൰ᡣ唵뵶");
            }
        }

        
        public virtual string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                _memo = value;
                NotifyPropertyChanged("᭮⤡ូ‥൤ᡣ唵뵺");
            }
        }

        public virtual DateTime IOTime
        {
            get
            {
                return this._ioTime;
            }
            set
            {
                _ioTime = value;
                NotifyPropertyChanged("ळ⬬ူ‥൤ᡣ唵뵶");
            }
        }

        public virtual DateTime CreateTime
        {
            get
            {
                return _createTime;
            }
            set
            {
                _createTime = value;
                NotifyPropertyChanged("䤯⤄ូ়൤ᡣ唵뵶");
            }
        }

        public virtual int Seq
        {
            get
            {
                return _seq;
            }
            set
            {
                _seq = value;
                NotifyPropertyChanged("ᬠ⨠ូ‥൤ᡣ唵뵽");
            }
        }

        public virtual List<stPDDetailInfo> DetailList
        {
            get
            {
                return _detailList;
            }
            set
            {
                _detailList = value;
                NotifyPropertyChanged("Ꮖࠨខሞ‥൤ᡣ唵뵽");
            }
        }

        /// <summary>
        /// A new object starts with no details and every other field at its default, which is 0,
        /// null, or DateTime.MinValue for IOTime and CreateTime.
        /// </summary>
        public stPDMasterInfo()
        {
            this.DetailList = new List<stPDDetailInfo>();
        }

        

        /// <summary>
        /// ID is read without a presence check, so if the key is missing the indexer returns null
        /// and ToObject throws NullReferenceException; a value that cannot convert to int also
        /// throws.
        /// </summary>
        public stPDMasterInfo(JObject item)
        {
            this.DetailList = new List<stPDDetailInfo>();
            this.ID = item["᭮⤡ូ‥൤ᡣ唵뵺"].ToObject<int>();
            if (item["ᬠ⨯ូ‥൤ᡣ唵쵲"] != null)
            {
                this.SPID = item["ᬠ⨯ូ‥൤ᡣ唶뵶"].ToObject<long>();
            }
            if (item["᭮⤡ូ‥൤ᡣ唴뵶"] != null)
            {
                this.SID = item["᭮⤡ូ‥൤ᡣ唵뵽"].ToObject<long>();
            }
            if (item["ᬠ⨯ូ‥൤ᡣ唸뵶"] != null)
            {
                this.BillNo = item["﫯⥤ូ‥൤ᡣ唵뵽"].ToString();
            }
            // The whitespace test keeps an empty or blank string token from reaching
            // ToObject<int>, which could not convert it, and such a token leaves OperID at 0.
            if (item["ᬠ⨤្‥൤ᡣ唵뵽"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨤ូ‥൤ᡣ唵뵽"].ToString()))
            {
                this.OperID = item["ᬜ⨠ូ‥൤ᡣ唵쵭"].ToObject<int>();
            }
            if (item["ᬠ⨤ូ‥൤ᡣ唵등"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨤្‥൤ᡣ唵뵽"].ToString()))
            {
                this.AuditFlag = item["ᬐ⨠ូ‥൤ᡣ唵쵭"].ToObject<int>();
            }
            if (item["ᬠ⨤ូ‥൤ᡣ唵뵮"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨤្‥൤ᡣ唵뵽"].ToString()))
            {
                this.AuditID = item["ᬀ⨠ូ‥൤ᡣ唵쵭"].ToObject<int>();
            }
            if (item["ᬠ⨤ូ‥൤ᡣ唴뵮"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨤្‥൤ᡣ唵뵽"].ToString()))
            {
                // Convert.ToDateTime parses the token text with the current culture, so text that
                // does not match that culture's date format raises FormatException.
                this.AuditTime = Convert.ToDateTime(item["ᬠ⨤ូ‥൤ᡣ唸뵶"].ToString());
            }
            if (item["ᬠᝯᜈሀ᭭൰ᡣ唵뵽"] != null)
            {
                this.Memo = item["ᬲᝯᜈሀ᭠൰ᡣ唵뵽"].ToString();
            }
            if (item["ᬠ⨯ូ़൤ᡣ唵뵬"] != null && !string.IsNullOrWhiteSpace(item["ᬠᝯᜈሀ᭭൵ᡣ唵뵽"].ToString()))
            {
                this.IOTime = Convert.ToDateTime(item["ᬠᝯᜈሀ᭭൰ᡣ唵뵽"].ToString());
            }
            if (item["ᬠᝯᜈሀ᭭൲ᡣ唵뵽"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨯ូ़൤ᡣ唵뵬"].ToString()))
            {
                this.CreateTime = Convert.ToDateTime(item["ᬠ⨯ូ़൲ᡣ唵뵬"].ToString());
            }
            if (item["ᬠᝯᜈሀ᭭൲ᡣ唵뵽"] != null && !string.IsNullOrWhiteSpace(item["ᬠ⨯ូ़൤ᡣ唵뵬"].ToString()))
            {
                // The cast requires the token to be a JSON array, and any other token type throws
                // InvalidCastException.
                JArray subitems = (JArray)item["ᬠᝯᜈሀ᭭൮ᡣ唵뵽"];
                int seq = 1;
                foreach (JToken subitem in subitems)
                {
                    // Every element must be a JSON object, or this cast throws before the
                    // remaining elements are added.
                    JObject subitemObj = (JObject)subitem;
                    stPDDetailInfo subItem = new stPDDetailInfo(subitemObj);
                    // Seq is set after the detail constructor runs, so it replaces whatever that
                    // constructor stored; for an array of three elements the details get 1, 2 and
                    // 3 in array order.
                    subItem.Seq = seq;
                    this.DetailList.Add(subItem);
                    seq++;
                }
            }
        }
    }
}
