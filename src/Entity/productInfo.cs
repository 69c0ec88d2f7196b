/*
 * Holds one product record as a set of bindable properties; each setter stores its value and then
 * passes a key from the hheRtKlwyHj lookup to NotifyPropertyChanged. There are three ways to build
 * one: an empty constructor that keeps the field initializers, one that applies a type id only
 * when it is positive, and one that copies values out of a Newtonsoft JObject. The JObject path
 * reads keys one at a time. It skips absent keys and, for numbers, flags and dates, also skips
 * blank values, so anything it does not touch keeps its initializer. GoodsName, GoodsPrice and
 * Price1 each raise two notices per assignment, and each has a read-only formatted counterpart
 * with no setter of its own.
 */
namespace ZalroDex.Entity {
	using System;
	using System.Collections.Generic;
	using log4net;
	using System.Xml.Serialization;
	using System.Windows;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;

	/// <summary>
	/// Marks the type for runtime serialization. That kind of serializer walks every field and the
	/// base type, so ProductWarnInfo, productSpecInfo and NewClass must allow it as well, or
	/// serializing an instance with those members set will fail.
	/// </summary>
	[Serializable]
	public class productInfo:NewClass {
		/// <summary>
		/// Starts null, and none of the constructors sets it, so code reading through PWInfo must
		/// first check that something has assigned it.
		/// </summary>
		private ProductWarnInfo _PWInfo;
		public virtual ProductWarnInfo PWInfo { 
			get { return _PWInfo; }
			set { 
				_PWInfo = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956415343));
			}
		}

		/// <summary>
		/// Starts false and is never read from JSON, so it changes only when code assigns it. This
		/// makes it UI or session state rather than stored product data.
		/// </summary>
		private bool _IsCSelected;
		public virtual bool IsCSelected {
			get { return _IsCSelected; }
			set {
				_IsCSelected = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -622944002));
			}
		}

		/// <summary>
		/// Starts null and no constructor fills it. Replacing the whole list goes through this
		/// setter and notifies, but adding or removing items in the existing list does not pass
		/// through here and raises nothing.
		/// </summary>
		private List<productSpecInfo> _prodSpecList;
		/// <summary>
		/// 特征规格列表对象
		/// </summary>
		public virtual List<productSpecInfo> prodSpecList {
			get { return _prodSpecList; }
			set { 
				_prodSpecList = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1470947981 + -148398779) ^ -1619152286));
			}
		}
		/// <summary>
		/// 待配数量
		/// </summary>
		private decimal _leftOqty = 0;
		/// <summary>
		/// Starts at 0 and is never set from JSON, so a product built from a JObject always begins
		/// with nothing pending here.
		/// </summary>
		public virtual decimal leftOqty { 
			get { return _leftOqty; }
			set { 
				_leftOqty = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-322483279 ^ -322954367));
			}
		}
		/// <summary>
		/// 是否起菜
		/// </summary>
		private bool _IsGQ = false;
		/// <summary>
		/// Like IsSelected below, this flag is never read by any constructor and keeps false until
		/// code assigns it.
		/// </summary>
		public virtual bool IsGQ { 
			get { return _IsGQ; }
			set { 
				_IsGQ = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1972094571));
			}
		}
		/// <summary>
		/// 是否选中
		/// </summary>
		private bool _IsSelected = false;
		public virtual bool IsSelected { 
			get { return _IsSelected; }
			set { 
				_IsSelected = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2123160014 ^ -778929430 ^ 1357346586));
			}
		}

		/// <summary>
		/// Starts null and is not filled by the JSON constructor, which fills Name instead.
		/// GoodsName therefore stays null, and so does FormatGoodsName, until code assigns it.
		/// </summary>
		private string _GoodsName;
		public virtual string GoodsName {
			get { return _GoodsName; }
			set { 
				_GoodsName = value;
				// Two notices go out for each assignment, each with its own lookup key.
				// FormatGoodsName has no setter, and no other setter in this class writes
				// _GoodsName, so a listener on the formatted value can learn of a change only from
				// a notice raised here.
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1995282544 ^ -1995083930));
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1995282544 ^ -1995084132));
			}
		}
		/// <summary>
		/// Starts at 0 and is never read from JSON. Assigning it does not touch GoodsPrice, and
		/// assigning GoodsPrice does not touch this, so keeping the two in step is the caller's
		/// job.
		/// </summary>
		private decimal _GoodsPriceOrg = 0;

		public virtual decimal GoodsPriceOrg {
			get { return _GoodsPriceOrg; }
			set {
				_GoodsPriceOrg = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877902487));
			}
		}

		private decimal _GoodsPrice = 0;

		public virtual decimal GoodsPrice {
			get { return _GoodsPrice; }
			set { 
				_GoodsPrice = value;
				// Like GoodsName, this raises two notices with different lookup keys.
				// FormatGodosPrice reads _GoodsPrice directly, so it always reflects the last
				// value assigned here.
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1995282544 ^ -1995084122));
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -366474897));
				
			}
		}

		/// <summary>
		/// Formats the backing field with a format string taken from the lookup.
		/// decimal.ToString(string) uses the current culture, so the decimal separator in the
		/// result follows the machine's regional settings. With the default of 0, this formats zero
		/// rather than returning an empty string.
		/// </summary>
		public virtual string FormatGodosPrice {
			get {
				return _GoodsPrice.ToString(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(783437531 ^ 783632201));
			}
		}


		/// <summary>
		/// Returns the backing field as is, with no fallback, so it is null whenever GoodsName has
		/// not been assigned.
		/// </summary>
		public virtual string FormatGoodsName {
			get { 
				return _GoodsName;
			}
		}




		private long _ID;


		/// <summary>
		/// The JSON constructor reads this key without a null guard, so every JObject passed to it
		/// must carry the key, or the call on the missing token throws before any other field is
		/// read.
		/// </summary>
		public virtual long ID {
			get { return _ID; }
			set { 
				_ID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1548958500 ^ -1549025232));
			}
		}

		/// <summary>
		/// Starts at 0. The JSON constructor converts the token to int and widens it to long, so a
		/// JSON value outside the int range fails to convert even though the property could hold
		/// it.
		/// </summary>
		private long _SPID=0;


		public virtual long SPID {
			get { return _SPID; }
			set { 
				_SPID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-499796386 ^ -499993952));
			}
		}


		/// <summary>
		/// Starts as an empty string, unlike TM and Name, which start null. The JSON constructor
		/// overwrites it whenever the key exists, even when the value is blank.
		/// </summary>
		private string _Code = "";

		public virtual string Code {
			get { return _Code; }
			set { 
				_Code = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(493905581 ^ 494308261));
			}
		}
		private string _TM;

		/// <summary>
		/// Starts null, so when the JSON key is absent this stays null rather than empty, and
		/// callers that compare it must allow for null.
		/// </summary>
		public virtual string TM {
			get { return _TM; }
			set { 
				_TM = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1028686033 << 4 ^ 720412836));
			}
		}

		private string _Name;

		/// <summary>
		/// Starts null and is replaced from JSON whenever the key exists. A JSON null token turns
		/// into an empty string here, because JValue.ToString returns empty text for null.
		/// </summary>
		public virtual string Name {
			get { return _Name; }
			set { 
				_Name = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(245842632 ^ 245459326));
			}
		}

		private string _EName="";

		/// <summary>
		/// Starts empty and is copied from JSON with only a presence check, so a JSON null also
		/// produces an empty string rather than null.
		/// </summary>
		public virtual string EName {
			get { return _EName; }
			set { 
				_EName = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1619068812 ^ -1619400654));
			}
		}

		private string _Spell="";

		public virtual string Spell {
			get { return _Spell; }
			set { 
				_Spell = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511580470));
			}
		}

		private int _TypeID = 0;

		/// <summary>
		/// Starts at 0. The int constructor leaves 0 for any id that is zero or negative, and the
		/// JSON constructor leaves 0 when the key is missing or blank.
		/// </summary>
		public virtual int TypeID {
			get { return _TypeID; }
			set { 
				_TypeID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2005952033 ^ -2006412087));
			}
		}

		/// <summary>
		/// Unlike the other string fields, the initial value here comes from the lookup rather than
		/// being empty. A JObject holding the key with a blank value overwrites it with that blank
		/// text, because the JSON read checks only that the key is present.
		/// </summary>
		private string _UnitName = B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670680701);

		public virtual string UnitName {
			get { return _UnitName; }
			set { 
				_UnitName = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1052746822 ^ 1052285322));
			}
		}

		private decimal _Price1 = 0;

		public virtual decimal Price1 {
			get { return _Price1; }
			set { 
				_Price1 = value;
				// Raises two notices, with separate lookup keys. FormatPrice1 reads _Price1 and
				// has no setter, so a refresh of the formatted value can only come from here.
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357754279));
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1752539932 ^ -1752363378));
			}
		}

		/// <summary>
		/// Joins a prefix string and a formatted number, both produced by separate lookup calls.
		/// The number uses the current culture's separators. For example, with Price1 at 0 the
		/// result is the prefix followed by zero in that format, never an empty string.
		/// </summary>
		public virtual string FormatPrice1 {
			get {
				return B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1827200324 ^ -1827438419) + _Price1.ToString(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-322483279 ^ -322954953));
			}
		}

		/// <summary>
		/// Starts at 0 and is read from JSON only when the key is present and its text is not
		/// blank, so a blank value leaves 0 rather than failing to convert.
		/// </summary>
		private decimal _MPrice1 = 0;

		public virtual decimal MPrice1 {
			get { return _MPrice1; }
			set { 
				_MPrice1 = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(897941220 ^ 897723518));
			}
		}

		private int _LowFlag = 0;

		/// <summary>
		/// This and the following integer flags are copied from JSON only when their text is
		/// non-blank. A missing or empty key keeps the default shown on each field.
		/// </summary>
		public virtual int LowFlag {
			get { return _LowFlag; }
			set { 
				_LowFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1759092418 << 4 ^ 1918976332));
			}
		}
		private int _ServiceFlag = 0;

		public virtual int ServiceFlag {
			get { return _ServiceFlag; }
			set { 
				_ServiceFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1526653169 ^ 1526313551));
			}
		}
		private int _StopFlag = 0;


		public virtual int StopFlag {
			get { return _StopFlag; }
			set { 
				_StopFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(258866693 ^ -2012454401 ^ -2023288588));
			}
		}
		/// <summary>
		/// Unlike the neighbouring flags, this one starts at 1. A product built without JSON, or
		/// from JSON lacking this key or holding a blank value for it, carries 1, not 0.
		/// </summary>
		private int _DscFlag = 1;


		public virtual int DscFlag {
			get { return _DscFlag; }
			set { 
				_DscFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1971996589));
			}
		}
		private int _EditNumFlag = 0;

		public virtual int EditNumFlag {
			get { return _EditNumFlag; }
			set { 
				_EditNumFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275328417));
			}
		}
		private int _SuitFlag = 0;

		public virtual int SuitFlag {
			get { return _SuitFlag; }
			set { 
				_SuitFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1237288466 ^ -1236863328));
			}
		}
		private int _ZfFlag = 0;

		public virtual int ZfFlag {
			get { return _ZfFlag; }
			set { 
				_ZfFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48407941));
			}
		}
		private int _CurFlag = 0;

		public virtual int CurFlag {
			get { return _CurFlag; }
			set { 
				_CurFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1245345175 << 5 ^ 1195916674));
			}
		}



		private decimal _Cost = 0;

		/// <summary>
		/// Starts at 0. The JSON constructor converts it with ToObject&lt;decimal&gt;, so text that
		/// is present and non-blank but not numeric makes the constructor throw, not skip.
		/// </summary>
		public virtual decimal Cost {
			get { return _Cost; }
			set { 
				_Cost = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-595522639 ^ -595175079));
			}
		}
		private int _SaleDuctType = 0;

		/// <summary>
		/// 销售抵扣 0取品牌 1全部积分 2按金额 3按百分比
		/// </summary>
		public virtual int SaleDuctType {
			get { return _SaleDuctType; }
			set { 
				_SaleDuctType = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1730708764 ^ -2123649635 ^ -431719819));
			}
		}
		private decimal _SaleDuctAmt = 0;

		public virtual decimal SaleDuctAmt {
			get { return _SaleDuctAmt; }
			set { 
				_SaleDuctAmt = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2113564 - 1349080554) ^ -1347307230));
			}
		}
		private int _ToGoDuctType = 0;

		/// <summary>
		/// 外卖抵扣 0取品牌 1全部积分 2按金额 3按百分比
		/// </summary>
		public virtual int ToGoDuctType {
			get { return _ToGoDuctType; }
			set { 
				_ToGoDuctType = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-205728044 ^ -205814274));
			}
		}
		private decimal _ToGoDuctAmt = 0;

		public virtual decimal ToGoDuctAmt {
			get { return _ToGoDuctAmt; }
			set { 
				_ToGoDuctAmt = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1171221285 << 6 ^ 1943902726));
			}
		}
		/// <summary>
		/// Starts at -1 rather than 0, and -1 survives the JSON constructor whenever the key is
		/// missing or blank. Zero therefore means an id that was actually supplied.
		/// </summary>
		private int _OperID = -1;

		public virtual int OperID {
			get { return _OperID; }
			set { 
				_OperID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731448914));
			}
		}
		private Nullable<DateTime> _UpdateTime;

		/// <summary>
		/// Null until assigned. The JSON constructor sets it only when the key holds non-blank
		/// text, so null means no time was supplied.
		/// </summary>
		public virtual Nullable<DateTime> UpdateTime {
			get { return _UpdateTime; }
			set { 
				_UpdateTime = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2082827164 ^ 1635740240 ^ -492638788));
			}
		}
		private string _ImageURL;

		/// <summary>
		/// Starts null and is overwritten from JSON whenever the key exists. A JSON null becomes an
		/// empty string, so callers should test for both null and empty.
		/// </summary>
		public virtual string ImageURL {
			get { return _ImageURL; }
			set { 
				_ImageURL = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-139142657 + 299401010) ^ 160060507));
			}
		}
		private int _Status = 1;

		/// <summary>
		/// Starts at 1, so a product without a JSON status, or with a blank one, carries 1 rather
		/// than 0.
		/// </summary>
		public virtual int Status {
			get { return _Status; }
			set { 
				_Status = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1987583447 ^ 1988029385));
			}
		}

		/// <summary>
		/// 0 未更新 1已更新 用于POS前端，手表前端等产品更新判断
		/// </summary>
		private int _AppUpdateFlag = 0;

		/// <summary>
		/// Never read by any constructor, so a product built from JSON always starts with 0 here
		/// until code assigns it.
		/// </summary>
		public virtual int AppUpdateFlag {
			get { return _AppUpdateFlag; }
			set { 
				_AppUpdateFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(47748840 ^ 48203728));
			}
		}
		private int _SpecID = 0;

		/// <summary>
		/// Starts at 0 and is not filled from JSON. SpecPrice1 and SpecMPrice1 below are also left
		/// to code that assigns them directly.
		/// </summary>
		public virtual int SpecID {
			get { return _SpecID; }
			set { 
				_SpecID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537107863));
			}
		}
		private int _PrintFlag = 1;

		/// <summary>
		/// Starts at 1 rather than 0, so products built from JSON without this key keep the value
		/// 1.
		/// </summary>
		public virtual int PrintFlag {
			get { return _PrintFlag; }
			set { 
				_PrintFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1465673322 ^ -1465529866));
			}
		}
		private int _LabelFlag = 0;

		public virtual int LabelFlag {
			get { return _LabelFlag; }
			set { 
				_LabelFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537204777));
			}
		}
		private int _ShowFontSize = 16;

		/// <summary>
		/// Starts at 16 and is never read from JSON, so every product shows 16 unless code changes
		/// it.
		/// </summary>
		public virtual int ShowFontSize {
			get { return _ShowFontSize; }
			set { 
				_ShowFontSize = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731431470));
			}
		}


		private int _iSort = 0;

		/// <summary>
		/// This and iSort2 start at 0 and are not read from JSON. Products built from JSON all
		/// share the same sort values until code assigns them.
		/// </summary>
		public virtual int iSort {
			get { return _iSort; }
			set { 
				_iSort = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926252814));
			}
		}

		private int _iSort2 = 0;

		public virtual int iSort2 {
			get { return _iSort2; }
			set { 
				_iSort2 = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1393908339 ^ -342608648 ^ 1199162111));
			}
		}

		private int _StockFlag = 0;

		/// <summary>
		/// Starts at 0 and is copied from JSON only when its text is non-blank.
		/// </summary>
		public virtual int StockFlag {
			get { return _StockFlag; }
			set { 
				_StockFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1927668741 ^ 1927460767));
			}
		}

		private long _MaterialID = 0;

		/// <summary>
		/// Read from JSON with ToObject&lt;long&gt;, so, unlike SPID, the full long range converts.
		/// </summary>
		public virtual long MaterialID {
			get { return _MaterialID; }
			set { 
				_MaterialID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1547282068 + -739177282) ^ 808313058));
			}
		}

		private string _MaterialName = "";

		/// <summary>
		/// Starts empty and takes any present JSON value, including blank text.
		/// </summary>
		public virtual string MaterialName {
			get { return _MaterialName; }
			set { 
				_MaterialName = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427406720));
			}
		}

		private decimal _SpecPrice1 = 0;

		public virtual decimal SpecPrice1 {
			get { return _SpecPrice1; }
			set { 
				_SpecPrice1 = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511580302));
			}
		}
		private decimal _SpecMPrice1 = 0;

		public virtual decimal SpecMPrice1 {
			get { return _SpecMPrice1; }
			set { 
				_SpecMPrice1 = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1447002794)) ^ 1446564182));
			}
		}
		private int _servetype = 0;

		/// <summary>
		/// Starts at 0. The JSON read has its own fallback to 0 when its token is null.
		/// </summary>
		public virtual int servetype {
			get { return _servetype; }
			set { 
				_servetype = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-221757819 ^ 221645306));
			}
		}

		private decimal _serveamt = 0;

		/// <summary>
		/// Starts at 0. When the JSON token is blank, the constructor converts a fallback string
		/// from the lookup instead of leaving this at 0.
		/// </summary>
		public virtual decimal serveamt {
			get { return _serveamt; }
			set { 
				_serveamt = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(194991111 ^ 194944145));
			}
		}
		private int _TPDishFlag = 0;

		/// <summary>
		/// This, FDID and ZDID start at 0 and are never read by any constructor.
		/// </summary>
		public virtual int TPDishFlag {
			get { return _TPDishFlag; }
			set { 
				_TPDishFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099672092));
			}
		}

		private int _FDID = 0;

		public virtual int FDID {
			get { return _FDID; }
			set { 
				_FDID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(797571752 ^ 797623162));
			}
		}
		private int _ZDID = 0;

		public virtual int ZDID {
			get { return _ZDID; }
			set { 
				_ZDID = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1245345175 << 5 ^ 1196263602));
			}
		}
		private decimal _StockQty = Decimal.One;

		/// <summary>
		/// Starts at one rather than zero. The JSON constructor can assign it in two separate
		/// places, and the later assignment wins.
		/// </summary>
		public virtual decimal StockQty {
			get { return _StockQty; }
			set { 
				_StockQty = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-205728044 ^ -205815102));
			}
		}

		private int _ScanFlag = 1;

		/// <summary>
		/// Starts at 1. Like the other flags here, it is copied from JSON only when its text is
		/// non-blank.
		/// </summary>
		public virtual int ScanFlag {
			get { return _ScanFlag; }
			set {
				_ScanFlag = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956786238));
			}
		}
		private string _helpcode = "";

		/// <summary>
		/// Starts empty and is copied from JSON whenever the key exists, even when the value is
		/// blank.
		/// </summary>
		public virtual string helpcode {
			get { return _helpcode; }
			set {
				_helpcode = value;
				NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558744495));
			}
		}

		private string _needconfirm = "";

        /// <summary>
        /// Held as a string, not an int, so code must compare it with text values. The JSON
        /// constructor copies whatever text the token holds, with no check against the two
        /// documented values.
        /// </summary>
        public virtual string needconfirm {//0无需确认 1必须确认
            get { return _needconfirm; }
            set
            {
                _needconfirm = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572381729));
            }
        }

        private int _PointFlag = 1;

        /// <summary>
        /// Starts at 1, so a product whose JSON omits this key, or leaves it blank, carries 1.
        /// </summary>
        public virtual int PointFlag {//0无积分 1有积分
            get { return _PointFlag; }
            set
            {
                _PointFlag = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(846165523 ^ 845707583));
            }
        }
       
         
        private int _minsaleflag = 1;

        /// <summary>
        /// Defaults to 1, and JSON overwrites it only with non-blank text.
        /// </summary>
        public virtual int minsaleflag {//0可低于最低售价 1不允许低于
            get { return _minsaleflag; }
            set
            {
                _minsaleflag = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301706853));
            }
        }
        private int _presentflag = 1;

        /// <summary>
        /// Starts at 1 and follows the same JSON rule as the flags above.
        /// </summary>
        public virtual int presentflag {//0不允许赠菜 1允许赠菜
            get { return _presentflag; }
            set
            {
                _presentflag = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 967942296));
            }
        }

		/// <summary>
		/// Sets nothing, so every property keeps its field initializer. The reference-type values
		/// that start null, such as Name, TM, PWInfo and prodSpecList, stay null.
		/// </summary>
		public productInfo() { 
			
		}

		public productInfo(int typeid) {
			// A zero or negative typeid is ignored and TypeID stays at 0. For example,
			// productInfo(5) sets 5, while productInfo(-1) leaves 0. Because the setter is
			// virtual, a subclass override runs here before the subclass's own constructor body.
			if (typeid>0) {
				TypeID = typeid;
			}
		}

		/// <summary>
		/// Fills properties through their setters, so a notice is raised for each value copied. The
		/// JObject indexer returns null for an absent key, so most reads are guarded. Each guard
		/// and the read it protects compute their keys with separate lookup calls.
		/// </summary>
		public productInfo(JObject item) {
            // Read first and without a guard, so a JObject missing this key throws here before any
            // other property is copied.
            ID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(47748840 ^ 47745296)].ToObject<long>();

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-473971603 ^ -473965101)]!=null) {

				// Converted as int even though SPID is a long, so the JSON number must fit in an
				// int.
				SPID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670381739)].ToObject<int>();
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275758663)]!=null) {
				// String fields check only for the key's presence. ToString on a JSON null token
				// yields an empty string, so Code can become empty but not null here.
				Code= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1446293685 ^ 1446292583)].ToString();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74109291)]!=null) {
				TM= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(553515579 + 1642175732) ^ -2099723515)].ToString();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956744211)]!=null) {
				Name= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(730917450 ^ 730908530)].ToString();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170225608)]!=null) {
				EName= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-79274683 ^ -2018818130 ^ 2095730393)].ToString();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1548958500 ^ -1549037412)]!=null) {
				Spell= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1223298926 ^ 1223514926)].ToString();
			}
			// The whitespace test keeps blank values away from ToObject<int>, which cannot convert
			// empty text. A JSON null token also prints as empty text and is skipped by this test,
			// so TypeID stays 0.
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099320156)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1231295656 ^ 616302344 ^ 1843153882)].ToString())) {
				TypeID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(821117701 ^ 821369727)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099386736)] !=null) {
				// Unlike the numeric fields, this copies blank text too and replaces the
				// initializer's value with it.
				UnitName= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447511438)].ToString();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-499796386 ^ -499981764)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1927668741 ^ 1927458919)].ToString())) {
				// This and the following numeric and flag reads all follow the same rule. A
				// missing key, an empty string or a JSON null keeps the field's default, while
				// non-numeric text throws from ToObject.
				Price1= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731431212)].ToObject<decimal>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1827200324 ^ -1827637559)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099386708)].ToString())) {
				MPrice1 = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926251012)].ToObject<decimal>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1759092418 << 4 ^ 1918977892)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(730917450 ^ 731365070)].ToString())) {
				LowFlag  = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503799234)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(272304374 + -1430059478) ^ -1157807680)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(493905581 ^ 494086221)].ToString())) {
				ServiceFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-499796386 ^ -499713858)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1893371979 ^ 1893565375)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 968339892)].ToString())) {
				StopFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670843105)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2113564 - 1349080554) ^ -1347305820)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(356217232)) ^ -356263194)].ToString())) {
				DscFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877914049)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1927668741 ^ 1927458989)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(919037772 ^ 918565860)].ToString())) {
				EditNumFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301685135)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502) ^ 2131858544)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(821117701 ^ 821434311)].ToString())) {
				SuitFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-139142657 + 299401010) ^ 160042483)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-595522639 ^ -595191809)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(783437531 ^ 783635093)].ToString())) {
				ZfFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-7400616 ^ -7860458)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537096075)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1219561468 ^ -1219908398)].ToString())) {
				CurFlag= item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-84318665 ^ 569175192 ^ -619520391)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1231295656 ^ 616302344 ^ 1843349320)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297478828)].ToString())) {
				Cost = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-346378035 ^ -346168283)].ToObject<decimal>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(356217232)) ^ -356263292)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-148279062 ^ 514179842 ^ -376707300)].ToString())) {
				SaleDuctType = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-231619338 - -573989263) ^ 342848113)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1788918407 ^ -1239425108 ^ -591908805)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(438055886 ^ 438003422)].ToString())) {
				SaleDuctAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1028686033 << 4 ^ 720414688)].ToObject<decimal>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967139017 ^ 966921186)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(797571752 ^ 797880194)].ToString())) {
				ToGoDuctType = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(931777023 ^ 932093141)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906493273)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-899077481 ^ -898727983)].ToString())) {
				ToGoDuctAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(356217232)) ^ -356263114)].ToObject<decimal>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502) ^ 2132203896)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731511940)].ToString())) {
				OperID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2113564 - 1349080554) ^ -1346964488)].ToObject<int>();
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1932186767 ^ 1932184147)]!=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-7400616 ^ -7402108)].ToString())) {
				// Convert.ToDateTime parses the token's text using the current culture, so the
				// same JSON text can parse differently on machines with different date formats,
				// and text it cannot parse throws.
				UpdateTime = Convert.ToDateTime(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1726033777)) ^ 1726034349)].ToString());
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1657744694 ^ -1657305174)]!=null) {
				// Copies the value whenever the key exists, so a JSON null leaves an empty string
				// rather than null.
				ImageURL = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1223298926 ^ 1223514638)].ToString();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357556173)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906682261)].ToString())) {
				Status = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-91352728 + 1410979662) ^ 1319621436)].ToObject<int>();
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1257003718 ^ -1095951098 ^ 196734280)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956742852)].ToString())) {
				PrintFlag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-665091925 ^ -665004577)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-665091925 ^ -665004767)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-84318665 ^ 569175192 ^ -619520219)].ToString())) {
				LabelFlag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(493905581 ^ 494351143)].ToObject<int>();
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(853602643 ^ 854041843)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537095933)].ToString())) {
				StockFlag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1893371979 ^ 1893582315)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-899077481 ^ -898847373)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906316795)].ToString())) {
				MaterialID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(730917450 ^ 731213230)].ToObject<long>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1357550151 ^ -1357760497)] != null) {
				MaterialName = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301684881)].ToString();
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297645764)] !=null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1470947981 + -148398779) ^ -1619299784)].ToString())) {
				// The ternary returns 0 when its own key lookup comes back null and otherwise
				// converts the token to int.
				servetype = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1393908339 ^ -342608648 ^ 1199528437)] == null ? 0 : item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1788918407 ^ -1239425108 ^ -591483477)].ToObject<int>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2080827907 ^ -2080842389)] != null) {
				// Blank text is replaced by a fallback string from the lookup before conversion.
				// Convert.ToDecimal parses with the current culture, so a value written with a
				// different decimal separator may parse wrongly or throw.
				serveamt = Convert.ToDecimal(string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(677100924 ^ -908260886 ^ -511214592)].ToString()) ? B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1827200324 ^ -1827192927) : item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906596489)].ToString());
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1391775453 - 215707134) ^ 1176118981)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297744478)].ToString())) {
				// This is the first of two guarded assignments to StockQty. If the later guard
				// also passes, its value overwrites this one.
				StockQty = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-74286402 ^ 74367835)].ToObject<decimal>();
			}
			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1536830355)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1497953819 ^ -1498132693)].ToString())) {
				ScanFlag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1791192739 ^ 967898168 ^ -1399905365)].ToObject<int>();
			}

			if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-979574087 ^ 979393372)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 878179661)].ToString())) {
				// Runs after the earlier StockQty read. When both guards pass, this value is the
				// one kept.
				StockQty = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546804865)].ToObject<decimal>();
			}

            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-245955654 ^ 246127669)] != null)
            {
                // helpcode and needconfirm check only that the key is present, so blank text is
                // copied as is.
                helpcode = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447260592)].ToString();
            }

            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-665091925 ^ -665264041)] != null)
            {
                needconfirm = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906766563)].ToString();
            }

            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1014093560 ^ 1014137016)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(778854616 ^ 779040408)].ToString()))
            {
                // The last three flags keep their default of 1 unless the JSON gives non-blank
                // text for them.
                PointFlag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(931777023 ^ 931831743)].ToObject<int>();
            }

            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(931777023 ^ 932103869)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1052746822 ^ 1052289796)].ToString()))
            {
                minsaleflag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1670387989)) ^ 1670846039)].ToObject<int>();
            }

            if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1393282815)) ^ 1393216551)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1827200324 ^ -1827266461)].ToString()))
            {
                presentflag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1393908339 ^ -342608648 ^ 1199543213)].ToObject<int>();
            }

		}
	}
}
