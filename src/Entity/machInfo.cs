/*
 * Holds a smaller machine record whose setters store a value and then call NotifyPropertyChanged
 * from NewClass, passing the result of hheRtKlwyHj for a fixed integer. The JObject constructor
 * fills ID, Machno and the three cleanup counters through those setters, raising a notification
 * for each one. UpdateTime and AppUpdateFlag are not read by that constructor, so they keep their
 * defaults unless assigned later.
 */
using Newtonsoft.Json.Linq;
using System;

namespace ZalroDex.Entity
{
    [Serializable]
    public class machInfo : NewClass
    {
        /// <summary>
        /// The explicit 0 and null initialisers equal the type defaults and raise no notification.
        /// </summary>
        private long id = 0;
        public virtual long ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511594374));
            }
        }
        private string machno = null;
        public virtual string Machno
        {
            get
            {
                return this.machno;
            }
            set
            {
                this.machno = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(783437531 ^ 783637417));
            }
        }
        /// <summary>
        /// A DateTime here, unlike the text form in MachineInfo; it stays DateTime.MinValue until
        /// assigned.
        /// </summary>
        private DateTime updateTime;
        public virtual DateTime UpdateTime
        {
            get
            {
                return this.updateTime;
            }
            set
            {
                this.updateTime = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-2059977829 ^ 2060441580));
            }
        }
        private int appUpdateFlag = 0;
        public virtual int AppUpdateFlag
        {
            get
            {
                return this.appUpdateFlag;
            }
            set
            {
                this.appUpdateFlag = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1497953819 ^ -1498408739));
            }
        }
        /// <summary>
        /// Stored as long, but the JSON constructor converts through int, so values are limited to
        /// the int range.
        /// </summary>
        private long cleanUp = 0;
        public virtual long CleanUp
        {
            get
            {
                return this.cleanUp;
            }
            set
            {
                this.cleanUp = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-499796386 ^ -499998422));
            }
        }
        private long cleanUpAll = 0;
        public virtual long CleanUp_ALL
        {
            get
            {
                return this.cleanUpAll;
            }
            set
            {
                this.cleanUpAll = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572655963));
            }
        }
        private long cleanUpYw = 0;
        public virtual long CleanUp_YW
        {
            get
            {
                return this.cleanUpYw;
            }
            set
            {
                this.cleanUpYw = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 968340960));
            }
        }
        public machInfo()
        {
        }
        public machInfo(JObject item)
        {
            // This read is unguarded: a missing key yields null, and the ToObject call on it
            // throws.
            this.ID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1171221285 << 6 ^ 1943721656)].ToObject<long>();
            // Only presence is checked here. A blank value is still copied, and a JSON null
            // becomes an empty string rather than leaving Machno null.
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2082827164 ^ 1635740240 ^ -492504424)] != null)
            {
                this.Machno = ((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1972227107)]).ToString();
            }
            // Cleanup values need both presence and non-blank text; otherwise they stay 0.
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558478439)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-7400616 ^ -7863072)]).ToString()))
            {
                // ToObject<int> result is widened to long; non-numeric text throws.
                this.CleanUp = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956430483)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(730917450 ^ 730889112)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558772749)]).ToString()))
            {
                this.CleanUp_ALL = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572558095)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(349566984 ^ 349530546)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-163186110 - 818411546) ^ -981560430)]).ToString()))
            {
                this.CleanUp_YW = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877929197)].ToObject<int>();
            }
        }
    }
}
