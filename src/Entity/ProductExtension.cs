/*
 * Adds a nullable PayType to productInfo; setting it raises NotifyPropertyChanged with "PayType",
 * so bindings refresh.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 商品及其支付类型（productPayType.PayType，无对应记录时为空）
    /// </summary>
    [Serializable]
    public class ProductExtension : productInfo
    {
        private int? _PayType;
        public virtual int? PayType
        {
            get { return _PayType; }
            set { _PayType = value; NotifyPropertyChanged("PayType"); }
        }
    }
}
