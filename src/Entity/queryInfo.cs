/*
 * Carries the parameters of a query as properties whose setters store the value and then call
 * NotifyPropertyChanged: user data, SID and SPID, a date range as text, several integer flags,
 * notes, a card number, an amount and a count. The constructors set only SID, SPID and,
 * optionally, TypeFlag. Every other member keeps its field initializer until assigned, so Flag and
 * TypeFlag start at 1, the other numbers start at 0, UserName starts as "" and the remaining
 * strings start as null. Nothing here checks consistency between members.
 */
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Unlike the other entity classes, these properties are not virtual, so a subclass cannot
    /// override them.
    /// </summary>
    [global::System.Serializable]
    public class queryInfo : NewClass
    {
        #region property

        /// <summary>
        /// The explicit 0 matches the default, so a fresh instance carries UserID 0.
        /// </summary>
        private int _userID =0;

        public int UserID
        {
            get
            {
                return this._userID;
            }
            set
            {
                this._userID = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1899834594)) ^ -1899657764));
            }
        }

        /// <summary>
        /// Set by both parameterized constructors. Otherwise it is 0.
        /// </summary>
        private long _sid = 0L;

        public long SID
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670847969));
            }
        }

        private long _spid = 0L;

        public long SPID
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(152882073 - 827726992) ^ -675173385));
            }
        }

        /// <summary>
        /// Starts as null, unlike _userName, which starts as "".
        /// </summary>
        private string _userCode;
        public string UserCode
        {
            get
            {
                return this._userCode;
            }
            set
            {
                this._userCode = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558494989));
            }
        }

        private string _note;
        public string Note
        {
            get
            {
                return this._note;
            }
            set
            {
                this._note = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1231295656 ^ 616302344 ^ 1843348806));
            }
        }

        /// <summary>
        /// The range bounds are plain strings. Nothing here parses them or checks that MinDate
        /// precedes MaxDate.
        /// </summary>
        private string _minDate;
        public string MinDate
        {
            get
            {
                return this._minDate;
            }
            set
            {
                this._minDate = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503799736));
            }
        }

        private string _maxDate;
        public string MaxDate
        {
            get
            {
                return this._maxDate;
            }
            set
            {
                this._maxDate = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1014093560 ^ 1014399484));
            }
        }

        /// <summary>
        /// Defaults to 1, not 0, so every constructor produces an instance with Flag 1 unless it is
        /// changed afterwards.
        /// </summary>
        private int _flag = 1;

        public int Flag
        {
            get
            {
                return this._flag;
            }
            set
            {
                this._flag = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-334522638 ^ -334970396));
            }
        }

        /// <summary>
        /// Also defaults to 1. Only the three-argument constructor replaces it.
        /// </summary>
        private int _typeFlag = 1;

        public int TypeFlag
        {
            get
            {
                return this._typeFlag;
            }
            set
            {
                this._typeFlag = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2113564 - 1349080554) ^ -1347306224));
            }
        }

        /// <summary>
        /// Note2 and Note3 are independent strings that start as null.
        /// </summary>
        private string _note2;
        public string Note2
        {
            get
            {
                return this._note2;
            }
            set
            {
                this._note2 = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447511798));
            }
        }

        /// <summary>
        /// TypeID, SummaryFlag, RetireFlag, SelectID and PresentFlag all start at 0, and none of
        /// them is set by a constructor.
        /// </summary>
        private int _typeID = 0;
        public int TypeID
        {
            get
            {
                return this._typeID;
            }
            set
            {
                this._typeID = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511592064));
            }
        }

        private int _summaryFlag = 0;

        public int SummaryFlag
        {
            get
            {
                return this._summaryFlag;
            }
            set
            {
                this._summaryFlag = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631726862));
            }
        }

        private int _retireFlag = 0;

        public int RetireFlag
        {
            get
            {
                return this._retireFlag;
            }
            set
            {
                this._retireFlag = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1391775453 - 215707134) ^ 1176398573));
            }
        }

        /// <summary>
        /// A long initialized from the int literal 0. The value is simply 0L.
        /// </summary>
        private long _operID = 0;
        public long OperID
        {
            get
            {
                return this._operID;
            }
            set
            {
                this._operID = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503776858));
            }
        }

        private int _selectID = 0;

        public int SelectID
        {
            get
            {
                return this._selectID;
            }
            set
            {
                this._selectID = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297478426));
            }
        }

        /// <summary>
        /// Starts as "" rather than null, so string operations on an unassigned UserName do not
        /// meet a null.
        /// </summary>
        private string _userName = "";
        public string UserName
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1245345175 << 5 ^ 1196408736));
            }
        }

        private int _presentFlag = 0;
        public int PresentFlag
        {
            get
            {
                return this._presentFlag;
            }
            set
            {
                this._presentFlag = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2021651704 - -250700012) ^ -2022285726));
            }
        }

        private string _note3;
        public string Note3
        {
            get
            {
                return this._note3;
            }
            set
            {
                this._note3 = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1237288466 ^ -1236848996));
            }
        }

        /// <summary>
        /// Stored as a string, so leading zeros survive. Nothing here validates its format.
        /// </summary>
        private string _cardno;

        public string Cardno
        {
            get
            {
                return this._cardno;
            }
            set
            {
                this._cardno = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(955375710 ^ 955693022));
            }
        }

        /// <summary>
        /// The decimal amount starts at 0 and is not derived from any other member.
        /// </summary>
        private decimal _payAmt;
        public decimal PayAmt
        {
            get
            {
                return this._payAmt;
            }
            set
            {
                this._payAmt = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -366390459));
            }
        }

        /// <summary>
        /// A plain assigned count that no other member updates.
        /// </summary>
        private int _count;
        public int Count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
                this.NotifyPropertyChanged(global::B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956309752));
            }
        }
        #endregion

        /// <summary>
        /// Leaves every member at its initializer, including Flag 1 and TypeFlag 1.
        /// </summary>
        public queryInfo() : base() { }

        /// <summary>
        /// Assigns through the setters, so each assignment makes its notification call. TypeFlag
        /// keeps its initializer value of 1.
        /// </summary>
        public queryInfo(long sid, long spid)
            : base()
        {
            this.SID = sid;
            this.SPID = spid;
        }
        /// <summary>
        /// The same as the two-argument form plus TypeFlag. Passing 1 yields the same state as that
        /// form.
        /// </summary>
        public queryInfo(long sid, long spid, int typeflag)
            : base()
        {
            this.SID = sid;
            this.SPID = spid;
            this.TypeFlag = typeflag;
        }
    }
}
