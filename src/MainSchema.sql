-- The main machine's database (SQL Server): the tables and columns that the program's statements of a table
-- bill name through SqlDbUtils (TableService*.cs, DepositService.cs, MealOrderService.cs), and the procedure
-- Proc_UpdateTableMaster that TableService.UpdateMaster calls. Run it once in an empty database (see README).

-- Tables of the hall in table mode 1 (TableService.ServiceAmtAndTableState: GetDaTaiTableList, UpdateDaTaiTableInfo).
CREATE TABLE tableinfo (
    ID INT PRIMARY KEY, SID BIGINT, SPID BIGINT, Code NVARCHAR(50), Name NVARCHAR(100), TypeID INT, Person INT,
    StopFlag INT, OperID INT, UpdateTime DATETIME, SaleID BIGINT, Status INT, OrgTableID INT);

-- One row a table bill: opened by TableService.Founding, read by the order screen (GetMasterInfoByTable),
-- its amounts kept by Proc_UpdateTableMaster, RefreshMasterAmount and UpdateMasterAmt; a paid bill waiting to be
-- cleared is flagged by UpdateToBeCleared/UpdateUnionToBeCleared.
CREATE TABLE saleMaster (
    ID INT IDENTITY(1,1) PRIMARY KEY, SID BIGINT, SPID BIGINT, BillNo NVARCHAR(50), PayID INT, TableID INT,
    TableNo NVARCHAR(50), PersonNum INT, OperID INT, OperCode NVARCHAR(50),
    Amt DECIMAL(18,2) DEFAULT 0, DscAmt DECIMAL(18,2) DEFAULT 0, ServiceAmt DECIMAL(18,2) DEFAULT 0,
    OtherAmt DECIMAL(18,2) DEFAULT 0, RRAmt DECIMAL(18,2) DEFAULT 0, PresentAmt DECIMAL(18,2) DEFAULT 0,
    AddAmt DECIMAL(18,2) DEFAULT 0, DeliverAmt DECIMAL(18,2) DEFAULT 0, PackageAmt DECIMAL(18,2) DEFAULT 0,
    DecAmt DECIMAL(18,2) DEFAULT 0, ToGoFlag INT DEFAULT 0, ToGoUser NVARCHAR(50), WDate DATETIME, MemberID BIGINT DEFAULT 0,
    CreateTime DATETIME DEFAULT GETDATE(), UPFlag INT DEFAULT 0, HandOverFlag INT DEFAULT 0, MachNo NVARCHAR(50),
    DscID INT, DscOperID INT, Discount INT, SuspendFlag INT DEFAULT 0, SaleType INT, PayTime DATETIME, TakeOut INT,
    TakeOutOrder NVARCHAR(100), RefundBillNo NVARCHAR(50), BillType INT, makeflag INT DEFAULT 0, serveid INT DEFAULT 0,
    ordernumber NVARCHAR(100), UnionTableID INT DEFAULT 0, UnionTableNo NVARCHAR(50), HangDishFlag INT DEFAULT 0,
    BarCodeDishID BIGINT DEFAULT 0, Remark NVARCHAR(200), ThirdOrderID NVARCHAR(100), lockmachno NVARCHAR(50),
    PrintCount INT NOT NULL DEFAULT 0, IsDeleted INT NOT NULL DEFAULT 0, IsDeposit INT NOT NULL DEFAULT 0,
    tobeclearedflag INT NOT NULL DEFAULT 0,
    ISHandByHandInfo INT, HaveServing INT, o_servid INT NOT NULL DEFAULT 0, draworderflag INT DEFAULT 0,
    sendflag INT DEFAULT 0, SumQty DECIMAL(18,3), ActualAmt DECIMAL(18,2), PayAmt DECIMAL(18,2), ClearAmt DECIMAL(18,2),
    Transfer DECIMAL(18,2), ReceivableAmt DECIMAL(18,2), ArrearsAmt DECIMAL(18,2), OverFlowAmt DECIMAL(18,2));

