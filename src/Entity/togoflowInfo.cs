/*
 * Holds the customer contact and order-source details for one takeout order as a serializable
 * model with notifying properties. Each setter stores its backing field and then calls
 * NotifyPropertyChanged, using a name from LCommon.DecryptFString, except FID, which passes a
 * literal. The second constructor fills the contact fields from a takeoutOrderMasterInfo and
 * derives Spell and Status from it. Everything else, including ID, MasterID, BillNo, RRAmt and
 * CreateTime, is left for callers to set.
 */
using Microsoft.SqlServer.Server;
using System;
using System.Runtime.CompilerServices;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 外卖订单来源及联系资料
    /// </summary>
    [Serializable]
    public class togoflowInfo : NewClass //togoflowInfo
    {
        #region Model
        /// <summary>
        /// Fields that are never assigned keep these defaults: numeric fields 0 except Status,
        /// which is 1; strings null; and IsSelected false.
        /// </summary>
        private long _id;
        private long _masterid = 0;
        private string _name = null;
        private string _mobile = null;
        private string _address = null;
        private string _touser = null;
        private string _remark = null; //备注
        private string _billno = null;
        private decimal _rramt = 0;
        /// <summary>
        /// CreateTime is a non-nullable DateTime, so until it is assigned it reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _createtime;
        private int _status = 1;
        private bool _isselected = false;
        private int _seq = 0;
        private string _spell = null;

        /// <summary>
        /// 
        /// </summary>
        public virtual long ID
        {
            // Setters here notify even when the new value equals the stored one, so any listener
            // runs on every assignment.
            set
            {
                _id = value;
                NotifyPropertyChanged(LCommon.DecryptFString("iomjo", 25));
            }
            get { return _id; }
        }

        public virtual long MasterID
        {
            set
            {
                _masterid = value;
                NotifyPropertyChanged(LCommon.DecryptFString("SefMn234zp", 1));
            }
            get { return _masterid; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual string Name
        {
            set
            {
                _name = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Name", 15));
            }
            get { return _name; }
        }

        public virtual string Mobile
        {
            set
            {
                _mobile = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Mobil", 29));
            }
            get { return _mobile; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual string Address
        {
            set
            {
                _address = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Addre", 57));
            }
            get { return _address; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual string ToGoUser
        {
            set
            {
                _touser = value;
                NotifyPropertyChanged(LCommon.DecryptFString("ToGoU", 90));
            }
            get { return _touser; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual string Remark
        {
            set
            {
                _remark = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Remar", 63));
            }
            get { return _remark; }
        }
        /// <summary>
        /// 美团订单号等
        /// </summary>
        public virtual string BillNo
        {
            set
            {
                _billno = value;
                NotifyPropertyChanged(LCommon.DecryptFString("BillN", 43));
            }
            get { return _billno; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual decimal RRAmt
        {
            set
            {
                _rramt = value;
                NotifyPropertyChanged(LCommon.DecryptFString("RRAmt", 33));
            }
            get { return _rramt; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual DateTime CreateTime
        {
            set
            {
                _createtime = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Creat", 66));
            }
            get { return _createtime; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual int Status
        {
            set
            {
                _status = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Statu", 92));
            }
            get { return _status; }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual bool IsSelected
        {
            set
            {
                _isselected = value;
                NotifyPropertyChanged(LCommon.DecryptFString("IsSel", 46));
            }
            get { return _isselected; }
        }
        /// <summary>
        /// 使用频率
        /// </summary>
        public virtual int Seq
        {
            set
            {
                _seq = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Seq", 1));
            }
            get { return _seq; }
        }
        /// <summary>
        /// 首字母拼音
        /// </summary>
        public virtual string Spell
        {
            set
            {
                _spell = value;
                NotifyPropertyChanged(LCommon.DecryptFString("Spell", 65));
            }
            get { return _spell; }
        }
        /// <summary>
        /// FID is declared apart from the field block above and has no initializer, so it starts as
        /// null.
        /// </summary>
        private string _fid;
        /// <summary>
        /// 地址编号
        /// </summary>
        public virtual string FID
        {
            set
            {
                _fid = value;
                // Unlike the other setters, this one passes a plain string literal, so renaming
                // the property means editing this literal to keep the name in step.
                NotifyPropertyChanged("FID");
            }
            get { return _fid; }
        }
        #endregion Model

        public togoflowInfo()
        { }

        /// <summary>
        /// A null master gives an object identical to one from the parameterless constructor, and
        /// no exception is thrown.
        /// </summary>
        public togoflowInfo(takeoutOrderMasterInfo master)
        {
            if (master != null)
            {
                Name = master.Customer;
                // Mobile copies master.PhoneList as it is, with no splitting or trimming.
                Mobile = master.PhoneList;
                Address = master.Address;
                // Spell is computed from the address, not the customer name, through
                // Service.BaseService.GetChineseSpell. Setting Address later does not refresh it,
                // so both must be updated together.
                Spell = Service.BaseService.GetChineseSpell(master.Address);
                // Only PayType 2 maps to Status 2. Every other value, for example 0 or 3, falls to
                // Status 1, the same as the field default.
                if (master.PayType == 2)
                {
                    Status = 2;//先付，已付款
                }
                else
                {
                    Status = 1; // 后付
                }
            }
        }

    }
}
