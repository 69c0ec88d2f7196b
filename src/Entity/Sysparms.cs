/*
 * Serializable key/value parameter scoped to a store ID and optionally tagged with a type. It can
 * be built empty, from positional arguments, or from a Json.NET JObject. Unlike the other entities
 * here, its setters raise no change notification.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 参数
    /// </summary>
    [Serializable()]
    public class Sysparms : NewClass
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public Sysparms()
        {
        }

        /// <summary>
        /// Type keeps its empty-string default in this overload.
        /// </summary>
        public Sysparms(long storeid, string keyid, string keyvalue)
        {
            Storeid = storeid;
            Keyid = keyid;
            Keyvalue = keyvalue;
        }

        public Sysparms(long storeid, string keyid, string keyvalue, string type)
        {
            Storeid = storeid;
            Keyid = keyid;
            Keyvalue = keyvalue;
            Type = type;
        }

        /// <summary>
        /// Each field is copied only when its key is present, so a missing key leaves the default:
        /// Storeid 0, Type empty, Keyid and Keyvalue null. Lookup is case-sensitive, which is why
        /// "Type" is capitalised while the other keys are lower case. isServer is never read from
        /// the JSON.
        /// </summary>
        public Sysparms(Newtonsoft.Json.Linq.JObject item)
        {
            if (item["storeid"] != null)
            {
                // ToObject<long> throws if the value cannot convert to a long, such as non-numeric
                // text.
                Storeid = item["storeid"].ToObject<long>();
            }
            if (item["Type"] != null)
            {
                Type = item["Type"].ToString();
            }
            if (item["keyid"] != null)
            {
                Keyid = item["keyid"].ToString();
            }
            if (item["keyvalue"] != null)
            {
                Keyvalue = item["keyvalue"].ToString();
            }
        }

        private long _Storeid = 0;
        /// <summary>
        /// 门店ID
        /// </summary>
        public virtual long Storeid { get { return _Storeid; } set { _Storeid = value; } }

        private string _Keyid;
        /// <summary>
        /// 项目KEY 对应系统菜单rolesettings:keyid
        /// </summary>
        public virtual string Keyid { get { return _Keyid; } set { _Keyid = value; } }

        private string _Keyvalue;
        /// <summary>
        /// 项目值
        /// </summary>
        public virtual string Keyvalue { get { return _Keyvalue; } set { _Keyvalue = value; } }

        /// <summary>
        /// Defaults to empty rather than null, so Type is null only if explicitly set so.
        /// </summary>
        private string _Type = "";
        /// <summary>
        /// 参数类型
        /// </summary>
        public virtual string Type { get { return _Type; } set { _Type = value; } }

        private int _isServer;
        /// <summary>
        /// 是否为门店提交的参数选项
        /// </summary>
        public virtual int isServer { get { return _isServer; } set { _isServer = value; } }
    }
}
