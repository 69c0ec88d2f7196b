/*
 * Describes one printable line: its text in sPrnLineStr plus four nullable integer settings. Each
 * setter stores the value and then calls the inherited NotifyPropertyChanged with a name looked up
 * by integer key, following the same pattern as PrnKTDItem.
 */
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class PrnTicketInfo : NewClass
    {
        /// <summary>
        /// The text starts as null, unlike the integer settings, which start with values. A caller
        /// reading sPrnLineStr before setting it gets null.
        /// </summary>
        private string prnLineStr = null;
        private System.Nullable<int> solid = 0;
        private System.Nullable<int> underLine = 0;
        /// <summary>
        /// These defaults of 0, 0, 9 and 1 apply to each new instance. Because the fields are
        /// Nullable&lt;int&gt;, a setter can also store null, which HasValue tells apart from any
        /// default.
        /// </summary>
        private System.Nullable<int> prnFontNo = 9;
        private System.Nullable<int> heigtTimes = 1;
        public virtual string sPrnLineStr
        {
            get
            {
                return prnLineStr;
            }
            set
            {
                prnLineStr = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(47748840 ^ 48225780));
            }
        }

        public virtual System.Nullable<int> iSolid
        {
            get
            {
                return solid;
            }
            set
            {
                solid = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1927668741 ^ 1927455375));
            }
        }

        public virtual System.Nullable<int> iUnderLine
        {
            get
            {
                return underLine;
            }
            set
            {
                underLine = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-979574087 ^ 979654256));
            }
        }

        public virtual System.Nullable<int> iPrnFontNo
        {
            get
            {
                return prnFontNo;
            }
            set
            {
                prnFontNo = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170229128));
            }
        }

        /// <summary>
        /// As with the other setters, there is no equality check, so assigning the current value
        /// still triggers a notification.
        /// </summary>
        public virtual System.Nullable<int> iHeigtTimes
        {
            get
            {
                return heigtTimes;
            }
            set
            {
                heigtTimes = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(778854616 ^ 778774082));
            }
        }
    }
}