-- The dishes of a table bill (InsertDetail, GetDetailInfo, UpdateDetail, ProductChange, deltsaledetailinfo).
CREATE TABLE saleDetail (
    ID INT IDENTITY(1,1) PRIMARY KEY, SID BIGINT, SPID BIGINT, MasterID BIGINT, ProductID BIGINT, Unit NVARCHAR(20),
    SpecID INT, Qty DECIMAL(18,3), SubQty DECIMAL(18,3), PriceOrg DECIMAL(18,2), Price DECIMAL(18,2),
    Discount DECIMAL(18,2), DisOperID INT, Amt DECIMAL(18,2), DscAmt DECIMAL(18,2), OtherAmt DECIMAL(18,2),
    RRAmt DECIMAL(18,2), SuitFlag INT, SuitID BIGINT, SuitGroupID INT, PresentOperID INT, PresentTime DATETIME,
    PresentFlag INT DEFAULT 0, MachNo NVARCHAR(50), OperID INT, SaleDuctAmt DECIMAL(18,2), ToGoDuctAmt DECIMAL(18,2),
    CreateTime DATETIME, CancelID INT, CancelTime DATETIME, CurFlag INT, EditNumFlag INT, FavourID INT, FavourFlag INT,
    SpecpriceFlag INT, PackFlag INT, PresentAmt DECIMAL(18,2), ProductName NVARCHAR(100), AddAmt DECIMAL(18,2),
    PrintFlag INT, TypeID INT, DeliverAmt DECIMAL(18,2), PackageAmt DECIMAL(18,2), HangDishFlag INT DEFAULT 0,
    OriginalFlag INT DEFAULT 0, DscFlag INT DEFAULT 0, PromProductID BIGINT, PromSpecID INT, PromFlag INT,
    PromBatchNo NVARCHAR(50), PromUsedQty DECIMAL(18,3), OrgTableID INT, HurryFlag INT, CallDishFlag INT DEFAULT 0,
    discountreason NVARCHAR(200), presentreason NVARCHAR(200), retirereason NVARCHAR(200), MemoDesc NVARCHAR(200),
    PointFlag NVARCHAR(10), ZDID BIGINT, FDID BIGINT, TPDishFlag INT, datatype INT, Sort INT, del INT NOT NULL DEFAULT 0,
    Status INT DEFAULT 0, TableTypeID INT, HangPrnFlag INT DEFAULT 0, PickTime DATETIME, PickTime2 DATETIME,
    sendflag INT DEFAULT 0, ServeNo INT, SubGroupID INT, PresentBCFlag INT DEFAULT 0, IsPayRoll INT DEFAULT 0,
    -- named only by the upFlag 1 and 2 branches of TableService.UpdateDetail, which nothing calls
    NewDish INT, SendDish INT, KitchenPrint INT, GoodsID BIGINT, InputCode NVARCHAR(50), GoodsName NVARCHAR(100),
    GoodsCode NVARCHAR(50), PubCode NVARCHAR(50), PType INT, IsWeight INT, IsCooks INT, CookMode1 NVARCHAR(50),
    CookMode2 NVARCHAR(50), CookMode3 NVARCHAR(50), CookMode4 NVARCHAR(50), CookMode5 NVARCHAR(50),
    CookMode6 NVARCHAR(50), CookMode7 NVARCHAR(50), CookMode8 NVARCHAR(50), ProdSmallType INT, NameChar NVARCHAR(50),
    TasteCost DECIMAL(18,2), TasteNum DECIMAL(18,3), ComboType INT, IsMemo INT, clientid NVARCHAR(50), Counts INT,
    FoodScaleFlag INT, SpecTypeID INT, PrepareId INT, PrepareGroup INT, HurryId INT, RelationDetailId BIGINT,
    GoodsSpec NVARCHAR(50), OldAmt DECIMAL(18,2), OldPrice DECIMAL(18,2), PackageType INT, priceid INT,
    pricename NVARCHAR(50), serveid INT);

-- The options of the dishes (InsertMemo, GetMemoInfo).
CREATE TABLE saleMemo (
    ID INT IDENTITY(1,1) PRIMARY KEY, MasterID BIGINT, DetailID BIGINT, MemoID BIGINT, MemoName NVARCHAR(100), IType INT,
    Price DECIMAL(18,2), Qty DECIMAL(18,3));

-- Change of table (TableService.ChangeUnionSplit).
CREATE TABLE tbl_sale_table_change (SaleID BIGINT, TableID INT, TableCode NVARCHAR(50));
CREATE TABLE tbl_sale_table_memo (TableID INT, TableCode NVARCHAR(50), MarkData NVARCHAR(200), OpenedTime DATETIME);

-- Deposits of a table bill (DepositService).
CREATE TABLE depositdetail (
    id INT IDENTITY(1,1) PRIMARY KEY, sid BIGINT, storeid BIGINT, masterid BIGINT, tableid INT, tablename NVARCHAR(100),
    localbillno NVARCHAR(50), payid INT, paycode NVARCHAR(50), payname NVARCHAR(100), payamt DECIMAL(18,2),
    rate DECIMAL(18,4), rramt DECIMAL(18,2), wx_trade NVARCHAR(100), wx_refund NVARCHAR(100),
    wx_client_sn NVARCHAR(100), remark NVARCHAR(200), status INT, createtime DATETIME, operid INT,
    opername NVARCHAR(50), machno NVARCHAR(50), deductedamt DECIMAL(18,2) DEFAULT 0, upflag INT NOT NULL DEFAULT 0);

-- Daily limits of dishes and the stock they draw on, in table mode (TableService.MasterAndDailyLimits: TGetProductWarnData,
-- TReplaceGQData, TUpdateGQDT). The save rewrites id, so it is no identity.
CREATE TABLE BWarnAmt (
    id BIGINT DEFAULT 0, Sid BIGINT, Spid BIGINT, ProductID BIGINT, SpecID BIGINT, WarnQty DECIMAL(18,3),
    SaleQty DECIMAL(18,3), Updateid INT);
