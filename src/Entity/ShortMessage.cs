/*
 * Holds one short-message record: numeric ids, an order number, a message code and its text. Each
 * value sits in a property whose setter stores it and then calls NotifyPropertyChanged from
 * NewClass with the property's name. A record is built either empty or from a JSON object, from
 * which the constructor reads ID, SID, SPID, messagecode and messagecontent.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable()]
    public class ShortMessage : NewClass
    {

        /// <summary>
        /// 临时数据
        /// </summary>
        private bool _IsSelected = false;

        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                this.NotifyPropertyChanged("IsSelected");
            }
        }


        /// <summary>
        /// ID
        /// </summary>		
        private long _ID;
        public virtual long ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                this.NotifyPropertyChanged("ID");
            }
        }
        /// <summary>
        /// 联系人id
        /// </summary>		
        private long _SID = 0;
        public virtual long SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                this.NotifyPropertyChanged("SID");
            }
        }
        /// <summary>
        /// 石油公司id
        /// </summary>		
        private long _SPID = 0;
        public virtual long SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                this.NotifyPropertyChanged("SPID");
            }
        }
        /// <summary>
        /// 顺序
        /// </summary>		
        private int _recno;
        /// <summary>
        /// The JSON constructor does not read recno, so every record built from JSON starts with 0
        /// here.
        /// </summary>
        public virtual int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
                this.NotifyPropertyChanged("recno");
            }
        }
        /// <summary>
        /// 短信类型
        /// </summary>		
        private string _messagecode = "";
        public virtual string messagecode
        {
            get { return _messagecode; }
            set
            {
                _messagecode = value;
                this.NotifyPropertyChanged("messagecode");
            }
        }
        /// <summary>
        /// 短信内容
        /// </summary>		
        private string _messagecontent="";
        /// <summary>
        /// Both string fields start as empty strings rather than null, so a record built without
        /// those keys still holds non-null text.
        /// </summary>
        public virtual string messagecontent
        {
            get { return _messagecontent; }
            set
            {
                _messagecontent = value;
                this.NotifyPropertyChanged("messagecontent");
            }
        }

        public ShortMessage() { }

        /// <summary>
        /// ID is read unchecked and must be present. The other four keys are optional; when one is
        /// missing, SID and SPID stay 0 and the two strings keep their empty-string initializers.
        /// Key lookup matches case, so a lowercase "id" would not be found.
        /// </summary>
        public ShortMessage(Newtonsoft.Json.Linq.JObject item)
        {
            this.ID = item["ID"].ToObject<long>();
            if (item["SID"] != null)
            {
                this.SID = item["SID"].ToObject<long>();
            }
            if (item["SPID"] != null)
            {
                this.SPID = item["SPID"].ToObject<long>();
            }
            if (item["messagecode"] != null)
            {
                this.messagecode = item["messagecode"].ToString();
            }
            if (item["messagecontent"] != null)
            {
                this.messagecontent = item["messagecontent"].ToString();
            }
        }

    }
}
