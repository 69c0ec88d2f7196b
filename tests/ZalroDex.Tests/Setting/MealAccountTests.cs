/*
 * Stores the meal base and meal order lists in the fresh test database, reads them back for the
 * session's store, and then clears them again. This is what the settings screen does on save and
 * on open. The rows are inserted with SID 1 and SPID 2, the session values TestDb sets, so the
 * queries keyed on GlobalData.SID and GlobalData.SPID find them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Setting
{
    /// <summary>
    /// The simple meal-ordering lists the settings screen saves (Setting.SaveSetting) and loads
    /// again when it opens (Setting.Window_Loaded).
    /// </summary>
    public class MealAccountTests : TestDb
    {
        [Fact]
        public void MealListsSavedBySettingsAreReadBackAndReplaced()
        {
            DbService.DeleteAllMealInfo(GlobalData.SID, GlobalData.StoreID);
            DbService.InsertMealBaseInfo(new List<MealBaseInfo>
            {
                new MealBaseInfo { SID = 1, SPID = 2, recno = 1, mealbaseno = "1", comno = "午餐" },
                new MealBaseInfo { SID = 1, SPID = 2, recno = 2, mealbaseno = "2", comno = "晚餐" }
            });
            DbService.InsertMealOrderInfo(new List<MealOrderInfo>
            {
                new MealOrderInfo { SID = 1, SPID = 2, recno = 1, mealorderno = "004", mealbaseno = "1" }
            });

            // The query methods fill the collections passed in rather than returning lists, so
            // empty ones are made first.
            ObservableCollection<MealBaseInfo> bases = new ObservableCollection<MealBaseInfo>();
            ObservableCollection<MealOrderInfo> orders = new ObservableCollection<MealOrderInfo>();
            DbService.QueryMealBaseInfo(GlobalData.SID, GlobalData.SPID, bases);
            DbService.QueryMealOrderInfo(GlobalData.SID, GlobalData.SPID, orders);

            Assert.Equal(2, bases.Count);
            Assert.Contains(bases, b => b.mealbaseno == "2" && b.comno == "晚餐");
            // Only the order's number is checked, not its mealbaseno link to the base list.
            Assert.Equal("004", Assert.Single(orders).mealorderno);

            // A later save deletes the stored lists first, so nothing is doubled.
            DbService.DeleteAllMealInfo(GlobalData.SID, GlobalData.StoreID);
            ObservableCollection<MealBaseInfo> left = new ObservableCollection<MealBaseInfo>();
            DbService.QueryMealBaseInfo(GlobalData.SID, GlobalData.SPID, left);
            Assert.Empty(left);
        }
    }
}
