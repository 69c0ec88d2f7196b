/*
 * Holds one money range, from FromMoney to ToMoney, together with a recharge value and recharge
 * type, two long ids, an operator id, an update flag, a status and an update time. Each property
 * setter first stores the value in its backing field and then calls NotifyPropertyChanged from the
 * base class, passing a name produced by the lookup call. The setters make no equality check, so
 * assigning a value the property already holds still makes the call.
 */
using System;
using System.Runtime.CompilerServices;

namespace ZalroDex.Entity;

[Serializable]
public class memberReChargeScopeInfo : NewClass
{
	private int _id;

	private long _sid;

	private long _spid;

	private int _typeId;

	/// <summary>
	/// The setters accept any pair of bounds, and nothing here keeps FromMoney at or below ToMoney.
	/// </summary>
	private decimal _fromMoney;

	private decimal _toMoney;

	/// <summary>
	/// Starts at 1 rather than 0, so a new range carries recharge type 1 until ReChargeType is
	/// assigned.
	/// </summary>
	private int _reChargeType = 1;

	private decimal _reCharge;

	private string _memo;

	private int _operid;

	private int _appUpdateFlag;

	/// <summary>
	/// Starts at 1, so a newly created range has status 1 unless Status is set.
	/// </summary>
	private int _status = 1;

	/// <summary>
	/// The field is nullable but starts at DateTime.MinValue rather than null, so
	/// UpdateTime.HasValue is true on a fresh instance and only an explicit null assignment clears
	/// it.
	/// </summary>
	private DateTime? _updateTime = DateTime.MinValue;

	public virtual int ID
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
			// Store first, then notify: the field already holds the new value when
			// NotifyPropertyChanged runs, so any code that reads ID inside that call sees the new
			// value.
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1446293685 ^ 0x5633B459));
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
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x62F76A3B ^ 0x62F06ECF));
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
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x7F611B47 ^ 0xA496D93 ^ 0x752F722A));
		}
	}

	public virtual int TypeID
	{
		get
		{
			return _typeId;
		}
		set
		{
			_typeId = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x53371C7F ^ 0x53301169));
		}
	}

	public virtual decimal FromMoney
	{
		get
		{
			return _fromMoney;
		}
		set
		{
			_fromMoney = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1028686033 << 4 ^ 0x2AF0E9EC));
		}
	}

	public virtual decimal ToMoney
	{
		get
		{
			return _toMoney;
		}
		set
		{
			_toMoney = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x843ABBC9 ^ 0x843DA0FB));
		}
	}

	public virtual int ReChargeType
	{
		get
		{
			return _reChargeType;
		}
		set
		{
			_reChargeType = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x91445C4A ^ 0x9143470E));
		}
	}

	public virtual decimal ReCharge
	{
		get
		{
			return _reCharge;
		}
		set
		{
			_reCharge = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB4E775F ^ 0x870A97A8 ^ 0x8C42BF0F));
		}
	}

	public virtual string Memo
	{
		get
		{
			return _memo;
		}
		set
		{
			_memo = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xB799DC2C ^ 0xA796F033 ^ 0x100900F1));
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
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2139456128 ^ 0x7F829A64));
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
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x9169DA1 ^ 0x311F0A50 ^ 0x380E86C9));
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
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0x978DCD ^ 0x917BD3));
		}
	}

	public virtual DateTime? UpdateTime
	{
		get
		{
			return _updateTime;
		}
		set
		{
			_updateTime = value;
			NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(0xC9B0FBB5 ^ 0xC9B7E83D));
		}
	}
}
