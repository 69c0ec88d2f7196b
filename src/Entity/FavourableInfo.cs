/*
 * Builds a coupon record from a Newtonsoft JObject, copying a field only when its key is present.
 * The amount fields and itemlimit are also skipped when their text is empty, so those fields keep
 * their defaults of 0 or null. FinalUploadPaymentInfo is a separate plain holder of a counter and
 * a string list, with no change notification.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    [Serializable]
    public class favourableInfo : NewClass
    {
        /// <summary>
        /// Leaves every field at its default: amounts and itemlimit are 0, while the strings,
        /// MemberInfo and limitidlist are null.
        /// </summary>
        public favourableInfo(){}
       /// <summary>
       /// item must not be null, because every step indexes it. Each assignment goes through the
       /// property setters, so each field copied also raises its change notification.
       /// </summary>
       public favourableInfo(Newtonsoft.Json.Linq.JObject item)
        {
            if (item["id"] != null) {
                // ID is a long, but the value is read as an int, so an id outside the int range
                // fails conversion instead of being stored.
                ID = item["id"].ToObject<int>();          
            }
            if (item["sid"]!=null)
            {
                SID = item["sid"].ToObject<long>();                
            }
            if (item["spid"] != null)
            {
                SPID = item["spid"].ToObject<long>();                
            }
            if (item["fno"] != null)
            {  
                FNo = item["fno"].ToString();
            }
            // ToObject<decimal> cannot convert an empty string, which is why the text is checked
            // first. For example, {"realamt":"","faceamt":"100"} leaves RealAmt at 0 and sets
            // FaceAmt to 100.
            if (item["realamt"] != null && !string.IsNullOrEmpty(item["realamt"].ToString()))
            {
                RealAmt = item["realamt"].ToObject<decimal>();
            }
            if (item["faceamt"] != null && !string.IsNullOrEmpty(item["faceamt"].ToString()))
            {
                FaceAmt = item["faceamt"].ToObject<decimal>();
            }
            if (item["minamt"] != null && !string.IsNullOrEmpty(item["minamt"].ToString()))
            {
                MinAmt = item["minamt"].ToObject<decimal>();
            }
            if (item["usescope"] != null)
            {
                UseScope=item["usescope"].ToString();
            }
            // Like the amounts, a present but empty itemlimit is skipped, since an empty string
            // cannot be converted to int.
            if (item["itemlimit"] != null && !string.IsNullOrEmpty(item["itemlimit"].ToString()))
            {
                itemlimit = item["itemlimit"].ToObject<int>();
            }
            if (item["limitidlist"] != null)
            {
                // The token's text is parsed again as a JSON list. This means both a real array
                // ["a","b"] and a string holding that array text give the same two-item list.
                limitidlist = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(item["limitidlist"].ToString());
            }
        }

        private long _ID; public virtual long ID { get { return _ID; } set { _ID = value; NotifyPropertyChanged("ID"); } }
        private long _SID; public virtual long SID { get { return _SID; } set { _SID = value; NotifyPropertyChanged("SID"); } }//优惠卷表头关联的门店[sheets表].id  （注意不是[sid]字段）
        private long _SPID; public virtual long SPID { get { return _SPID; } set { _SPID = value; NotifyPropertyChanged("SPID"); } }//优惠卷表头所属企业的id
        private string _FNo = null; public virtual string FNo { get { return _FNo; } set { _FNo = value; NotifyPropertyChanged("FNo"); } }//优惠券单号
        private decimal _RealAmt = 0; public virtual decimal RealAmt { get { return _RealAmt; } set { _RealAmt = value; NotifyPropertyChanged("RealAmt"); } }//实付金额，在门店得到该优惠卷需要的花费，比如100元优惠卷来门店实现的金额
        private decimal _FaceAmt = 0; public virtual decimal FaceAmt { get { return _FaceAmt; } set { _FaceAmt = value; NotifyPropertyChanged("FaceAmt"); } }//券折合的面值金额
        private decimal _MinAmt = 0; public virtual decimal MinAmt { get { return _MinAmt; } set { _MinAmt = value; NotifyPropertyChanged("MinAmt"); } }//券使用的门槛金额.大于等于则满足使用条件，小于的客户端则不符合使用要求
        private string _UseScope = null; public virtual string UseScope { get { return _UseScope; } set { _UseScope = value; NotifyPropertyChanged("UseScope"); } }//券在后台设置的使用门店的范围
        /// <summary>
        /// The JSON constructor never sets MemberInfo, so it stays null until a caller assigns it.
        /// </summary>
        private memberInfo _MemberInfo; public virtual memberInfo MemberInfo { get { return _MemberInfo; } set { _MemberInfo = value; NotifyPropertyChanged("MemberInfo"); } }
        private int _itemlimit = 0; public int itemlimit { get { return _itemlimit; } set { _itemlimit = value; NotifyPropertyChanged("itemlimit"); } }//生效商品的限制类型
        private List<string> _limitidlist; public List<string> limitidlist { get { return _limitidlist; } set { _limitidlist = value; NotifyPropertyChanged("limitidlist"); } }//生效商品详情记录
    }

    //最终上传的三维网传数据结构
    public class FinalUploadPaymentInfo
    {
        /// <summary>
        /// _list starts as an empty list and i starts at 0, so list is never null unless a caller
        /// sets it to null.
        /// </summary>
        public virtual int i { get { return _i; } set { _i = value; } }
        public virtual List<string> list { get { return _list; } set { _list = value; } }
        private int _i = 0;
        private List<string> _list = new List<string>();
    }
}
