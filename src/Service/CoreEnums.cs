/*
 * Defines the numeric codes the program writes to table columns and permission strings, plus a
 * holder pairing a permission name with its granted flag. Because the numbers are stored, changing
 * a member's value changes how saved rows and permission strings are read.
 */
using System;

namespace ZalroDex.Service
{
    /// <summary>
    /// 操作权限：数值即用户权限串中保存的编号（逗号分隔）。
    /// 模块权限（CheckModulePermission）用 100 以上的编号，这里的编号都在 100 以下。
    /// </summary>
    public enum EnumPermission
    {
        //收银
        Pay = 1,
        BillRePrint = 2,
        PrePrint = 3,
        ReturnProduct = 4,
        PartReturn = 5,
        DeleteProduct = 6,
        Give = 7,
        PriceChange = 8,
        PushDrawer = 9,
        Refund = 10,
        BillReturn = 11,
        BillQuery = 12,
        foodGQ = 13,
        OtherFunc = 14,
        //桌台
        Founding = 20,
        OpenFounding = 21,
        ChangeTable = 22,
        ReserveMgmt = 23,
        //外卖
        ToGoOper = 30,
        ToGoSettle = 31,
        ToGoReturn = 32,
        //会员
        MemberMgmt = 40,
        MemberAdd = 41,
        MemberBatchAdd = 42,
        MemberIssue = 43,
        MemberRecharge = 44,
        MemberType = 45,
        MemberGift = 46,
        MemberZF = 47,
        MemberReport = 48,
        //管理
        HandOverMgmt = 60,
        HandOverRecord = 61,
        SaleCount = 62,
        ReportCenter = 63,
        StockMgmt = 64,
        PromotionMgmt = 65,
        Setting = 66,
    }

    /// <summary>
    /// 扫码支付平台
    /// </summary>
    public enum EnumPaymentPlatform
    {
        /// <summary>
        /// 0 is also the default of an uninitialized field, so an unset platform reads as None.
        /// </summary>
        None = 0,
        ShouQianBa = 1,
        LeShua = 2,
        NorvaNo = 3,
    }

    /// <summary>
    /// 收银权限项：GetSysAuth 按声明顺序（从 1 起）读取公共静态字段
    /// </summary>
    public class EnumSysAuth
    {
    }

    /// <summary>
    /// 收银权限项及是否授权
    /// </summary>
    public class authinfo
    {
        /// <summary>
        /// Only the name is set; Auth starts false until a caller grants it.
        /// </summary>
        public authinfo(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool Auth { get; set; }
    }

    /// <summary>
    /// 账单类型（t_sale_master.BillType）
    /// </summary>
    public enum EnumBillType
    {
        Normal = 1,
        TakeOut = 2,
        FastFood = 3,
    }

    /// <summary>
    /// 餐台状态（tableInfo.TableStatus）；DaTai 为带台的餐台类型（tableInfo.Type）
    /// </summary>
    public enum EnumTableStatus
    {
        Free = 0,
        /// <summary>
        /// Free and Idle share 0 and compare equal, so either name matches a free table.
        /// </summary>
        Idle = 0,
        Occupy = 3,
        Hang = 1,
        Reserved = 2,
        PrePrint = 4,
        /// <summary>
        /// 9 belongs to the table type column, not to TableStatus, and sits above every status
        /// value.
        /// </summary>
        DaTai = 9,
    }

    /// <summary>
    /// 账单状态（t_sale_master.Status）：结账保存的账单为 1
    /// </summary>
    public enum SaleMasterStatus
    {
        Open = 0,
        OrderDone = 1,
    }

    /// <summary>
    /// 是否打印小票（t_sale_master.PrnReceiptFlag）：0 的账单在待打印列表里，打印后置 1
    /// </summary>
    public enum EnumPrintReceiptFlag
    {
        Yes = 0,
        No = 1,
    }

    /// <summary>
    /// 外卖地址类型（togoaddress.addrtype）
    /// </summary>
    public enum EnumAddressType
    {
        Address = 0,
        DefAddress = 1,
    }

    /// <summary>
    /// 待上传标记（AppUpdateFlag）：1 新增，2 删除，3 修改
    /// </summary>
    public enum AppUpdateFlag
    {
        None = 0,
        Insert = 1,
        Delete = 2,
        Update = 3,
    }

    /// <summary>
    /// 商品类型（product_copy.ptype）
    /// </summary>
    public enum EnumProductType
    {
        普通 = 1,
        套餐 = 2,
    }
}
