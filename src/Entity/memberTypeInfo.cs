/*
 * Holds the settings of one member type, such as discount, amount limits, point and birthday
 * values, status and update time. Each setter stores its field and then calls
 * NotifyPropertyChanged with a name from the lookup call. Instances come from one of two
 * constructors. The parameterless one writes baseline values straight into the fields. The JObject
 * constructor runs the parameterless one first, then overwrites through the setters only those
 * properties whose keys it finds. As a result, JSON construction fires one notification for each
 * value it takes, while plain construction fires none.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Entity;

[Serializable]
public class memberTypeInfo : NewClass
{
	private int _id;

	private long _sid;

	private long _spid;

	private string _name;

	private int _prefeType;

	private int _discount;

	private int _displan;

	private decimal _appAmt;

	private decimal _rechargeAmt;

	/// <summary>
	/// _maxAmt and _cPoint are not assigned in the parameterless constructor, so both start at
	/// zero.
	/// </summary>
	private decimal _maxAmt;

	private int _zfflag;

	private int _amt;

	private int _point;

	private int _operid;

	private int _appUpdateFlag;

	private int _birthAmt;

	private int _birthPoint;

	private int _mustByCard;

	private int _status;

	/// <summary>
	/// Not assigned in either constructor's defaults, so it holds default(DateTime), which is
	/// DateTime.MinValue, until UpdateTime is set.
	/// </summary>
	private DateTime _updateTime;

	private int _cPoint;

	private int _cAmt;

	public virtual int ID
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
			// Setters store the field before they notify, so a handler reading the property during
			// NotifyPropertyChanged already sees the new value.
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x52D3D61B ^ 0x342BB2EF ^ 0x66FF6018));
		}
	}

	public virtual long SID
	{
		get
		{
			return _sid;
		}
		set
		{
			_sid = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x20FFFFFB ^ 0x620446FC ^ 0x42FCBDF3));
		}
	}

	public virtual long SPID
	{
		get
		{
			return _spid;
		}
		set
		{
			_spid = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x884F5D10 ^ 0x884859EE));
		}
	}

	public virtual string Name
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xA56F1CDD ^ 0xA569376B));
		}
	}

	public virtual int PrefeType
	{
		get
		{
			return _prefeType;
		}
		set
		{
			_prefeType = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB799DC2C ^ 0xA796F033 ^ 0x1008377F));
		}
	}

	public virtual int Discount
	{
		get
		{
			return _discount;
		}
		set
		{
			_discount = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x841C41E4 ^ 0x610EC990 ^ 0xE51582AE));
		}
	}

	public virtual int Displan
	{
		get
		{
			return _displan;
		}
		set
		{
			_displan = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xC56F5AD9 ^ 0xC56841AF));
		}
	}

	public virtual decimal AppAmt
	{
		get
		{
			return _appAmt;
		}
		set
		{
			_appAmt = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x765C140F ^ 0x765B0E07));
		}
	}

	public virtual decimal RechargeAmt
	{
		get
		{
			return _rechargeAmt;
		}
		set
		{
			_rechargeAmt = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 0x11BB645C));
		}
	}

	public virtual decimal MaxAmt
	{
		get
		{
			return _maxAmt;
		}
		set
		{
			_maxAmt = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xC755001D ^ 0xC7521B95));
		}
	}

	public virtual int Zfflag
	{
		get
		{
			return _zfflag;
		}
		set
		{
			_zfflag = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xA92A5AD8 ^ 0x54216432 ^ 0xFD0C2572));
		}
	}

	public virtual int Amt
	{
		get
		{
			return _amt;
		}
		set
		{
			_amt = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-515757550 >> 5 ^ -0xF2EB5E));
		}
	}

	public virtual int Point
	{
		get
		{
			return _point;
		}
		set
		{
			_point = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x2E67D7D8 ^ 0x2E60CC70));
		}
	}

	public virtual int Operid
	{
		get
		{
			return _operid;
		}
		set
		{
			_operid = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x21E0301D ^ 0x21E728F9));
		}
	}

	public virtual int AppUpdateFlag
	{
		get
		{
			return _appUpdateFlag;
		}
		set
		{
			_appUpdateFlag = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x7F611B47 ^ 0xA496D93 ^ 0x752F67EC));
		}
	}

	public virtual int BirthAmt
	{
		get
		{
			return _birthAmt;
		}
		set
		{
			_birthAmt = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xDF694E1D ^ 0xDF6E55AB));
		}
	}

	public virtual int BirthPoint
	{
		get
		{
			return _birthPoint;
		}
		set
		{
			_birthPoint = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xF398E51C ^ 0xF39FFED6));
		}
	}

	public virtual int MustByCard
	{
		get
		{
			return _mustByCard;
		}
		set
		{
			_mustByCard = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xFADE311C ^ 0x21F7A2BC ^ 0xDB2E8842));
		}
	}

	public virtual int Status
	{
		get
		{
			return _status;
		}
		set
		{
			_status = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x7ADFB458 ^ 0x7AD94246));
		}
	}

	public virtual DateTime UpdateTime
	{
		get
		{
			return _updateTime;
		}
		set
		{
			_updateTime = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE2508A3A ^ 0xE25799B2));
		}
	}

	public virtual int CPoint
	{
		get
		{
			return _cPoint;
		}
		set
		{
			_cPoint = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xCCAB0DC9 ^ 0xCCAC1633));
		}
	}

	public virtual int CAmt
	{
		get
		{
			return _cAmt;
		}
		set
		{
			_cAmt = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1526653169 ^ 0x5AF9FCFB));
		}
	}

	/// <summary>
	/// Writes the backing fields directly instead of going through the properties, so no
	/// NotifyPropertyChanged call happens here. Most values start at zero or null. _discount starts
	/// at 100, and _point, _status and _cAmt start at 1; these are the values the JSON constructor
	/// keeps for any key it skips.
	/// </summary>
	public memberTypeInfo()
	{
		_id = 0;
		_sid = 0L;
		_spid = 0L;
		_name = null;
		_prefeType = 0;
		_discount = 100;
		_displan = 0;
		_appAmt = 0m;
		_rechargeAmt = 0m;
		_zfflag = 0;
		_amt = 0;
		_point = 1;
		_operid = 0;
		_appUpdateFlag = 0;
		_birthAmt = 0;
		_birthPoint = 0;
		_mustByCard = 0;
		_status = 1;
		_cAmt = 1;
	}

	/// <summary>
	/// Chaining to this() first is what gives every property missing from the JSON its baseline
	/// value. AppUpdateFlag and MustByCard are never read from the JSON, so after this constructor
	/// they are always 0.
	/// </summary>
	public memberTypeInfo(JObject item)
		: this()
	{
		// ID is the only read with no presence check. If the key is absent, the indexer returns
		// null and calling ToObject on it throws, so the input must carry this key.
		ID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x497AD198 ^ 0x2451BA30 ^ 0x6D2B7450)].ToObject<int>();
		// SID, SPID and Name only check that the key exists, so a blank value still reaches the
		// conversion or assignment.
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE2508A9E ^ 0xE250932A)] != null)
		{
			SID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE2508A3A ^ 0xE250938E)].ToObject<long>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1446293685 ^ 0x5634A90B)] != null)
		{
			SPID = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x60730C95 ^ 0x747636FF ^ 0x140523D4)].ToObject<long>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x1AF28933 ^ 0x1AF2A40B)] != null)
		{
			// For a JSON string value, ToString on the token yields the bare text without quotes.
			Name = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x3897554E ^ 0x38977876)].ToString();
		}
		// From here on, each key is read only when it is present and its text is not blank. A
		// value of "" or of spaces therefore leaves the default in place; for example, Discount
		// stays 100 when its value is "". A JSON null also counts as blank, because its token's
		// ToString is empty.
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x3295F4C3 ^ 0x3292E8D5)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x8C29E342 ^ 0x8C2EFF54)].ToString()))
		{
			PrefeType = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x814200A0 ^ 0x753F9FF6 ^ 0xF47A8340)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x561A03E4 ^ 0x561A1F4E)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE2508A68 ^ 0xE25096C2)].ToString()))
		{
			Discount = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x814200ED ^ 0x753F8158 ^ 0xF47D9D1F)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x4E936F5D ^ 0x4E947371)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE2508A9E ^ 0xE25796B2)].ToString()))
		{
			Displan = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x30E29FE7 ^ 0x30E583CB)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x1758895C ^ 0x175CD1B2)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x984319F1 ^ 0x9847411F)].ToString()))
		{
			// ToObject<decimal> accepts numeric tokens and numeric text; text that is not a number
			// makes it throw.
			AppAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x764AC255 ^ 0x94A41C07 ^ 0xE2EA86BC)].ToObject<decimal>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xF7291498 ^ 0xF72D4C66)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB1A94D01 ^ 0xB1AD15FF)].ToString()))
		{
			RechargeAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x2314C847 ^ 0x231090B9)].ToObject<decimal>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xD90F0EE ^ 0xD97ECD0)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB9BF0C7B ^ 0xB9B81045)].ToString()))
		{
			MaxAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x89E99F84 ^ 0x89EE83BA)].ToObject<decimal>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xEABAC3D3 ^ 0xEABDDF9D)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xDF0B3EE5 ^ 0xDF0C22AB)].ToString()))
		{
			Zfflag = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB6B503B3 ^ 0xB6B21FFD)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x376AA2DA ^ 0x376EA3F6)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xDED3DF8B ^ 0xDED7DEA7)].ToString()))
		{
			Amt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x41C45CA3 ^ 0x554CBBFB ^ 0x148CE674)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x21781EAE ^ 0x217C7CC4)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xDED3DEAF ^ 0xDED7BCC5)].ToString()))
		{
			// With no usable key, Point keeps 1 from the parameterless constructor rather than 0.
			Point = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x8BFBC9B ^ 0xC9A7F77B ^ 0xC11C298A)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE2508A3F ^ 0xE25093F5)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x269F4EC5 ^ 0x269F570F)].ToString()))
		{
			Operid = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xCDD9ADC ^ 0xCDD8316)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 0x56470D9E)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x2F351BA1 ^ 0x2F3207FF)].ToString()))
		{
			BirthAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x2F452983 ^ 0x2F4235DD)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x30C29DE3 ^ 0x30C58191)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xDE580339 ^ 0xDE5F1F4B)].ToString()))
		{
			BirthPoint = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB6B505FC ^ 0xB6B2198E)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x15D6F15C ^ 0x8A21AA59 ^ 0x9FF745D9)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x8C29E342 ^ 0x8C29FD9E)].ToString()))
		{
			// The value is read as text and parsed with Convert.ToDateTime, which follows the
			// current culture's date rules and throws FormatException on text it cannot parse.
			UpdateTime = Convert.ToDateTime(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x559FC519 ^ 0x955FD0CC ^ 0xC0C00B09)].ToString());
		}
		// This guard uses IsNullOrEmpty instead of IsNullOrWhiteSpace, so a value made only of
		// spaces is not skipped here and goes on to ToObject<int>.
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xE16373D5 ^ 0xE163485F)] != null && !string.IsNullOrEmpty(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x8A96916B ^ 0xEB4392A4 ^ 0x61D53845)].ToString()))
		{
			Status = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xCDD9AC2 ^ 0xCDDA148)].ToObject<int>();
		}
		// When this key is missing or blank, CAmt keeps 1 from the parameterless constructor,
		// while CPoint below falls back to 0.
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x2BEDD417 ^ 0x2BEAC89D)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x235F049 ^ 0x9E493093 ^ 0x9C7BDC50)].ToString()))
		{
			CAmt = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x4E1EC3BE ^ 0xCE66FBAC ^ 0x807F2498)].ToObject<int>();
		}
		if (item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xA22776A6 ^ 0xA2206A30)] != null && !string.IsNullOrWhiteSpace(item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xCAEB54C7 ^ 0xCAEC4851)].ToString()))
		{
			// CPoint is the last assignment, and any exception thrown by an earlier conversion
			// stops the constructor before it reaches here.
			CPoint = item[B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x4E936592 ^ 0x4E947904)].ToObject<int>();
		}
	}
}
