/*
 * Holds one machine record as typed values, each behind a setter that stores the value and then
 * calls NotifyPropertyChanged from the NewClass base. The argument to that call is the result of
 * hheRtKlwyHj for a fixed integer expression. An instance is created either empty or from a
 * Newtonsoft JObject; the JObject constructor looks up each value under a key computed the same
 * way. That constructor assigns through the properties, not the fields, so every value it copies
 * also raises a notification while the object is being built. Values that are absent or blank in
 * the JSON keep their type defaults.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Serializers that honour this attribute copy the private backing fields below. The computed
    /// notification arguments are not fields, so they are not stored.
    /// </summary>
    [Serializable]
    public class MachineInfo : NewClass
    {
        /// <summary>
        /// Private backing field; in this class only the ID accessors touch it, so every outside
        /// write goes through the notifying setter.
        /// </summary>
        private long id;
        /// <summary>
        /// Virtual, so a subclass may override it. An override that does not call the base setter
        /// also skips the notification.
        /// </summary>
        public virtual long ID
        {
            get {
                return this.id;
            }
            set {
                // The field is written before the notification, so a listener that reads ID back
                // gets the new value.
                this.id = value;
                // The notification fires on every assignment, even when the new value equals the
                // old one. The integer passed to hheRtKlwyHj is a compile-time constant; the shift
                // simply wraps within 32 bits.
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1759092418 << 4 ^ 1918965516));
            }
        }
        private long sid;
        public virtual long SID
        {
            get {
                return this.sid;
            }
            set {
                this.sid = value;
                // This follows the same store-then-notify pattern as ID: the field is updated
                // first and the change is reported unconditionally.
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275293793));
            }
        }
        private long spid;
        public virtual long SPID
        {
            get {
                return this.spid;
            }
            set {
                this.spid = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(568956209 ^ 569283023));
            }
        }
        /// <summary>
        /// Null until assigned, because the JSON constructor skips a missing or blank value.
        /// </summary>
        private string machno;
        public virtual string Machno
        {
            get {
                return this.machno;
            }
            set {
                this.machno = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-638688398 ^ 639011327));
            }
        }
        private string machserial;
        public virtual string Machserial
        {
            get {
                return this.machserial;
            }
            set {
                this.machserial = value;
                // unchecked only allows the constant arithmetic to wrap instead of failing at
                // compile time. The argument stays a fixed value either way.
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1901888068 - -1873848578) ^ -28101828));
            }
        }
        private string machname;
        public virtual string Machname
        {
            get {
                return this.machname;
            }
            set {
                this.machname = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1447002794)) ^ 1446549296));
            }
        }
        /// <summary>
        /// Defaults to 0 when the JSON lacks the value, so 0 cannot be told apart from "not
        /// supplied".
        /// </summary>
        private int clienttype;
        public virtual int Clienttype
        {
            get {
                return this.clienttype;
            }
            set {
                this.clienttype = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-205728044 ^ -205798534));
            }
        }
        private string lastip;
        public virtual string Lastip
        {
            get {
                return this.lastip;
            }
            set {
                this.lastip = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503782532));
            }
        }
        private long lastuserid;
        public virtual long Lastuserid
        {
            get {
                return this.lastuserid;
            }
            set {
                this.lastuserid = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1257003718 ^ -1095951098 ^ 196718058));
            }
        }
        /// <summary>
        /// Stays DateTime.MinValue unless the JSON supplies parseable text.
        /// </summary>
        private DateTime lasttime;
        public virtual DateTime Lasttime
        {
            get {
                return this.lasttime;
            }
            set {
                this.lasttime = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-221757819 ^ 221303956));
            }
        }
        private int status;
        public virtual int Status
        {
            get {
                return this.status;
            }
            set {
                this.status = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 437962192));
            }
        }
        private DateTime createtime;
        public virtual DateTime Createtime
        {
            get {
                return this.createtime;
            }
            set {
                this.createtime = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(897941220 ^ 897738982));
            }
        }
        private int updbflag;
        public virtual int Updbflag
        {
            get {
                return this.updbflag;
            }
            set {
                this.updbflag = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-163186110 - 818411546) ^ -981920718));
            }
        }
        private long updateid;
        public virtual long Updateid
        {
            get {
                return this.updateid;
            }
            set {
                this.updateid = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2005952033 ^ -2006413327));
            }
        }
        /// <summary>
        /// Kept as text, unlike Lasttime and Createtime, so no date parsing happens on assignment
        /// or in the JSON constructor.
        /// </summary>
        private string updatetime;
        public virtual string Updatetime
        {
            get {
                return this.updatetime;
            }
            set {
                this.updatetime = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755606469));
            }
        }
        private int mainmachine;
        public virtual int Mainmachine
        {
            get {
                return this.mainmachine;
            }
            set {
                this.mainmachine = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(32247355 ^ 32184417));
            }
        }
        private int cleanupStockBase;
        /// <summary>
        /// This public name differs in casing and underscores from its neighbours. Renaming it
        /// changes the member name seen by anything that binds or serializes by name.
        /// </summary>
        public virtual int cleanup_stock_base
        {
            get {
                return this.cleanupStockBase;
            }
            set {
                this.cleanupStockBase = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1028686033 << 4 ^ 720856002));
            }
        }
        private int cleanupYw;
        public virtual int Cleanup_yw
        {
            get {
                return this.cleanupYw;
            }
            set {
                this.cleanupYw = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-346378035 ^ -346184007));
            }
        }
        private int cleanupVipYw;
        public virtual int Cleanup_vip_yw
        {
            get {
                return this.cleanupVipYw;
            }
            set {
                this.cleanupVipYw = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(152882073 - 827726992) ^ -675169915));
            }
        }
        private int cleanupBase;
        public virtual int Cleanup_base
        {
            get {
                return this.cleanupBase;
            }
            set {
                this.cleanupBase = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1932186767 ^ 1932378659));
            }
        }
        private int cleanupVipBase;
        public virtual int Cleanup_vip_base
        {
            get {
                return this.cleanupVipBase;
            }
            set {
                this.cleanupVipBase = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(783437531 ^ 783636499));
            }
        }
        private int cleanupAll;
        public virtual int Cleanup_all
        {
            get {
                return this.cleanupAll;
            }
            set {
                this.cleanupAll = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48423345));
            }
        }
        /// <summary>
        /// The JSON constructor does not assign this value, so an instance built from JSON keeps 0
        /// here until it is set directly.
        /// </summary>
        private int appUpdateFlag;
        public virtual int appupdateflag
        {
            get {
                return this.appUpdateFlag;
            }
            set {
                this.appUpdateFlag = value;
                this.NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301700641));
            }
        }
        /// <summary>
        /// Leaves every value at its default and raises no notifications, because no setter runs.
        /// </summary>
        public MachineInfo()
        {
        }
        /// <summary>
        /// Copies values in a fixed order, so listeners see notifications in that order. An
        /// exception part-way through ends construction, and no instance is returned.
        /// </summary>
        public MachineInfo(JObject item)
        {
            // ID is read without a presence check. A missing key makes the indexer return null,
            // and calling ToObject on null throws. A token that cannot convert to long also
            // throws.
            this.ID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(821117701 ^ 821124349)].ToObject<long>();
            // The null test covers a missing key. A JSON null or whitespace-only value gives empty
            // or blank text and is skipped. For example, "  " and null both leave SID at 0.
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-148279062 ^ 514179842 ^ -376657316)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2005952033 ^ -2005958549)]).ToString()))
            {
                // ToObject<long> converts the token through Newtonsoft, so text that cannot become
                // a long throws here.
                this.SID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -623253156)].ToObject<long>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631937528)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511267544)]).ToString()))
            {
                this.SPID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(553515579 + 1642175732) ^ -2099278191)].ToObject<long>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-856794977 ^ -856728525)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(919037772 ^ 918971360)]).ToString()))
            {
                // ToString on a plain JSON value gives its raw text without quotes. An object or
                // array token would give its JSON text instead.
                this.Machno = ((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1660839907 - -2132043019) ^ -502020030)]).ToString();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-334522638 ^ -334524632)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1536783495)]).ToString()))
            {
                this.Machserial = ((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2136746716 << 3 ^ -85897414)]).ToString();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631743342)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-205728044 ^ -205798928)]).ToString()))
            {
                this.Machname = ((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1827200324 ^ -1827654241)]).ToString();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(194991111 ^ 194989557)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967139017 ^ 967132986)]).ToString()))
            {
                // Read as int; a value outside the int range or non-numeric text makes ToObject
                // throw.
                this.Clienttype = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1660839907 - -2132043019) ^ -502082276)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1470947981 + -148398779) ^ -1619153536)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~152060431 ^ -152524088)]).ToString()))
            {
                this.Lastip = ((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1927668741 ^ 1927476029)]).ToString();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926235450)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-334522638 ^ -334986822)]).ToString()))
            {
                // Converted to int and then widened implicitly to long for the property.
                this.Lastuserid = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1995282544 ^ -1995083560)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1393282815)) ^ 1393351071)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2136746716 << 3 ^ -85573248)]).ToString()))
            {
                // Convert.ToDateTime parses the token's text using the current culture and throws
                // FormatException on unparseable text. If the token already holds a date, its text
                // is formatted and re-parsed in that same culture.
                this.Lasttime = Convert.ToDateTime(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-177202488 ^ -176747096)]).ToString());
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1223298926 ^ 1223308516)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2113564 - 1349080554) ^ -1346973256)]).ToString()))
            {
                this.Status = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297551310)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~900177986 ^ -900194921)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1755853253 ^ -1755870191)]).ToString()))
            {
                // This repeats the text round trip used for Lasttime, so the same culture rules
                // and exceptions apply.
                this.Createtime = Convert.ToDateTime(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1423232281 ^ -1788620334 ^ -1044947231)]).ToString());
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1685348000 ^ -1685340834)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427752054)]).ToString()))
            {
                // Read as int with the same presence and blank checks as the other numeric values.
                this.Updbflag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1657744694 ^ -1657745676)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297495116)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~900177986 ^ -899724363)]).ToString()))
            {
                // This is another int read widened to the long property.
                this.Updateid = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(897941220 ^ 897739500)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2136746716 << 3 ^ -85899204)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1201275610 ^ 1201282054)]).ToString()))
            {
                // If the token holds a date value rather than a string, the stored text is that
                // date formatted in the current culture, not the original JSON text.
                this.Updatetime = ((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631937686)]).ToString();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1423232281 ^ -1788620334 ^ -1045030793)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511201238)]).ToString()))
            {
                // Converted with ToObject<int>; unparseable text throws and aborts construction.
                this.Mainmachine = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -623315884)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -365981421)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670416423)]).ToString()))
            {
                // The cleanup values below are each guarded independently. A missing one stays 0
                // while the others are still copied.
                this.cleanup_stock_base = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755572917)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427718642)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(258866693 ^ -2012454401 ^ -2023682496)]).ToString()))
            {
                this.Cleanup_yw = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(152882073 - 827726992) ^ -674873677)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956726961)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926072300)]).ToString()))
            {
                // Each guarded assignment raises its own notification during construction.
                this.Cleanup_vip_yw = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -365981253)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447067802)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1619068812 ^ -1619105490)]).ToString()))
            {
                this.Cleanup_base = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 438084244)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 438084280)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1798343430 - 553916424) ^ 1942736260)]).ToString()))
            {
                // The same presence and blank checks apply before the int conversion.
                this.Cleanup_vip_base = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572558251)].ToObject<int>();
            }
            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1788918407 ^ -1239425108 ^ -591399687)] != null && !string.IsNullOrWhiteSpace(((object)item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275723079)]).ToString()))
            {
                // This is the last value read. If every guarded key is missing, the object carries
                // only ID plus defaults.
                this.Cleanup_all = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1759092418 << 4 ^ 1919320626)].ToObject<int>();
            }
        }
    }
}
