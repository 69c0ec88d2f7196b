/*
 * Holds four totals for display — a count and three decimal amounts — and raises a change
 * notification whenever one is set.
 */
namespace ZalroDex.Entity.deliver
{
    public class FlowTotalWaterInfo : NewClass
    {
        /// <summary>
        /// Each setter passes its own property name as a string to the inherited
        /// NotifyPropertyChanged, so renaming a property means updating that string too, or
        /// bindings stop refreshing.
        /// </summary>
        private int _AccessNumber;
        public int AccessNumber
        {
            get { return this._AccessNumber; }
            set { this._AccessNumber = value; NotifyPropertyChanged("AccessNumber"); }
        }

        /// <summary>
        /// Decimal keeps money sums exact, with no binary rounding.
        /// </summary>
        private decimal _ProductpriceTotal;
        public decimal ProductpriceTotal
        {
            get { return this._ProductpriceTotal; }
            set { this._ProductpriceTotal = value; NotifyPropertyChanged("ProductpriceTotal"); }
        }

        private decimal _ServiceamtTotal;
        public decimal ServiceamtTotal
        {
            get { return this._ServiceamtTotal; }
            set { this._ServiceamtTotal = value; NotifyPropertyChanged("ServiceamtTotal"); }
        }

        private decimal _ServicerramtTotal;
        public decimal ServicerramtTotal
        {
            get { return this._ServicerramtTotal; }
            set { this._ServicerramtTotal = value; NotifyPropertyChanged("ServicerramtTotal"); }
        }
    }
}
