/*
 * Holds one detail line of an outbound record, linked to its master record through MasterID. Each
 * line carries material, name, unit, quantity, price, amount and creation time. Properties raise
 * NotifyPropertyChanged on set. The JObject constructor copies whatever fields are present. Amt is
 * taken as given from the JSON and is not computed from Qty and Price here.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [Serializable]
    public class stOutDetailInfo : NewClass
    {
        int _ID;
        int _MasterID;
        long _MaterialID;
        string _UnitName;
        decimal _Qty;
        decimal _Price;
        decimal _Amt;
        DateTime _CreateTime;
        int _Seq;

        /// <summary>
        /// 主键
        /// </summary>
        public virtual int ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        /// <summary>
        /// 主表ID
        /// </summary>
        public virtual int MasterID { get { return _MasterID; } set { _MasterID = value; NotifyPropertyChanged("MasterID"); } }
        /// <summary>
        /// 物料ID
        /// </summary>
        public virtual long MaterialID { get { return _MaterialID; } set { _MaterialID = value; NotifyPropertyChanged("MaterialID"); } }
        /// <summary>
        /// 物料名称
        /// </summary>
        public virtual string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
        /// <summary>
        /// 单位
        /// </summary>
        public virtual string UnitName { get { return _UnitName; } set { _UnitName = value; NotifyPropertyChanged("UnitName"); } }
        /// <summary>
        /// 出库数量
        /// </summary>
        public virtual decimal Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }
        /// <summary>
        /// 价格
        /// </summary>
        public virtual decimal Price { get { return _Price; } set { _Price = value; NotifyPropertyChanged("Price"); } }
        /// <summary>
        /// 出库金额
        /// </summary>
        public virtual decimal Amt { get { return _Amt; } set { _Amt = value; NotifyPropertyChanged("Amt"); } }
        /// <summary>
        /// 创建时间
        /// </summary>
        public virtual DateTime CreateTime { get { return _CreateTime; } set { _CreateTime = value; NotifyPropertyChanged("CreateTime"); } }
        /// <summary>
        /// 排序
        /// </summary>
        public virtual int Seq { get { return _Seq; } set { _Seq = value; NotifyPropertyChanged("Seq"); } }
        /// <summary>
        /// Name starts as "" rather than null, so a line built without a name still yields an empty
        /// string.
        /// </summary>
        string _Name = "";
        public stOutDetailInfo() { }


        /// <summary>
        /// Fields absent from the JSON keep their defaults: 0 for numbers, "" for Name,
        /// DateTime.MinValue for CreateTime.
        /// </summary>
        public stOutDetailInfo(JObject item)
        {
            // ID and MasterID are int here, so a JSON number beyond int range makes ToObject<int>
            // throw, as does a missing "ID" key.
            this.ID = item["ID"].ToObject<int>();
            if (item["MasterID"] != null)
                this.MasterID = item["MasterID"].ToObject<int>();

            if (item["MaterialID"] != null)
                this.MaterialID = item["MaterialID"].ToObject<long>();

            if (item["Name"] != null)
                this.Name = item["Name"].ToString();

            if (item["UnitName"] != null)
                this.UnitName = item["UnitName"].ToString();

            // Absent or blank numeric values are skipped rather than converted, leaving the field
            // at 0.
            if (item["Qty"] != null && !string.IsNullOrWhiteSpace(item["Qty"].ToString()))
                this.Qty = item["Qty"].ToObject<decimal>() ;

            if (item["Price"] != null && !string.IsNullOrWhiteSpace(item["Price"].ToString()))
                this.Price = item["Price"].ToObject<decimal>();

            // Copied as stored, so Amt may differ from Qty × Price if the source data does.
            if (item["Amt"] != null && !string.IsNullOrWhiteSpace(item["Amt"].ToString()))
                this.Amt = item["Amt"].ToObject<decimal>();

            // Parsed from the token's string form by Convert.ToDateTime, which uses the current
            // culture's date format.
            if (item["CreateTime"] != null && !string.IsNullOrWhiteSpace(item["CreateTime"].ToString()))
                this.CreateTime = Convert.ToDateTime(item["CreateTime"].ToString());


        }
    }

}
