/*
 * Holds one scan-to-order bill: table, head count, customer contact, amounts, dish lines, member
 * payment and payment lines. Every property stores its value and then calls NotifyPropertyChanged
 * with its own name. The JObject constructor fills the object from a bill JSON key by key, and
 * fields whose key is absent or blank keep their defaults. It then builds dish lines from
 * "BillDish", a member record from "BillIsMember", and payment lines from "BillPayMode", or from
 * "BillIsSel" when that array is empty. OpenCSwithTime only writes a log entry carrying ID.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 扫码扫码点餐支付明细表
    /// </summary>
    [Serializable]
    public class barCodeDishMxInfo : NewClass
    {
        /// <summary>
        /// Both lists start empty, so code that reads DishDetailList or DishPayList can add to them
        /// or loop over them without a null check, unless a caller later assigns null through a
        /// setter.
        /// </summary>
        public barCodeDishMxInfo() { DishDetailList = new List<saleDetailInfo>(); DishPayList = new List<barCodeTablePayMxInfo>(); }
        /// <summary>
        /// 唯一ID,数据库自动生成
        /// </summary>
        long idField = 0;

        /// <summary>
        /// Each property below follows the same pattern: the setter assigns the backing field first
        /// and then notifies with the property name as a literal string. Renaming a property
        /// therefore also means changing that string to match.
        /// </summary>
        public virtual long ID
        {
            get { return idField; }
            set
            {
                idField = value;
                NotifyPropertyChanged("ID");
            }
        }
        long sidField = 0;
        /// <summary>
        /// 价格方案 ID
        /// </summary>
        public virtual long SID
        {
            get { return sidField; }
            set
            {
                sidField = value;
                NotifyPropertyChanged("SID");
            }
        }
        long spidField = 0;
        /// <summary>
        /// 支付方案 ID
        /// </summary>
        public virtual long SPID
        {
            get { return spidField; }
            set
            {
                spidField = value;
                NotifyPropertyChanged("SPID");
            }
        }
        int tableIDField = 0;
        /// <summary>
        /// 餐桌 ID
        /// </summary>
        public virtual int TableID
        {
            get { return tableIDField; }
            set
            {
                tableIDField = value;
                NotifyPropertyChanged("TableID");
            }
        }
        int personNumField = 0;
        /// <summary>
        /// 餐桌人数
        /// </summary>
        public virtual int PersonNum
        {
            get { return personNumField; }
            set
            {
                personNumField = value;
                NotifyPropertyChanged("PersonNum");
            }
        }

        /// <summary>
        /// Stays at DateTime.MinValue when the JSON carries no usable "BillDtlIsPay" value, so code
        /// reading it can tell an unset time by that value.
        /// </summary>
        DateTime createTimeField = default(DateTime);
        /// <summary>
        /// 开台时间
        /// </summary>
        public virtual DateTime CreateTime
        {
            get { return createTimeField; }
            set
            {
                createTimeField = value;
                NotifyPropertyChanged("CreateTime");
            }
        }

        string remarkField=null;
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string Remark
        {
            get { return remarkField; }
            set
            {
                remarkField = value;
                NotifyPropertyChanged("Remark");
            }
        }
        /// <summary>
        /// 是否买单成功
        /// </summary>
        int isFinishField = 0;
        public virtual int IsFinish
        {
            get { return isFinishField; }
            set
            {
                isFinishField = value;
                NotifyPropertyChanged("IsFinish");
            }
        }
        #region 明细相关
        List<saleDetailInfo> dishDetailListField;
        /// <summary>
        /// 餐桌菜品明细
        /// </summary>
        public virtual List<saleDetailInfo> DishDetailList
        {
            get { return dishDetailListField; }
            set
            {
                dishDetailListField = value;
                NotifyPropertyChanged("DishDetailList");
            }
        }

        /// <summary>
        /// Left null unless the constructor parses "BillIsMember" successfully. Callers must
        /// null-check it before use.
        /// </summary>
        memberInfo memberPayInfoField;
        /// <summary>
        /// 会员支付明细
        /// </summary>
        public virtual memberInfo memberPayInfo
        {
            get { return memberPayInfoField; }
            set
            {
                memberPayInfoField = value;
                NotifyPropertyChanged("memberPayInfo");
            }
        }
        List<barCodeTablePayMxInfo> dishPayListField;
        /// <summary>
        /// 餐桌支付明细
        /// </summary>
        public virtual List<barCodeTablePayMxInfo> DishPayList
        {
            get { return dishPayListField; }
            set
            {
                dishPayListField = value;
                NotifyPropertyChanged("DishPayList");
            }
        }
        #endregion
        /// <summary>
        /// 唯一ID,公共云返回的键值对
        /// </summary>
        int serialcodeField = 0;
        /// <summary>
        /// 唯一ID,公共云返回的键值对
        /// </summary>
        public virtual int SerialCode
        {
            get { return serialcodeField; }
            set
            {
                serialcodeField = value;
                NotifyPropertyChanged("SerialCode");
            }
        }
        string customernameField = null;
        /// <summary>
        /// 客户姓名
        /// </summary>
        public virtual string customername
        {
            get { return customernameField; }
            set
            {
                customernameField = value;
                NotifyPropertyChanged("customername");
            }
        }
        string telField = null;
        /// <summary>
        /// 联系方式
        /// </summary>
        public virtual string tel
        {
            get { return telField; }
            set
            {
                telField = value;
                NotifyPropertyChanged("tel");
            }
        }
        string addressField = null;
        /// <summary>
        /// 配送地址
        /// </summary>
        public virtual string address
        {
            get { return addressField; }
            set
            {
                addressField = value;
                NotifyPropertyChanged("address");
            }
        }
        int serveidField = 0;
        /// <summary>
        /// 服务器id
        /// </summary>
        public virtual int serveid
        {
            get { return serveidField; }
            set
            {
                serveidField = value;
                NotifyPropertyChanged("serveid");
            }
        }
        int operidField = 0;
        /// <summary>
        /// 服务器id
        /// </summary>
        public virtual int operid
        {
            get { return operidField; }
            set
            {
                operidField = value;
                NotifyPropertyChanged("operid");
            }
        }
        string opercodeField = null;
        /// <summary>
        /// 对方的唯一凭证
        /// </summary>
        public virtual string opercode
        {
            get { return opercodeField; }
            set
            {
                opercodeField = value;
                NotifyPropertyChanged("opercode");
            }
        }
        decimal amtField = 0m;
        /// <summary>
        /// 订单应付计算值
        /// </summary>
        public virtual decimal Amt
        {
            get { return amtField; }
            set
            {
                amtField = value;
                NotifyPropertyChanged("Amt");
            }
        }
        decimal rramtField = 0m;
        /// <summary>
        /// 订单应付计算四舍五入值
        /// </summary>
        public virtual decimal RRAmt
        {
            get { return rramtField; }
            set
            {
                rramtField = value;
                NotifyPropertyChanged("RRAmt");
            }
        }
        decimal dscamtField = 0m;
        /// <summary>
        /// 订单应付计算折扣值
        /// </summary>
        public virtual decimal DscAmt
        {
            get { return dscamtField; }
            set
            {
                dscamtField = value;
                NotifyPropertyChanged("DscAmt");
            }
        }
        int mealTypeField = 0;
        /// <summary>
        /// 订单类型
        /// </summary>
        public virtual int mealtype
        {
            get { return mealTypeField; }
            set
            {
                mealTypeField = value;
                NotifyPropertyChanged("mealtype");
            }
        }
        string ordernumberField = null;
        /// <summary>
        /// 公共云的订单号
        /// </summary>
        public virtual string ordernumber
        {
            get { return ordernumberField; }
            set
            {
                ordernumberField = value;
                NotifyPropertyChanged("ordernumber");
            }
        }
        decimal bagamtttField= 0M;

        public virtual decimal bagamttt
        {
            get { return bagamtttField; }
            set
            {
                bagamtttField = value;
                NotifyPropertyChanged("bagamttt");
            }
        }




        /// <summary>
        /// Every scalar key is guarded the same way: the key must exist, and its string form (token
        /// + "") must not be blank. A JSON null or empty string is therefore skipped, but a value
        /// that fails conversion, such as "abc" for an int, throws and aborts construction. The
        /// JSON key names do not match the property names, so the mapping below is the only record
        /// of which key feeds which field.
        /// </summary>
        public barCodeDishMxInfo(JObject item)
        {
            DishDetailList = new List<saleDetailInfo>();
            DishPayList = new List<barCodeTablePayMxInfo>(); 
            // "BillId" is read without a guard, so the JSON must contain it. If the key is absent,
            // the indexer returns null and ToObject throws.
            ID = item["BillId"].ToObject<long>();
            // SID and SPID are checked for presence only. A JSON null here is converted by
            // ToObject<long>, not skipped.
            if (item["BillDetail"] != null)
            {
                SID = item["BillDetail"].ToObject<long>();
            }
            if (item["BillPay"] != null)
            {
                SPID = item["BillPay"].ToObject<long>();
            }
            if (item["BillDtlCrtTime"] != null && !string.IsNullOrWhiteSpace(item["BillDtlCrtTime"]+""))
            {
                // TableID comes from "BillDtlCrtTime", and it must be set before the dish loop
                // further down, which looks up the table by this value.
                TableID = item["BillDtlCrtTime"].ToObject<int>();
            }
            if (item["BillDtlNum"] != null && !string.IsNullOrWhiteSpace(item["BillDtlNum"] + ""))
            {
                PersonNum = item["BillDtlNum"].ToObject<int>();
            }
            if (item["BillDtlIsPay"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsPay"] + ""))
            {
                // Parsed from the token's string form by Convert.ToDateTime, which uses the
                // current culture's date format. A string that does not parse throws.
                CreateTime = Convert.ToDateTime(item["BillDtlIsPay"] + "");
            }
            if (item["BillDtlIsPayType"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsPayType"] + ""))
            {
                customername = item["BillDtlIsPayType"].ToObject<string>();
            }
            if (item["BillDtlIsPayNo"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsPayNo"] + ""))
            {
                tel = item["BillDtlIsPayNo"].ToObject<string>();
            }
            if (item["BillDtlIsName"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsName"] + ""))
            {
                address = item["BillDtlIsName"].ToObject<string>();
            }
            // This key is checked only for presence, not blankness. A JSON null therefore gives
            // Remark an empty string rather than leaving it null.
            if (item["BillDtlIsSex"] != null)
            {
                Remark = item["BillDtlIsSex"].ToString();
            }
            if (item["BillDtlIsCardType"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsCardType"] + ""))
            {
                IsFinish = item["BillDtlIsCardType"].ToObject<int>();
            }
            if (item["BillDtlIsCardNo"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsCardNo"] + ""))
            {
                SerialCode = item["BillDtlIsCardNo"].ToObject<int>();
            }
            if (item["BillDtlIsDb"] != null && !string.IsNullOrWhiteSpace(item["BillDtlIsDb"] + ""))
            {
                serveid = item["BillDtlIsDb"].ToObject<int>();
            }
            if (item["BillPayMons"] != null && !string.IsNullOrWhiteSpace(item["BillPayMons"] + ""))
            {
                operid = item["BillPayMons"].ToObject<int>();
            }
            if (item["BillPayDtlNum"] != null && !string.IsNullOrWhiteSpace(item["BillPayDtlNum"] + ""))
            {
                // opercode is kept as a string, so leading zeros in the JSON value survive. For
                // example, "00123" stays "00123".
                opercode = item["BillPayDtlNum"].ToObject<string>();
            }
            if (item["BillPayMoney"] != null && !string.IsNullOrWhiteSpace(item["BillPayMoney"] + ""))
            {
                Amt = item["BillPayMoney"].ToObject<decimal>();
            }
            if (item["BillPayIsPhone"] != null && !string.IsNullOrWhiteSpace(item["BillPayIsPhone"] + ""))
            {
                RRAmt = item["BillPayIsPhone"].ToObject<decimal>();
            }
            if (item["BillPayIsPVIP"] != null && !string.IsNullOrWhiteSpace(item["BillPayIsPVIP"] + ""))
            {
                DscAmt = item["BillPayIsPVIP"].ToObject<decimal>();
            }
            if (item["BillPayType"] != null && !string.IsNullOrWhiteSpace(item["BillPayType"] + ""))
            {
                mealtype = item["BillPayType"].ToObject<int>();
            }
            if (item["BillPayOptType"] != null && !string.IsNullOrWhiteSpace(item["BillPayOptType"] + ""))
            {
                // bagamttt is read as a decimal from "BillPayOptType". It is the last scalar field
                // before the nested collections.
                bagamttt = item["BillPayOptType"].ToObject<decimal>();
            }
                //餐桌菜品明细
                if (item["BillDish"]!=null && !string.IsNullOrWhiteSpace( item["BillDish"]+""))
            {
                // The cast requires "BillDish" to be a JSON array, and each element must be an
                // object, or the cast throws. An empty array passes the guard because its string
                // form is "[]", and it simply adds no lines.
                JArray dishDetail = (JArray)item["BillDish"];
                foreach (JToken jo in dishDetail)
                {
                    JObject jsonObject = (JObject)jo;
                    saleDetailInfo dish = new saleDetailInfo(jsonObject);
                  
                    // The table lookup runs once per dish with the same TableID, so a bill with
                    // ten dishes makes ten DbService calls. If no table is found, each dish keeps
                    // whatever TableTypeID its own constructor set.
                    var table = ZalroDex.Service.DbService.QueryTableInfoByID(this.TableID);
                    if (table != null)
                    {
                        dish.TableTypeID = table.TypeID;
                    }
                    // A zero original price falls back to the sale price. For example, Price 12.5
                    // with PriceOrg 0 ends with PriceOrg 12.5, while PriceOrg 15 with Price 12.5
                    // is left as 15.
                    if (dish.PriceOrg == 0)
                    {
                        dish.PriceOrg = dish.Price;
                    }
                    DishDetailList.Add(dish);
                }
            }

            // Unlike the other blocks, the member block is wrapped in try/catch. A non-object
            // value or a failing memberInfo constructor is logged by message only, and
            // construction continues with memberPayInfo still null.
            if (item["BillIsMember"]!=null && !string.IsNullOrWhiteSpace(item["BillIsMember"]+""))
            {
                try
                {
                    JObject jsonObject = (JObject)item["BillIsMember"];
                    memberPayInfo = new memberInfo(jsonObject);
                }
                catch (Exception ex)
                {
                    Logger.NotesToFile(ex.Message);
                }
            }
            //餐桌支付明细
            if (item["BillPayMode"]!=null && !string.IsNullOrWhiteSpace(item["BillPayMode"]+""))
            {
                // "BillPayMode" must be an array of objects, or the casts throw. Without this key,
                // "BillIsSel" is never read as payment lines, even when it holds an array.
                JArray payModes = (JArray)item["BillPayMode"];
                // A non-empty "BillPayMode" is used on its own. For example, with two entries
                // there, DishPayList gets exactly those two lines and any "BillIsSel" array is
                // ignored.
                if (payModes.Count > 0)
                {
                    foreach (JToken jo in payModes)
                    {
                        JObject jsonObject = (JObject)jo;
                        barCodeTablePayMxInfo payLine = new barCodeTablePayMxInfo(jsonObject);
                        DishPayList.Add(payLine);
                    }
                }
                else
                {
                    // Fallback source for payment lines: used only when "BillPayMode" is present
                    // but empty. "BillIsSel" must then be an array, or the cast throws.
                    if (item["BillIsSel"]!= null&& !string.IsNullOrWhiteSpace(item["BillIsSel"] + ""))
                    {
                        JArray selPayModes = (JArray)item["BillIsSel"];
                        foreach (JToken jo in selPayModes)
                        {
                            JObject jsonObject = (JObject)jo;
                            barCodeTablePayMxInfo payLine = new barCodeTablePayMxInfo(jsonObject);
                            DishPayList.Add(payLine);
                        }
                    }

                }
            }
            // "BillIsSel" serves two purposes. As an array it can supply payment lines through the
            // fallback above. As a scalar it supplies the order number here. This check runs
            // whether or not "BillPayMode" exists.
            if (item["BillIsSel"]!=null && item["BillIsSel"].Type != JTokenType.Array && !string.IsNullOrWhiteSpace(item["BillIsSel"]+""))
            {
                // An array value has no string form, so when the branch above has read
                // "BillIsSel" as an array, ordernumber is left unset here.
                ordernumber = item["BillIsSel"].ToObject<string>();
            }
        }

        /// <summary>
        /// 快餐扫码单生成后逐单调用：此功能的代码不在本源码中，只记日志
        /// </summary>
        public void OpenCSwithTime()
        {
            // The log message includes ID, so entries can be matched to the bill that was
            // processed. Nothing else on the object is read or changed.
            LogHelper.NotesToFile("OpenCSwithTime：此功能不在本源码中，" + ID);
        }

    }



}
