/*
 * Holds one customer request entry whose every property setter stores the value and then passes
 * the property's name to NotifyPropertyChanged, inherited from NewClass. An instance comes either
 * empty from the parameterless constructor or filled from a JObject. In the JObject case only ID
 * is mandatory, and each other key is copied only when it is present.
 */
using ZalroDex.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class CustomerRequest : NewClass
    {
        /// <summary>
        /// 选择
        /// </summary>
        private bool _IsSelected = false;
        /// <summary>
        /// Not read from JSON, so it stays false until it is set.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 主键ID
        /// </summary>
        private Int64 _ID;
        public virtual Int64 ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                NotifyPropertyChanged("ID");
            }
        }

        /// <summary>
        /// 组织ID
        /// </summary>
        private Int64 _SID = 0;
        public virtual Int64 SID
        {
            get { return _SID; }
            set
            {
                _SID = value;
                NotifyPropertyChanged("SID");
            }
        }

        /// <summary>
        /// 门店ID
        /// </summary>
        private Int64 _SPID = 0;
        public virtual Int64 SPID
        {
            get { return _SPID; }
            set
            {
                _SPID = value;
                NotifyPropertyChanged("SPID");
            }
        }

        /// <summary>
        /// 行号
        /// </summary>
        private int _recno = 0;
        /// <summary>
        /// Not filled by the JObject constructor, so it stays 0 until it is assigned.
        /// </summary>
        public virtual int recno
        {
            get { return _recno; }
            set
            {
                _recno = value;
                NotifyPropertyChanged("recno");
            }
        }

        /// <summary>
        /// 编码
        /// </summary>
        private string _requestcode = string.Empty;
        public virtual string requestcode
        {
            get { return _requestcode; }
            set
            {
                _requestcode = value;
                NotifyPropertyChanged("requestcode");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _requestcontent = string.Empty;
        public virtual string requestcontent
        {
            get { return _requestcontent; }
            set
            {
                _requestcontent = value;
                NotifyPropertyChanged("requestcontent");
            }
        }

        /// <summary>
        /// 拼音首字母
        /// </summary>
        private string _requesthelpcode = string.Empty;
        public virtual string requesthelpcode
        {
            get { return _requesthelpcode; }
            set
            {
                _requesthelpcode = value;
                NotifyPropertyChanged("requesthelpcode");
            }
        }

        public CustomerRequest() { }
        /// <summary>
        /// Assigns through the public setters, so each copied field also raises its notification.
        /// Absent keys leave the field defaults: 0 for SID and SPID, and an empty string for the
        /// text fields.
        /// </summary>
        public CustomerRequest(JObject item)
        {
            // ID is read without a presence check: a missing key makes item["ID"] null and the
            // ToObject call throws, so callers must supply it.
            ID = item["ID"].ToObject<Int64>();

            if (item["SID"] != null)
                SID = item["SID"].ToObject<Int64>();

            if (item["SPID"] != null)
                SPID = item["SPID"].ToObject<Int64>();

            if (item["requestcode"] != null)
                requestcode = item["requestcode"].ToString();

            // The content comes from the JSON key requestname, not requestcontent, so a payload
            // that has only requestcontent leaves this field empty.
            if (item["requestname"] != null)
                requestcontent = item["requestname"].ToString();

            if (item["requesthelpcode"] != null)
                requesthelpcode = item["requesthelpcode"].ToString();
        }
    }
}
