using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Tests.Print;
using ZalroDex.Ui.Main;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class BaseDataDownloadTests : BackOfficeTest
    {
        /// <summary>
        /// The first login: the store account is checked, the store's users are downloaded and stored,
        /// and the operator check of the store then finds the operator with the password.
        /// </summary>
        [Fact]
        public void UsersDownloadedForTheStoreAreStoredAndCanLogIn()
        {
            Server.Stores.Add(JObject.Parse("{\"ID\":5,\"SPID\":6,\"Name\":\"二号店\",\"Account\":\"8001\"}"));
            Server.Table("user").Add(JObject.Parse("{\"ID\":70,\"SID\":5,\"SPID\":6,\"Code\":\"8001\",\"Name\":\"店长\",\"Password\":\"123\",\"StopFlag\":0,\"AdminFlag\":1,\"Permission\":\"1,2\"}"));

            storeInfo store = ClientSynRequest.QueryAccount("8001");
            Assert.NotNull(store);
            GlobalData.SID = store.ID;
            GlobalData.SPID = store.SPID;
            CompareSynVersion.UpdateUserInfo(ClientSynRequest.CheckUserInfo(false));
            BaseService.SetLoginStoreId(store.ID.ToString());

            string message;
            userInfo user = AccountDbService.CheckAuthUser("8001", "123", EnumUserAuth.Permission, 2, out message);
            Assert.NotNull(user);
            Assert.Equal(70L, user.ID);
            Assert.Equal(6L, user.SPID);
            Assert.Null(AccountDbService.CheckAuthUser("8001", "124", EnumUserAuth.Permission, 2, out message));
        }

        /// <summary>
        /// A store without operators: the first-use window's activation sets its first operator,
        /// whom the next login downloads and finds under the store account.
        /// </summary>
        [Fact]
        public void AnActivatedStoreLogsInUnderItsAccount()
        {
            Server.Stores.Add(JObject.Parse("{\"ID\":5,\"SPID\":6,\"Name\":\"二号店\",\"Account\":\"8002\"}"));
            Assert.Equal(1, ClientSynRequest.Active("5", "6", "店长", "13800000009", "abc"));

            CompareSynVersion.UpdateUserInfo(ClientSynRequest.CheckUserInfo(false));
            BaseService.SetLoginStoreId("5");
            string message;
            Assert.Equal("店长", AccountDbService.CheckAuthUser("8002", "abc", EnumUserAuth.Permission, 2, out message).Name);
        }

        /// <summary>
        /// The settings' kitchen-print upload and download: the printers and their bindings (a dish
        /// type and a dish, made the settings pages' way) go up, the local rows are removed, and
        /// what comes down, under the store's SID, is what the kitchen queue prints to and the
        /// settings pages list (DbService.GetPrintProductList).
        /// </summary>
        [Fact]
        public void KitchenPrintersAndTheirDishesUploadedComeBackDownToTheQueue()
        {
            using (NetPrinter printer = new NetPrinter(0))
            {
                DbService.InsertPrintInfo(new printInfo { ID = 21, SID = 1, Name = "热菜", IP = "127.0.0.1", Port = printer.Port.ToString(), PageCharNum = 32, sPrnRepName = "KTD01", PrinterPortType = 1, ZDID = 1 });
                CompareSynVersion.UpdateTypeInfo(new List<typeInfo> { new typeInfo { ID = 7, SPID = 2, Code = "07", Name = "川菜" } });
                DbService.InsertPrintProductInfo(new printProductInfo { IType = 1, SID = 1, PrinterID = 21, ProductID = 7 });
                DbService.InsertPrintProductInfo(new printProductInfo { IType = 2, SID = 1, PrinterID = 21, ProductID = 7, productdetailid = 5 });
                Assert.Equal(1, ClientSynRequest.UploadPrinterInfo());
                Assert.Equal(1, ClientSynRequest.UploadPrintProductInfo());
                // The local rows go; an old printer left in their place is replaced by the download.
                Execute("delete from printProductInfo; update printInfo set ID = 22, Name = '旧打印机'");

                CompareSynVersion.UpdatePrintInfo(ClientSynRequest.CheckPrinterInfo(false));
                CompareSynVersion.UpdatePrintProductInfo(ClientSynRequest.CheckPrintProductInfo(false));

                Assert.Equal(21, KitchenTicketTests.QueuePrintsTo(printer).ID);
                ObservableCollection<printProductInfo> byType = new ObservableCollection<printProductInfo>();
                ObservableCollection<printProductInfo> byDish = new ObservableCollection<printProductInfo>();
                DbService.GetPrintProductList(1, byType, 1);
                DbService.GetPrintProductList(1, byDish, 2);
                Assert.Equal(7L, Assert.Single(byType).ProductID);
                Assert.Equal(5L, Assert.Single(byDish).productdetailid);
            }
        }

        /// <summary>
        /// A refused kitchen-print download keeps the local printers and bindings.
        /// </summary>
        [Fact]
        public void RefusedKitchenPrintDownloadKeepsTheLocalPrinters()
        {
            DbService.InsertPrintInfo(new printInfo { ID = 21, SID = 1, Name = "热菜", PrintWay = 2, ZDID = 1 });
            DbService.InsertPrintProductInfo(new printProductInfo { IType = 1, SID = 1, PrinterID = 21, ProductID = 7 });
            Server.Fail = "门店已停用";

            CompareSynVersion.UpdatePrintInfo(ClientSynRequest.CheckPrinterInfo(false));
            CompareSynVersion.UpdatePrintProductInfo(ClientSynRequest.CheckPrintProductInfo(false));

            Assert.Equal(1, DbService.GetPrnInfoCount());
            Assert.Equal(1, Scalar<int>("select count(*) from printProductInfo where SID = 1"));
        }

        [Fact]
        public void APrintTemplateOnTheDeletionListIsNotDownloadedAgain()
        {
            // t_delrep_list keeps no type column, so its entry reads type 0.
            Execute("INSERT INTO t_delrep_list (SID,sRepName) VALUES (1,'KTD02')");
            Server.Table("CySyn/pos_reports").Add(JObject.Parse("{\"srepname\":\"KTD02\",\"ireptype\":0}"));
            Server.Table("CySyn/pos_reports").Add(JObject.Parse("{\"srepname\":\"JZD01\",\"ireptype\":3}"));

            Assert.Equal("JZD01", Assert.Single(ClientSynRequest.DownloadPrnRepInfo()).sRepName);
        }

        [Fact]
        public void TableTypesDownloadedFromTheServerAreStoredAndReadBack()
        {
            Server.Table("tabletype/search.do").Add(JObject.Parse("{\"ID\":3,\"SID\":1,\"SPID\":2,\"Code\":\"01\",\"Name\":\"包厢\",\"ServiceType\":1,\"ServiceAmt\":5,\"ISort\":2}"));

            CompareSynVersion.UpdateTableTypeInfo(ClientSynRequest.CheckTableTypeInfo(false));

            tableTypeInfo type = Assert.Single(DbService.QueryTableType(1));
            Assert.Equal(3, type.ID);
            Assert.Equal("包厢", type.Name);
            Assert.Equal(1, type.ServiceType);
            Assert.Equal(5m, type.ServiceAmt);
            Assert.Empty(DbService.QueryTableType(9));

            // The type's default dishes, downloaded and read back for the type.
            Server.Table("original/search.do").Add(JObject.Parse("{\"ID\":8,\"SID\":1,\"TableTypeID\":3,\"ProductID\":21,\"Qty\":2,\"PresentFlag\":1}"));
            CompareSynVersion.UpdateOriginalProductInfo(ClientSynRequest.CheckOriginalProductInfo(false));
            originalProductInfo dish = Assert.Single(TableService.GetOriginalProductList(3));
            Assert.Equal(21L, dish.ProductID);
            Assert.Equal(2m, dish.Qty);
            Assert.Empty(TableService.GetOriginalProductList(4));
        }

        [Fact]
        public void ClearingAllDataRemovesTheStoresDownloadedTables()
        {
            Server.Table("table/search.do").Add(JObject.Parse("{\"f_id\":12,\"f_sid\":1,\"f_spid\":2,\"f_code\":\"A12\",\"f_name\":\"大厅12\",\"f_typeid\":3,\"f_person\":4}"));
            CompareSynVersion.UpdateTableInfo(ClientSynRequest.CheckTableInfo(false));

            CompareSynVersion.CheckIsClearData("所有资料", new List<MachineInfo> { new MachineInfo() });

            Assert.Empty(DbService.QueryTableInfo(1));
        }

        [Fact]
        public void TablesDownloadedFromTheServerAreStoredAndARefusedDownloadGivesNone()
        {
            Server.Table("table/search.do").Add(JObject.Parse("{\"f_id\":12,\"f_sid\":1,\"f_spid\":2,\"f_code\":\"A12\",\"f_name\":\"大厅12\",\"f_typeid\":3,\"f_person\":4}"));

            CompareSynVersion.UpdateTableInfo(ClientSynRequest.CheckTableInfo(false));

            tableInfo table = Assert.Single(DbService.QueryTableInfo(1));
            Assert.Equal(12, table.ID);
            Assert.Equal("大厅12", table.Name);
            // A reply whose F_Success is not "00" gives nothing.
            Server.Fail = "门店已停用";
            Assert.Equal("", ClientSynRequest.TableDown("table/search.do", ""));
            Assert.Empty(ClientSynRequest.CheckTableInfo(false));
        }

        /// <summary>
        /// Notes, a dish's notes and a dish's spec price, as their downloads build them (the
        /// download's table names are hidden strings), stored and read back by the note window and
        /// the member price.
        /// </summary>
        [Fact]
        public void NotesAndSpecPricesDownloadedAreReadBack()
        {
            CompareSynVersion.UpdateMemoInfo(new List<memoInfo> { new memoInfo(JObject.Parse("{\"ID\":4,\"SPID\":2,\"Name\":\"加辣\",\"Price\":1,\"MemoTypeID\":1}")) });
            CompareSynVersion.UpdateProductMemoInfo(new List<productMemoInfo> { new productMemoInfo(JObject.Parse("{\"ID\":9,\"SPID\":2,\"ProductID\":21,\"MemoID\":4}")) });
            CompareSynVersion.UpdateProductSpecInfo(new List<productSpecInfo> { new productSpecInfo(JObject.Parse("{\"ID\":6,\"ProductID\":21,\"SpecID\":3,\"Price1\":20,\"MPrice1\":18}")) });

            memoInfo memo = Assert.Single(DbService.QueryMemoInfo(2));
            Assert.Equal("加辣", memo.Name);
            Assert.Equal(1m, memo.Price);
            List<productMemoInfo> dishMemos = new List<productMemoInfo>();
            DbService.GetProductMemoList(21, dishMemos);
            Assert.Equal(4L, Assert.Single(dishMemos).MemoID);
            Assert.Equal(18m, DbService.GetMPrice(21, 3));
        }

        /// <summary>
        /// A note's price sent as text with a dot is read the same on a till whose culture writes
        /// a comma before the decimals.
        /// </summary>
        [Fact]
        public void NotePriceWithADotIsReadAlikeUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            memoInfo downloaded;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                downloaded = new memoInfo(JObject.Parse("{\"ID\":5,\"SPID\":2,\"Name\":\"加蛋\",\"Price\":\"1.50\",\"MemoTypeID\":1}"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            CompareSynVersion.UpdateMemoInfo(new List<memoInfo> { downloaded });

            Assert.Equal(1.5m, Assert.Single(DbService.QueryMemoInfo(2)).Price);
        }

        /// <summary>
        /// Dishes as the product download builds them (its keys are hidden strings) are found by
        /// code with their type, price and label flag.
        /// </summary>
        [Fact]
        public void ProductsDownloadedAreFoundWithTheirTypeAndPrice()
        {
            CompareSynVersion.UpdateProductInfo(new List<productInfo> { new productInfo(5) { ID = 21, SPID = 2, Code = "1001", Name = "宫保鸡丁", Price1 = 28m, StopFlag = 0, LabelFlag = 1 } });

            List<productInfo> found = new List<productInfo>();
            DbService.QueryProductsByCode(found, 2, "1001", false);
            productInfo dish = Assert.Single(found);
            Assert.Equal(5, dish.TypeID);
            Assert.Equal(28m, dish.Price1);
            Assert.Equal(1, DbService.GetDishLabelFlag(21));
        }

        /// <summary>
        /// A set meal's groups (built as the download builds them; its keys are hidden strings)
        /// and its dishes downloaded by 更新资料 are what the set-meal window lists for the meal
        /// and the change-dish window for a group, with the dish's name.
        /// </summary>
        [Fact]
        public void SetMealGroupsAndDishesDownloadedAreListedForTheMeal()
        {
            CompareSynVersion.UpdateProductInfo(new List<productInfo> { new productInfo(5) { ID = 21, SPID = 2, Code = "1001", Name = "可乐", StopFlag = 0 } });
            CompareSynVersion.UpdateSuitInfo(new List<suitInfo> { new suitInfo { ID = 3, ProductID = 30, Name = "饮料", MaxSelect = 1 } });
            Server.Table("suitproduct").Add(JObject.Parse("{\"ID\":8,\"SuitID\":3,\"ProductID\":21,\"ORDQty\":2,\"DefSelect\":1}"));
            CompareSynVersion.UpdateSuitProductInfo(ClientSynRequest.CheckSuitProductInfo(false));

            List<suitInfo> groups = new List<suitInfo>();
            DbService.GetSuitInfo(30, groups);
            Assert.Equal(1, Assert.Single(groups).MaxSelect);
            List<suitProductInfo> dishes = new List<suitProductInfo>();
            DbService.GetSuitProductInfo(30, dishes);
            suitProductInfo dish = Assert.Single(dishes);
            Assert.Equal(3, dish.SuitID);
            Assert.Equal("可乐", dish.Name);
            Assert.Equal(2m, dish.Qty);
            Assert.Equal(21L, Assert.Single(DbService.GetSuitProdctInfo(3)).ProductID);
        }

        /// <summary>
        /// The store's pay ways, downloaded by 更新资料, are what the payment screen lists.
        /// </summary>
        [Fact]
        public void PayWaysDownloadedAreListedForPayment()
        {
            Server.Table("payway").Add(JObject.Parse("{\"ID\":3,\"SPID\":2,\"Code\":\"03\",\"Name\":\"银行卡\",\"Rate\":1,\"StopFlag\":0,\"HandOverFlag\":1}"));

            CompareSynVersion.UpdatePayWayInfo(ClientSynRequest.CheckPayWayInfo(false));

            paywayInfo pay = Assert.Single(DbService.GetPayWay());
            Assert.Equal("银行卡", pay.Name);
            Assert.Equal(3, DbService.GetPayId("03", 1));
        }
    }
}
