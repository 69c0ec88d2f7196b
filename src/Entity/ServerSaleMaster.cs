/*
 * Holds one sale bill's header values as properties whose setters each store a value and then call
 * the inherited NotifyPropertyChanged with that property's name. Most fields start at zero, null
 * or DateTime.MinValue, while Status, SaleType and BillType start at 1 and TakeOutOrder starts
 * empty. Two read-only properties, ReportTotaAmt and ReportTotalDscAmt, derive report totals from
 * the stored amounts on every read and have no setter or notification of their own. Three lists
 * attach detail, memo and pay-way records and start out null.
 */
using System;
using System.Collections.Generic;
namespace ZalroDex.Entity {
/// <summary>
///ServerSaleMaster对象
/// </summary>
[Serializable]
public class ServerSaleMaster:NewClass {
/// <summary>
/// Every property below uses the same pattern: a private field with an initial value, and a setter
/// that assigns it and then calls NotifyPropertyChanged with the property's name as a string
/// literal. The call is made even when the new value equals the old one, and renaming a property
/// without changing its literal leaves the notification under the old name.
/// </summary>
private long _id=0;

public virtual long ID
{
get{ return _id; }
set{_id=value;
NotifyPropertyChanged("ID");
}}

private long _sid=0;

public virtual long SID
{
get{ return _sid; }
set{_sid=value;
NotifyPropertyChanged("SID");
}}

private long _spid=0;

public virtual long SPID
{
get{ return _spid; }
set{_spid=value;
NotifyPropertyChanged("SPID");
}}

private string _billNo=null;

public virtual string BillNo
{
get{ return _billNo; }
set{_billNo=value;
NotifyPropertyChanged("BillNo");
}}

private int _payID=0;

public virtual int PayID
{
get{ return _payID; }
set{_payID=value;
NotifyPropertyChanged("PayID");
}}

/// <summary>
/// TableID is nullable but starts at 0, not null, so a new instance already has a value; it reads
/// null only after null is assigned.
/// </summary>
private int? _tableID=0;

public virtual int? TableID
{
get{ return _tableID; }
set{_tableID=value;
NotifyPropertyChanged("TableID");
}}

private string _tableNo=null;

public virtual string TableNo
{
get{ return _tableNo; }
set{_tableNo=value;
NotifyPropertyChanged("TableNo");
}}

private int _personNum=0;

public virtual int PersonNum
{
get{ return _personNum; }
set{_personNum=value;
NotifyPropertyChanged("PersonNum");
}}

private int _operID=0;

public virtual int OperID
{
get{ return _operID; }
set{_operID=value;
NotifyPropertyChanged("OperID");
}}

/// <summary>
/// Amt starts at 0 and becomes null only by assignment; ReportTotaAmt returns 0 whenever it is
/// null, whatever AddAmt holds.
/// </summary>
private decimal? _amt=0;

public virtual decimal? Amt
{
get{ return _amt; }
set{_amt=value;
NotifyPropertyChanged("Amt");
}}

private decimal? _dscAmt=0;

public virtual decimal? DscAmt
{
get{ return _dscAmt; }
set{_dscAmt=value;
NotifyPropertyChanged("DscAmt");
}}

private decimal? _serviceAmt=0;

public virtual decimal? ServiceAmt
{
get{ return _serviceAmt; }
set{_serviceAmt=value;
NotifyPropertyChanged("ServiceAmt");
}}

private decimal? _otherAmt=0;

public virtual decimal? OtherAmt
{
get{ return _otherAmt; }
set{_otherAmt=value;
NotifyPropertyChanged("OtherAmt");
}}

private decimal? _rrAmt=0;

public virtual decimal? RRAmt
{
get{ return _rrAmt; }
set{_rrAmt=value;
NotifyPropertyChanged("RRAmt");
}}

private int _toGoFlag=0;

public virtual int ToGoFlag
{
get{ return _toGoFlag; }
set{_toGoFlag=value;
NotifyPropertyChanged("ToGoFlag");
}}

private string _toGoUser=null;

public virtual string ToGoUser
{
get{ return _toGoUser; }
set{_toGoUser=value;
NotifyPropertyChanged("ToGoUser");
}}

/// <summary>
/// The DateTime fields are not nullable and start at DateTime.MinValue, so comparing against
/// MinValue is the only way to tell that a time was never assigned.
/// </summary>
private DateTime _wDate=DateTime.MinValue;

public virtual DateTime WDate
{
get{ return _wDate; }
set{_wDate=value;
NotifyPropertyChanged("WDate");
}}

private int _memberID=0;

public virtual int MemberID
{
get{ return _memberID; }
set{_memberID=value;
NotifyPropertyChanged("MemberID");
}}

private DateTime _createTime=DateTime.MinValue;

public virtual DateTime CreateTime
{
get{ return _createTime; }
set{_createTime=value;
NotifyPropertyChanged("CreateTime");
}}

private int _upFlag=0;

public virtual int UPFlag
{
get{ return _upFlag; }
set{_upFlag=value;
NotifyPropertyChanged("UPFlag");
}}

private int _handOverFlag=0;

public virtual int HandOverFlag
{
get{ return _handOverFlag; }
set{_handOverFlag=value;
NotifyPropertyChanged("HandOverFlag");
}}

private string _machNo=null;

public virtual string MachNo
{
get{ return _machNo; }
set{_machNo=value;
NotifyPropertyChanged("MachNo");
}}

private DateTime _updateTime=DateTime.MinValue;

public virtual DateTime UpdateTime
{
get{ return _updateTime; }
set{_updateTime=value;
NotifyPropertyChanged("UpdateTime");
}}

private int _dscID=0;

public virtual int DscID
{
get{ return _dscID; }
set{_dscID=value;
NotifyPropertyChanged("DscID");
}}

private int _dscOperID=0;

public virtual int DscOperID
{
get{ return _dscOperID; }
set{_dscOperID=value;
NotifyPropertyChanged("DscOperID");
}}

private int _discount=0;

public virtual int Discount
{
get{ return _discount; }
set{_discount=value;
NotifyPropertyChanged("Discount");
}}

private int _suspendFlag=0;

public virtual int SuspendFlag
{
get{ return _suspendFlag; }
set{_suspendFlag=value;
NotifyPropertyChanged("SuspendFlag");
}}

/// <summary>
/// Status starts at 1 rather than 0, unlike the other int flags, so a new instance does not carry a
/// zero status.
/// </summary>
private int _status=1;

public virtual int Status
{
get{ return _status; }
set{_status=value;
NotifyPropertyChanged("Status");
}}

private DateTime _payTime=DateTime.MinValue;

public virtual DateTime PayTime
{
get{ return _payTime; }
set{_payTime=value;
NotifyPropertyChanged("PayTime");
}}

private decimal? _dueinAmt=0;

public virtual decimal? DueinAmt
{
get{ return _dueinAmt; }
set{_dueinAmt=value;
NotifyPropertyChanged("DueinAmt");
}}

private decimal? _changeAmt=0;

public virtual decimal? ChangeAmt
{
get{ return _changeAmt; }
set{_changeAmt=value;
NotifyPropertyChanged("ChangeAmt");
}}

private decimal? _presentAmt=0;

public virtual decimal? PresentAmt
{
get{ return _presentAmt; }
set{_presentAmt=value;
NotifyPropertyChanged("PresentAmt");
}}

/// <summary>
/// TotalDecAmount is a plain decimal, unlike the nullable DecAmt further down; ReportTotalDscAmt
/// counts neither of them.
/// </summary>
private decimal _totalDecAmount=0;

public virtual decimal TotalDecAmount
{
get{ return _totalDecAmount; }
set{_totalDecAmount=value;
NotifyPropertyChanged("TotalDecAmount");
}}

/// <summary>
/// AddAmt is not nullable and is used only by ReportTotaAmt, which adds it to Amt.
/// </summary>
private decimal _addAmt=0;

public virtual decimal AddAmt
{
get{ return _addAmt; }
set{_addAmt=value;
NotifyPropertyChanged("AddAmt");
}}

/// <summary>
/// Read-only and recomputed on every get; setting Amt or AddAmt notifies only under those names,
/// never under ReportTotaAmt.
/// </summary>
public virtual decimal ReportTotaAmt
{
// The null check covers _amt only. For example, Amt 100 and AddAmt 5 give 105, but Amt null and
// AddAmt 5 give 0 because the addition is skipped.
get{ return _amt==null? 0m : _amt.Value+_addAmt;}
}

/// <summary>
/// Sums the discount, present and other amounts, treating each null as zero, so the result is never
/// null; like ReportTotaAmt it has no setter and raises no notification.
/// </summary>
public virtual decimal ReportTotalDscAmt
{
get
{
// All three locals start at 0, so a null source field adds nothing instead of making the whole sum
// null.
decimal dscAmt = 0, presentAmt = 0, ruleAmt = 0;
if (_dscAmt != null)
{
dscAmt = _dscAmt.Value;
}
if (_presentAmt != null)
{
presentAmt = _presentAmt.Value;
}
if (_otherAmt != null)
{
// OtherAmt is read into a local named ruleAmt; only the local's name differs, and the value is
// used unchanged.
ruleAmt = _otherAmt.Value;
}
// Example: DscAmt 10, PresentAmt null and OtherAmt 3 give 10 + 0 + 3 = 13.
return dscAmt + presentAmt + ruleAmt;
}
}

private int _seq=0;

public virtual int Seq
{
get{ return _seq; }
set{_seq=value;
NotifyPropertyChanged("Seq");
}}

/// <summary>
/// SaleType starts at 1, like Status and BillType, rather than the 0 used by most int fields.
/// </summary>
private int _saleType=1;

public virtual int SaleType
{
get{ return _saleType; }
set{_saleType=value;
NotifyPropertyChanged("SaleType");
}}

private string _toGoInfo=null;

public virtual string ToGoInfo
{
get{ return _toGoInfo; }
set{_toGoInfo=value;
NotifyPropertyChanged("ToGoInfo");
}}

private int _takeOut=0;

public virtual int TakeOut
{
get{ return _takeOut; }
set{_takeOut=value;
NotifyPropertyChanged("TakeOut");
}}

/// <summary>
/// TakeOutOrder starts as an empty string while every other string field starts null, so a null
/// check on it fails for a new instance.
/// </summary>
private string _takeOutOrder="";

public virtual string TakeOutOrder
{
get{ return _takeOutOrder; }
set{_takeOutOrder=value;
NotifyPropertyChanged("TakeOutOrder");
}}

/// <summary>
/// DeliverAmt and PackageAmt are stored separately and are not part of ReportTotaAmt, which uses
/// only Amt and AddAmt.
/// </summary>
private decimal _deliverAmt=0;

public virtual decimal DeliverAmt
{
get{ return _deliverAmt; }
set{_deliverAmt=value;
NotifyPropertyChanged("DeliverAmt");
}}

private decimal _packageAmt=0;

public virtual decimal PackageAmt
{
get{ return _packageAmt; }
set{_packageAmt=value;
NotifyPropertyChanged("PackageAmt");
}}

private string _operCode=null;

public virtual string OperCode
{
get{ return _operCode; }
set{_operCode=value;
NotifyPropertyChanged("OperCode");
}}

private int _printCount=0;

public virtual int PrintCount
{
get{ return _printCount; }
set{_printCount=value;
NotifyPropertyChanged("PrintCount");
}}

private int _hangDishFlag=0;

public virtual int HangDishFlag
{
get{ return _hangDishFlag; }
set{_hangDishFlag=value;
NotifyPropertyChanged("HangDishFlag");
}}

private int _unionTableID=0;

public virtual int UnionTableID
{
get{ return _unionTableID; }
set{_unionTableID=value;
NotifyPropertyChanged("UnionTableID");
}}

private string _unionTableNo=null;

public virtual string UnionTableNo
{
get{ return _unionTableNo; }
set{_unionTableNo=value;
NotifyPropertyChanged("UnionTableNo");
}}

private string _unionTableNoList=null;

public virtual string UnionTableNoList
{
get{ return _unionTableNoList; }
set{_unionTableNoList=value;
NotifyPropertyChanged("UnionTableNoList");
}}

private string _printRemark=null;

public virtual string PrintRemark
{
get{ return _printRemark; }
set{_printRemark=value;
NotifyPropertyChanged("PrintRemark");
}}

private int _prodChgFlag=0;

public virtual int ProdChgFlag
{
get{ return _prodChgFlag; }
set{_prodChgFlag=value;
NotifyPropertyChanged("ProdChgFlag");
}}

private string _thirdOrderID=null;

public virtual string ThirdOrderID
{
get{ return _thirdOrderID; }
set{_thirdOrderID=value;
NotifyPropertyChanged("ThirdOrderID");
}}

private string _qrCodePath=null;

public virtual string QrCodePath
{
get{ return _qrCodePath; }
set{_qrCodePath=value;
NotifyPropertyChanged("QrCodePath");
}}

private long _barCodeDishID=0;

public virtual long BarCodeDishID
{
get{ return _barCodeDishID; }
set{_barCodeDishID=value;
NotifyPropertyChanged("BarCodeDishID");
}}

private int _printReceiptType=0;

public virtual int PrintReceiptType
{
get{ return _printReceiptType; }
set{_printReceiptType=value;
NotifyPropertyChanged("PrintReceiptType");
}}

private string _refundBillNo=null;

public virtual string RefundBillNo
{
get{ return _refundBillNo; }
set{_refundBillNo=value;
NotifyPropertyChanged("RefundBillNo");
}}

private decimal? _decAmt=0;

public virtual decimal? DecAmt
{
get{ return _decAmt; }
set{_decAmt=value;
NotifyPropertyChanged("DecAmt");
}}

private string _remark=null;

public virtual string Remark
{
get{ return _remark; }
set{_remark=value;
NotifyPropertyChanged("Remark");
}}

/// <summary>
/// BillType also defaults to 1, so a new instance carries that value until it is set.
/// </summary>
private int _billType=1;

public virtual int BillType
{
get{ return _billType; }
set{_billType=value;
NotifyPropertyChanged("BillType");
}}

private int _refundID=0;

public virtual int RefundID
{
get{ return _refundID; }
set{_refundID=value;
NotifyPropertyChanged("RefundID");
}}

private DateTime _refundTime=DateTime.MinValue;

public virtual DateTime RefundTime
{
get{ return _refundTime; }
set{_refundTime=value;
NotifyPropertyChanged("RefundTime");
}}

/// <summary>
/// customername, tel, address, serveid, ordernumber and localbillno use lowercase names, and their
/// notification literals repeat those exact lowercase names.
/// </summary>
private string _customername=null;

public virtual string customername
{
get{ return _customername; }
set{_customername=value;
NotifyPropertyChanged("customername");
}}

private string _tel=null;

public virtual string tel
{
get{ return _tel; }
set{_tel=value;
NotifyPropertyChanged("tel");
}}

private string _address=null;

public virtual string address
{
get{ return _address; }
set{_address=value;
NotifyPropertyChanged("address");
}}

private string _realBillNo=null;

public virtual string RealBillNo
{
get{ return _realBillNo; }
set{_realBillNo=value;
NotifyPropertyChanged("RealBillNo");
}}

private int _serveid=0;

public virtual int serveid
{
get{ return _serveid; }
set{_serveid=value;
NotifyPropertyChanged("serveid");
}}

private string _ordernumber=null;

public virtual string ordernumber
{
get{ return _ordernumber; }
set{_ordernumber=value;
NotifyPropertyChanged("ordernumber");
}}

private string _localbillno=null;

public virtual string localbillno
{
get{ return _localbillno; }
set{_localbillno=value;
NotifyPropertyChanged("localbillno");
}}

/// <summary>
/// The three list fields have no initializer and are null on a new instance, so callers must assign
/// a list before adding to it. Only assigning a whole new list calls NotifyPropertyChanged; adding
/// or removing items through the getter does not. Serializing an instance with the binary formatter
/// also requires saleDetailInfo, saleMemoInfo and salePayWayInfo to be serializable.
/// </summary>
private List<saleDetailInfo> _saleDetailList;

public virtual List<saleDetailInfo> SaleDetailList
{
get{ return _saleDetailList; }
set{_saleDetailList=value;
NotifyPropertyChanged("SaleDetailList");
}}

private List<saleMemoInfo> _saleMemoList;

public virtual List<saleMemoInfo> SaleMemoList
{
get{ return _saleMemoList; }
set{_saleMemoList=value;
NotifyPropertyChanged("SaleMemoList");
}}

/// <summary>
/// Setting SalePayWayList replaces the reference held here; the setter makes no copy, so later
/// changes to the caller's list are seen through this property.
/// </summary>
private List<salePayWayInfo> _salePayWayList;

public virtual List<salePayWayInfo> SalePayWayList
{
get{ return _salePayWayList; }
set{_salePayWayList=value;
NotifyPropertyChanged("SalePayWayList");
}}

}
}
