/*
 * Holds the print layout settings for a bill as plain strings. These are a width, a height, a
 * Prn/Solid pair for each of nine printed items (title, table number, dish name, dish memo,
 * amount, bill number, operation time, end title, serial number), and two free-text fields for the
 * title and the end title. Every property is a virtual string backed by its own private field.
 * Every setter first stores the value and then calls the inherited NotifyPropertyChanged with that
 * property's own name. Nothing is parsed or checked here: callers read and write raw strings and
 * do any interpretation themselves.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Runtime serialization of a type marked this way works on its private fields, so renaming,
    /// removing or retyping any field below changes what the serialized form contains and what
    /// previously serialized data maps onto.
    /// </summary>
    [Serializable]
    public class PrnItemInfo : NewClass
    {
        /// <summary>
        /// Width and height are stored as text rather than numbers, so a non-numeric or empty value
        /// is accepted without error and any conversion happens wherever the value is consumed.
        /// </summary>
        private string repWidth;
        private string repHeight;
        private string repTitlePrn;
        private string repTitleSolid;
        /// <summary>
        /// Only this field and the three initialized further down start as the empty string; every
        /// other field starts as null, so a reader of an unset title, table number or dish field
        /// must handle null while these four return "".
        /// </summary>
        private string repUserDef = "";
        private string repTableNoPrn;
        private string repTableNoSolid;
        private string repDishNamePrn;
        private string repDishNameSolid;
        private string repDishMemoPrn;
        private string repDishMemoSolid;
        private string repMoneyPrn;
        private string repMoneySolid;
        private string repBillNoPrn;
        private string repBillNoSolid;
        private string repOperDatePrn;
        private string repOperDateSolid;
        private string repEndTitlePrn;
        private string repEndTitleSolid;
        private string endTitleUserDef = "";
        private string repSerialNoPrn = "";
        private string repSerialNoSolid = "";

        /// <summary>
        /// 宽度
        /// </summary>
        public virtual string RepWidth
        {
            get { return repWidth; }
            // There is no equality check, so assigning the value already held still raises a
            // change notification; the field is written before the call so that anything reacting
            // to the notification reads the new value.
            set
            {
                repWidth = value;
                // The literal must match the property name exactly; renaming the property without
                // updating this string leaves notifications going out under the old name, and the
                // same holds for every setter below.
                this.NotifyPropertyChanged("RepWidth");
            }
        }

        /// <summary>
        /// 高度
        /// </summary>
        public virtual string RepHeight
        {
            get { return repHeight; }
            set
            {
                repHeight = value;
                this.NotifyPropertyChanged("RepHeight");
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public virtual string RepTitlePrn
        {
            get { return repTitlePrn; }
            set
            {
                repTitlePrn = value;
                this.NotifyPropertyChanged("RepTitlePrn");
            }
        }

        /// <summary>
        /// 标题设计器
        /// </summary>
        public virtual string RepTitleSolid
        {
            get { return repTitleSolid; }
            set
            {
                repTitleSolid = value;
                this.NotifyPropertyChanged("RepTitleSolid");
            }
        }

        /// <summary>
        /// 标题自定义文本
        /// </summary>
        public virtual string RepUserDef
        {
            get { return repUserDef; }
            set
            {
                repUserDef = value;
                // Assigning null here replaces the initial empty string, so the empty-string
                // default only holds until the first assignment.
                this.NotifyPropertyChanged("RepUserDef");
            }
        }

        /// <summary>
        /// 桌号
        /// </summary>
        public virtual string RepTableNoPrn
        {
            get { return repTableNoPrn; }
            set
            {
                repTableNoPrn = value;
                this.NotifyPropertyChanged("RepTableNoPrn");
            }
        }

        /// <summary>
        /// 桌号
        /// </summary>
        public virtual string RepTableNoSolid
        {
            get { return repTableNoSolid; }
            set
            {
                repTableNoSolid = value;
                // Each Solid property is set independently of its Prn partner; nothing in this
                // class keeps the two values of a pair consistent.
                this.NotifyPropertyChanged("RepTableNoSolid");
            }
        }
        /// <summary>
        /// 菜品名称
        /// </summary>
        public virtual string RepDishNamePrn
        {
            get { return repDishNamePrn; }
            set
            {
                repDishNamePrn = value;
                this.NotifyPropertyChanged("RepDishNamePrn");
            }
        }

        /// <summary>
        /// 菜品名称
        /// </summary>
        public virtual string RepDishNameSolid
        {
            get { return repDishNameSolid; }
            set
            {
                repDishNameSolid = value;
                this.NotifyPropertyChanged("RepDishNameSolid");
            }
        }


        /// <summary>
        /// 菜品备注
        /// </summary>
        public virtual string RepDishMemoPrn
        {
            get { return repDishMemoPrn; }
            set
            {
                repDishMemoPrn = value;
                this.NotifyPropertyChanged("RepDishMemoPrn");
            }
        }

        /// <summary>
        /// 菜品备注
        /// </summary>
        public virtual string RepDishMemoSolid
        {
            get { return repDishMemoSolid; }
            set
            {
                repDishMemoSolid = value;
                this.NotifyPropertyChanged("RepDishMemoSolid");
            }
        }

        /// <summary>
        /// 菜品金额
        /// </summary>
        public virtual string RepMoneyPrn
        {
            get { return repMoneyPrn; }
            set
            {
                repMoneyPrn = value;
                this.NotifyPropertyChanged("RepMoneyPrn");
            }
        }

        /// <summary>
        /// 菜品金额
        /// </summary>
        public virtual string RepMoneySolid
        {
            get { return repMoneySolid; }
            set
            {
                repMoneySolid = value;
                this.NotifyPropertyChanged("RepMoneySolid");
            }
        }

        /// <summary>
        /// 账单号
        /// </summary>
        public virtual string RepBillNoPrn
        {
            get { return repBillNoPrn; }
            set
            {
                repBillNoPrn = value;
                // The bill number pair follows the same store-then-notify pattern as every other
                // property, with the name literal matching this property.
                this.NotifyPropertyChanged("RepBillNoPrn");
            }
        }

        /// <summary>
        /// 账单号
        /// </summary>
        public virtual string RepBillNoSolid
        {
            get { return repBillNoSolid; }
            set
            {
                repBillNoSolid = value;
                this.NotifyPropertyChanged("RepBillNoSolid");
            }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public virtual string RepOperDatePrn
        {
            get { return repOperDatePrn; }
            set
            {
                repOperDatePrn = value;
                this.NotifyPropertyChanged("RepOperDatePrn");
            }
        }

        /// <summary>
        /// 操作时间
        /// </summary>
        public virtual string RepOperDateSolid
        {
            get { return repOperDateSolid; }
            set
            {
                repOperDateSolid = value;
                this.NotifyPropertyChanged("RepOperDateSolid");
            }
        }

        /// <summary>
        /// 结尾
        /// </summary>
        public virtual string RepEndTitlePrn
        {
            get { return repEndTitlePrn; }
            set
            {
                repEndTitlePrn = value;
                // The end title pair sits alongside EndTitleUserDef below in the same way the
                // title pair sits alongside RepUserDef.
                this.NotifyPropertyChanged("RepEndTitlePrn");
            }
        }

        /// <summary>
        /// 结尾
        /// </summary>
        public virtual string RepEndTitleSolid
        {
            get { return repEndTitleSolid; }
            set
            {
                repEndTitleSolid = value;
                this.NotifyPropertyChanged("RepEndTitleSolid");
            }
        }

        /// <summary>
        /// 结尾自定义文本
        /// </summary>
        public virtual string EndTitleUserDef
        {
            get { return endTitleUserDef; }
            set
            {
                endTitleUserDef = value;
                // The notification name here has no Rep prefix, matching this property's name
                // rather than the naming pattern of its neighbours.
                this.NotifyPropertyChanged("EndTitleUserDef");
            }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public virtual string RepSerialNoPrn
        {
            get { return repSerialNoPrn; }
            set
            {
                repSerialNoPrn = value;
                // The serial number pair is one of the two pairs initialized to "" instead of
                // null, so an untouched instance reports empty text for it.
                this.NotifyPropertyChanged("RepSerialNoPrn");
            }
        }

        /// <summary>
        /// 流水号
        /// </summary>
        public virtual string RepSerialNoSolid
        {
            get { return repSerialNoSolid; }
            set
            {
                repSerialNoSolid = value;
                // Being virtual, any of these accessors can be overridden, and an override that
                // skips the base setter also skips the notification.
                this.NotifyPropertyChanged("RepSerialNoSolid");
            }
        }
    }
}
