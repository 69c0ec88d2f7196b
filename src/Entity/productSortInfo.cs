/*
 * Holds a product's sort position, as ID, SPID, ProductID and Sort. Each setter stores its value
 * and then passes the property name to the inherited NotifyPropertyChanged.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class productSortInfo : NewClass
    {
        private int _id;

        public virtual int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                NotifyPropertyChanged("ID");
            }
        }

        private long _spid;

        public virtual long SPID
        {
            get { return _spid; }
            set
            {
                _spid = value;
                NotifyPropertyChanged("SPID");
            }
        }

        private long _productid = 0L;

        public virtual long ProductID
        {
            get { return _productid; }
            set
            {
                _productid = value;
                this.NotifyPropertyChanged("ProductID");
            }
        }

        private int _sort = 0;

        public virtual int Sort
        {
            get { return _sort; }
            set
            {
                _sort = value;
                this.NotifyPropertyChanged("Sort");
            }
        }

        public productSortInfo() { }

        /// <summary>
        /// Assigns through the setters, so each of the three values raises its own change
        /// notification. ID is left at 0.
        /// </summary>
        public productSortInfo(long spid, long productid, int sort)
        {
            this.SPID = spid;
            this.ProductID = productid;
            this.Sort = sort;
        }
    }
}