CREATE TABLE PStock (Sid BIGINT, ProductID BIGINT, SpecID BIGINT, BalaQty DECIMAL(18,3) DEFAULT 0);

-- Payments made in the app for a table bill (TableService.AppPayAndBarCodeFastFood: InsertAppPayRecord, GetAppPayRecordInfo; TableService.BarCodeTablePay:
-- CheckAppPayRecordExists finds one already taken by its apppayid).
CREATE TABLE barcoderecordinfo (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY, BizType INT, SID BIGINT, SPID BIGINT, TableID INT, TradeNo NVARCHAR(100),
    ClientSN NVARCHAR(100), BarCodeDishID NVARCHAR(100), PayType INT, SubPayType INT, Amt DECIMAL(18,2),
    NetAmt DECIMAL(18,2), MasterID BIGINT, PayCode NVARCHAR(50), PayName NVARCHAR(100), Voucher NVARCHAR(100),
    MemberID INT, apppayid BIGINT, wdate DATETIME, temppaymentid NVARCHAR(50), changeamt DECIMAL(18,2), operid INT,
    softdelete INT NOT NULL DEFAULT 0,
    -- the names barCodeTablePayMxInfo reads them under (GetAppPayRecordInfo selects *)
    SN AS BarCodeDishID, PayWay AS PayType, SubPayWay AS SubPayType, TotalAmount AS Amt, NetAmount AS NetAmt);
GO

-- TableService.UpdateMaster: stores the bill's amounts and flags on its saleMaster row; the caller counts the
-- rows it changed, so NOCOUNT stays off. A value the caller leaves null keeps the stored one.
CREATE PROCEDURE Proc_UpdateTableMaster
    @MasterID BIGINT, @Amt DECIMAL(18,2) = NULL, @RRAmt DECIMAL(18,2) = NULL, @LoginUserid INT = NULL,
    @ToGoFlag INT = NULL, @UPFlag INT = NULL, @HandOverFlag INT = NULL, @DevName NVARCHAR(50) = NULL,
    @AddAmt DECIMAL(18,2) = NULL, @DscAmt DECIMAL(18,2) = NULL, @OtherAmt DECIMAL(18,2) = NULL,
    @PresentAmt DECIMAL(18,2) = NULL, @SaleType INT = NULL, @HangDishFlag INT = NULL, @BarCodeDishID BIGINT = NULL,
    @Remark NVARCHAR(200) = NULL, @ServiceAmt DECIMAL(18,2) = NULL, @makeflag INT = NULL, @MemberID BIGINT = NULL
AS
UPDATE saleMaster SET
    Amt = ISNULL(@Amt, Amt), RRAmt = ISNULL(@RRAmt, RRAmt), OperID = ISNULL(@LoginUserid, OperID),
    ToGoFlag = ISNULL(@ToGoFlag, ToGoFlag), UPFlag = ISNULL(@UPFlag, UPFlag),
    HandOverFlag = ISNULL(@HandOverFlag, HandOverFlag), MachNo = ISNULL(@DevName, MachNo),
    AddAmt = ISNULL(@AddAmt, AddAmt), DscAmt = ISNULL(@DscAmt, DscAmt), OtherAmt = ISNULL(@OtherAmt, OtherAmt),
    PresentAmt = ISNULL(@PresentAmt, PresentAmt), SaleType = ISNULL(@SaleType, SaleType),
    HangDishFlag = ISNULL(@HangDishFlag, HangDishFlag), BarCodeDishID = ISNULL(@BarCodeDishID, BarCodeDishID),
    Remark = ISNULL(@Remark, Remark), ServiceAmt = ISNULL(@ServiceAmt, ServiceAmt),
    makeflag = ISNULL(@makeflag, makeflag), MemberID = ISNULL(@MemberID, MemberID)
WHERE ID = @MasterID;
GO

-- A merge keeps its UnionTableID on the open bills of its tables (TableService.Founding, TableUnion); the merged
-- bill's dishes and options (TableService.GetUnionDetailInfo, GetUnionMemoInfo) are those of these bills, with the
-- rows GetDetailInfo reads of one bill.
CREATE VIEW tbl_union_info AS
SELECT d.*, m.UnionTableID FROM saleDetail d JOIN saleMaster m ON m.ID = d.MasterID
WHERE m.IsDeleted = 0 AND d.del = 0 AND d.PresentFlag <> 2 AND d.CallDishFlag <> 1;
GO
CREATE VIEW tbl_union_memo AS
SELECT o.*, m.UnionTableID FROM saleMemo o JOIN saleMaster m ON m.ID = o.MasterID WHERE m.IsDeleted = 0;
GO
