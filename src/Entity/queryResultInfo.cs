/*
 * Holds a result count and a set of decimal amounts as properties whose setters store the value
 * and then call NotifyPropertyChanged. There is no JSON constructor and no explicit constructor at
 * all, so every value starts at zero and is filled by assignment. No member computes one amount
 * from another, so any relation among the totals is kept by whoever assigns them.
 */
using Newtonsoft.Json.Linq;
namespace ZalroDex.Entity
{
    /// <summary>
    /// 日结结果
    /// </summary>
    [global::System.Serializable]
    public class queryResultInfo : NewClass
    {
        #region Property

        /// <summary>
        /// The explicit 0 matches the default for int.
        /// </summary>
        private int _count = 0;

        /// <summary>
        /// Virtual like every property in this class, so a subclass can override the getter or
        /// setter.
        /// </summary>
        public virtual int Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427765512));
            }
        }


        /// <summary>
        /// default(decimal) is 0m, the same as leaving out the initializer. Each amount field below
        /// starts the same way.
        /// </summary>
        private decimal _rrAmt = default(decimal);

        public virtual decimal RRAmt
        {
            get
            {
                return this._rrAmt;
            }
            set
            {
                this._rrAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755705981));
            }
        }


        private decimal _amt = default(decimal);

        /// <summary>
        /// Stored as assigned. It is not computed from RRAmt or from the other amounts.
        /// </summary>
        public virtual decimal Amt
        {
            get
            {
                return this._amt;
            }
            set
            {
                this._amt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906481133));
            }
        }


        private decimal _addAmt = default(decimal);

        public virtual decimal AddAmt
        {
            get
            {
                return this._addAmt;
            }
            set
            {
                this._addAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099397114));
            }
        }


        private decimal _serviceAmt = default(decimal);

        public virtual decimal ServiceAmt
        {
            get
            {
                return this._serviceAmt;
            }
            set
            {
                this._serviceAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(797571752 ^ 797923850));
            }
        }


        private decimal _dscAmt = default(decimal);

        public virtual decimal DscAmt
        {
            get
            {
                return this._dscAmt;
            }
            set
            {
                this._dscAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537108129));
            }
        }


        private decimal _presentAmt = default(decimal);

        public virtual decimal PresentAmt
        {
            get
            {
                return this._presentAmt;
            }
            set
            {
                this._presentAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-7400616 ^ -7856184));
            }
        }


        /// <summary>
        /// DecAmt and DscAmt are separate fields, each with its own setter and notification call.
        /// </summary>
        private decimal _decAmt = default(decimal);

        public virtual decimal DecAmt
        {
            get
            {
                return this._decAmt;
            }
            set
            {
                this._decAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2137961983 ^ 172226751 ^ 1965704034));
            }
        }


        private decimal _otherAmt = default(decimal);

        public virtual decimal OtherAmt
        {
            get
            {
                return this._otherAmt;
            }
            set
            {
                this._otherAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1547282068 + -739177282) ^ 808304412));
            }
        }


        /// <summary>
        /// Uses the same store-then-notify pattern as the other amounts, despite its lowercase
        /// name.
        /// </summary>
        private decimal _minsalesdiffamt = default(decimal);

        public virtual decimal minsalesdiffamt
        {
            get
            {
                return this._minsalesdiffamt;
            }
            set
            {
                this._minsalesdiffamt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1526653169 ^ 1526566327));
            }
        }
        #endregion
    }
}
