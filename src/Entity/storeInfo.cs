/*
 * Holds a store record with ID, SPID, name and account, as bindable properties that notify on set.
 * It can be filled from a JObject whose ID is required and whose other fields are copied only when
 * their keys exist.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class storeInfo : NewClass
    {
        long _ID;
        long _SPID;

        /// <summary>
        /// 主键
        /// </summary>
        public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }

        /// <summary>
        /// 门店ID
        /// </summary>
        public virtual long SPID { get { return _SPID; } set { _SPID = value; NotifyPropertyChanged("SPID"); } }
        /// <summary>
        /// 名称
        /// </summary>
        public  virtual string Name { get { return _StoreName; } set { _StoreName = value; NotifyPropertyChanged("Name"); } }

        /// <summary>
        /// 账套
        /// </summary>
        public virtual string Account { get { return _Account; } set { _Account = value; NotifyPropertyChanged("Account"); } }

        /// <summary>
        /// Name is backed by _StoreName; both text fields start null, and the JObject constructor
        /// leaves them null when their keys are missing.
        /// </summary>
        string _StoreName = null;
        string _Account = null;

        public storeInfo() { }


        public storeInfo(JObject item)
        {
            // A missing "ID" key makes the lookup null, so this call throws.
            this.ID = item["ID"].ToObject<long>();
            if (item["SPID"] != null)
                this.SPID = item["SPID"].ToObject<long>();

            if (item["Name"] != null)
                this.Name = item["Name"].ToString();

            if (item["Account"] != null)
                this.Account = item["Account"].ToString();
           
        }
    }
}
