using System;
using System.Collections.Generic;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Hot-sale products set in the hot-sale screen are kept in the local database, read back by
    /// the screen and shown by the till's hot-sale category.
    /// </summary>
    public class HotSaleProductServiceTests : TestDb
    {
        [Fact]
        public void HotSaleProductsSetAreReadBackAndShownByTheTill()
        {
            GlobalData.SID = 5;
            Execute("insert into productInfo(ID,SPID,Code,Name,Price1) values(21,2,'1001','宫保鸡丁',28),(22,2,'1002','可乐',5)");
            // As the screen adds two products, new rows with flag 1 and no id.
            HotSaleProductService.InsertProductHotSale(new List<t_product_hot_Model>
            {
                new t_product_hot_Model { appupdateflag = 1, spid = 2, sid = 5, productid = 22, code = "1002", name = "可乐", price1 = 5m, isort = 1, status = 1, createtime = DateTime.Now, updatetime = DateTime.Now },
                new t_product_hot_Model { appupdateflag = 1, spid = 2, sid = 5, productid = 21, code = "1001", name = "宫保鸡丁", price1 = 28m, isort = 2, status = 1, createtime = DateTime.Now, updatetime = DateTime.Now }
            });

            List<t_product_hot_Model> hot = HotSaleProductService.GetProductHotSale();
            Assert.Equal(2, hot.Count);
            Assert.Equal("宫保鸡丁", hot[1].name);
            Assert.Equal(28m, hot[1].price1);
            Assert.True(hot[1].id > 0);
            // Moved to the front and saved as an update.
            hot[1].isort = 0;
            HotSaleProductService.UpdateProductHotSale(new List<t_product_hot_Model> { hot[1] });
            Assert.Equal(0, HotSaleProductService.GetProductHotSale()[1].isort);

            List<productInfo> shown = HotSaleProductService.GetProductByHotSale();
            Assert.Equal(new long[] { 22, 21 }, new[] { shown[0].ID, shown[1].ID });
            Assert.Equal("宫保鸡丁", shown[1].Name);
            // Removed in the screen (its Save marks the stored row -1 and flag 2 until the upload
            // deletes it): the till and the screen no longer list it, the upload still sends it.
            hot[0].status = -1;
            hot[0].appupdateflag = 2;
            HotSaleProductService.UpdateProductHotSale(new List<t_product_hot_Model> { hot[0] });
            Assert.Equal(21, Assert.Single(HotSaleProductService.GetProductByHotSale()).ID);
            Assert.Single(HotSaleProductService.GetProductHotSale());
            Assert.Equal(2, HotSaleProductService.QueryLocalAddHotSaleProduct().Count);
            // Another store of the chain has none.
            GlobalData.SID = 6;
            Assert.Empty(HotSaleProductService.GetProductHotSale());
        }
    }
}
