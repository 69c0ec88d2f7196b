/*
 * Holds one takeout contact address as a serializable model whose properties each store a backing
 * field and then call NotifyPropertyChanged with a name built by LCommon.DecryptFString. An object
 * is made either empty, through the parameterless constructor, or from a Newtonsoft JObject. The
 * JObject constructor copies tokens into the properties through those same setters, so building
 * from JSON also raises one notification per assigned property. Fields that are never assigned
 * keep the defaults declared on them.
 */
using Microsoft.SqlServer.Server;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.CompilerServices;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 外卖联系资料
    /// </summary>
    [Serializable]
    public class togoaddressInfo : NewClass //togoaddressInfo
    {
        #region Model
        private long _id;
        /// <summary>
        /// The JSON constructor leaves a property at these defaults when it skips it: SID 0, IType
        /// 1, Status 1 and UseCount 0, with Address, Spell and UpdateTime null.
        /// </summary>
        private long _sid = 0;
        private int _itype = 1;
        private string _address = null;
        private int _appupdateflag = 0;
        private string _spell = null;
        private int _status = 1;
        private DateTime? _updatetime;
        private long _usecount = 0;

        /// <summary>
        /// 
        /// </summary>
        public virtual long ID
        {
            // Every setter in this class assigns and notifies with no comparison against the old
            // value, so writing the same ID twice notifies twice.
            set
            {
                _id = value;
                NotifyPropertyChanged(LCommon.DecryptFString("iomjo", 11));
            }
            get { return _id; }
        }

        public virtual long SID
        {
            set
            {
                _sid = value;
                NotifyPropertyChanged(LCommon.DecryptFString("toimp", 43));
            }
            get { return _sid; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual int IType
        {
            set
            {
                _itype = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Lpmjt", 46));
            }
            get { return _itype; }
        }

        public virtual string Address
        {
            set
            {
                _address = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Addre", 33));
            }
            get { return _address; }
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual int AppUpdateFlag
        {
            set
            {
                _appupdateflag = value;
                NotifyPropertyChanged(LCommon.DecryptFString("qqmwm", 87));
            }
            get { return _appupdateflag; }
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual string Spell
        {
            set
            {
                _spell = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Spell", 21));
            }
            get { return _spell; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual int Status
        {
            set
            {
                _status = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Statu", 44)); 
            }
            get { return _status; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual DateTime? UpdateTime
        {
            set
            {
                _updatetime = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Updat", 0));
            }
            get { return _updatetime; }
        }

        /// <summary>
        /// 被使用次数
        /// </summary>
        public virtual long UseCount
        {
            set
            {
                _usecount = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Useco", 67));
            }
            get { return _usecount; }
        }
        #endregion Model
        public togoaddressInfo()
        { }

        /// <summary>
        /// 解析JSON格式的外卖寄送资料。
        /// </summary>
        /// <param name="item">JSON格式的外卖寄送资料</param>
        public togoaddressInfo(JObject item)
        {
            // ID is required. A missing key makes the indexer return null, and the ToObject call
            // then throws NullReferenceException before any other property is set. The value is
            // read as an int and widened to the long property.
            ID = item[LCommon.DecryptFString("uwDmFTByxm", -3)].ToObject<int>();
            // The optional properties follow one pattern: when a lookup yields a token, the
            // assignment runs; when it yields null, the field keeps its default, so an object
            // without this entry keeps SID at 0.
            if (item[LCommon.DecryptFString("uwBSaFTByxm", -1)] != null)
            {
                SID = item[LCommon.DecryptFString("uwDKgaFTByxm", 5)].ToObject<long>();
            }

            if (item[LCommon.DecryptFString("uwD7QFTByxm", 3)] != null)
            {
                IType = item[LCommon.DecryptFString("uwD7zFTByxm", 1)].ToObject<int>();
            }
            if (item[LCommon.DecryptFString("uwDmfDFTByxm", -2)] != null)
            {
                // ToString on a string token returns its raw text, not quoted JSON. A JSON null
                // token gives an empty string, so Address becomes empty rather than null.
                Address = item[LCommon.DecryptFString("uwDmtFTByxm", -5)].ToString();
            }
            if (item[LCommon.DecryptFString("uwDHOXFTByxm", 1)] != null)
            {
                Spell = item[LCommon.DecryptFString("uwDHTqFTByxm", -1)].ToString();
            }
            // Status, UpdateTime and UseCount also need non-blank text. An empty or whitespace
            // value, or a JSON null that prints as an empty string, is skipped instead of being
            // passed to ToObject or Convert.ToDateTime.
            if (item[LCommon.DecryptFString("uwDmcGFTByxm", -3)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDmxzFTByxm", 2)].ToString()))
            {
                Status = item[LCommon.DecryptFString("uwDmuQFTByxm", 5)].ToObject<int>();
            }
            if (item[LCommon.DecryptFString("uwDmNeFTByxm", -1)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDm6LFTByxm", 5)].ToString()))
            {
                // Convert.ToDateTime parses with the current culture, so text in an unexpected
                // format throws FormatException and the whole construction fails.
                UpdateTime = Convert.ToDateTime(item[LCommon.DecryptFString("uwDmvKFTByxm", -4)].ToString());
            }
            if (item[LCommon.DecryptFString("uwDmXgFTByxm", 1)] != null && !string.IsNullOrWhiteSpace(item[LCommon.DecryptFString("uwDmqkFTByxm", -4)].ToString()))
            {
                UseCount = item[LCommon.DecryptFString("uwDmMrFTByxm", 4)].ToObject<long>();
            }
        }
    }
}
