using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// A product added in the product screen while offline is written to the local database, where
    /// the till finds it by its code.
    /// </summary>
    public class ProductTests : TestDb
    {
        [Fact]
        public void AddedProductIsFoundByItsCode()
        {
            productInfo product = new productInfo(5);
            product.ID = 21;
            product.SPID = 2;
            product.Code = "1001";
            product.Name = "宫保鸡丁";
            product.Price1 = 28m;
            product.StopFlag = 0;

            DbService.InsertProduct(product);

            List<productInfo> found = new List<productInfo>();
            DbService.QueryProductsByCode(found, 2, "1001", false);
            Assert.Single(found);
            Assert.Equal("宫保鸡丁", found[0].Name);
            Assert.Equal(5, found[0].TypeID);
            Assert.Equal(28m, found[0].Price1);
            // Products of another brand are not found.
            DbService.QueryProductsByCode(found, 3, "1001", false);
            Assert.Empty(found);

            // The batch setting of type 5 (ProdBatchSetting, after the server's success) stops its
            // products and leaves those of type 6 alone.
            productInfo other = new productInfo(6) { ID = 22, SPID = 2, Code = "1002", StopFlag = 0 };
            DbService.InsertProduct(other);
            DbService.ProductBatchModify(new Dictionary<string, int> { { "stopflag", 1 }, { "typeid", 5 } });
            DbService.QueryProductsByCode(found, 2, "1001", false);
            Assert.Empty(found);
            DbService.QueryProductsByCode(found, 2, "1002", false);
            Assert.Single(found);
        }

        /// <summary>
        /// The product screen's offline 生成编码 follows the brand's highest code.
        /// </summary>
        [Fact]
        public void NewProductCodeFollowsTheHighestCode()
        {
            DbService.InsertProduct(new productInfo(5) { ID = 21, SPID = 2, Code = "1009" });
            DbService.InsertProduct(new productInfo(5) { ID = 22, SPID = 2, Code = "1001" });
            DbService.InsertProduct(new productInfo(5) { ID = 23, SPID = 3, Code = "2000" });

            Assert.Equal("1010", DbService.GenProductCode());
        }

        [Fact]
        public void CustomOrderSavedAgainIsTheOrderProductsAreListedIn()
        {
            Execute("insert into productInfo(ID,SPID,Code) values(21,2,'1001'),(22,2,'1002'),(23,2,'1003')");
            // The sort screen saves an order, then the reverse of it.
            ProductService.InsertProductSortInfo(new[] { new productSortInfo(2, 21, 1), new productSortInfo(2, 22, 2), new productSortInfo(2, 23, 3) });
            ProductService.InsertProductSortInfo(new[] { new productSortInfo(2, 23, 1), new productSortInfo(2, 22, 2), new productSortInfo(2, 21, 3) });

            Assert.Equal(3, ProductService.GetProductSort2Info(2).Count);
            Assert.Equal("23,22,21", Scalar<string>("select group_concat(ID) from (select ID from productInfo where SPID=2" + ProductService.GetProductSortSql("999888") + ")"));
        }
    }
}
