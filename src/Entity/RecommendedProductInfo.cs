/*
 * Represents one recommended-product entry with properties whose setters store the value and then
 * call NotifyPropertyChanged. The JObject constructor requires the ID token and copies SID, SPID,
 * the product code and the product name only when their tokens exist. IsSelected and recno are
 * never read from JSON.
 */
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    [global::System.Serializable]
    public class RecommendedProductInfo : NewClass
    {
        #region Property

        /// <summary>
        /// The explicit false equals the default. The flag is per-instance and no other member here
        /// reads it.
        /// </summary>
        private bool _isSelected = false;

        public virtual bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                this._isSelected = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1789250806 + 1077110418) ^ -1428219830));
            }
        }


        /// <summary>
        /// Filled unconditionally by the JObject constructor, so it must be present in any JSON
        /// passed in.
        /// </summary>
        private long _id;

        /// <summary>
        /// ID
        /// </summary>
        public virtual long ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 968337068));
            }
        }


        /// <summary>
        /// Starts at 0 and stays 0 when the JSON lacks the token; _spid below behaves the same way.
        /// </summary>
        private long _sid = 0L;

        public virtual long SID
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1726033777)) ^ 1726360453));
            }
        }


        private long _spid = 0L;

        public virtual long SPID
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-148279062 ^ 514179842 ^ -376719594));
            }
        }


        /// <summary>
        /// Has no initializer and no JSON read, so it stays 0 unless a caller numbers the entries.
        /// </summary>
        private int _recno;

        public virtual int recno
        {
            get
            {
                return this._recno;
            }
            set
            {
                this._recno = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1237288466 ^ -1236830670));
            }
        }


        /// <summary>
        /// Initialized to an empty string rather than null, so a record built without this key
        /// reads as "". The name field below does the same.
        /// </summary>
        private string _recommproductcode = "";

        public virtual string recommproductcode
        {
            get
            {
                return this._recommproductcode;
            }
            set
            {
                this._recommproductcode = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503799510));
            }
        }


        private string _recommproductname = "";

        /// <summary>
        /// 商品名称
        /// </summary>
        public virtual string recommproductname
        {
            get
            {
                return this._recommproductname;
            }
            set
            {
                this._recommproductname = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1391775453 - 215707134) ^ 1176385385));
            }
        }
        #endregion

        public RecommendedProductInfo() : base() { }
        /// <summary>
        /// The optional fields here are guarded only by a null check on the token, with no
        /// blank-text check. A JSON null or an empty string for SID or SPID therefore reaches
        /// ToObject&lt;long&gt; unfiltered.
        /// </summary>
        public RecommendedProductInfo(JObject item) : this()
        {
            // Unguarded: a missing key gives a null token, and the ToObject call on it throws.
            this.ID = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1901888068 - -1873848578) ^ -28034746)].ToObject<long>();

            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1026195506 ^ 1026201990)] != null)
                this.SID = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-322483279 ^ -322481659)].ToObject<long>();

            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1901888068 - -1873848578) ^ -28033280)] != null)
                this.SPID = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(194991111 ^ 194989497)].ToObject<long>();

            // Text fields are taken with ToString, so a numeric token is stored in its string
            // form.
            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447511632)] != null)
                this.recommproductcode = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48406733)].ToString();

            if (item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1219561468 ^ -1219907662)] != null)
                this.recommproductname = item[global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-638688398 ^ 639028027)].ToString();
        }
    }
}
