/*
 * Each test runs against four users seeded by the constructor and calls
 * AccountDbService.CheckAuthUser through one helper. A null result means refused. The tests cover
 * sign-in by code or by mobile number, the password, the comma-separated permission list, the
 * admin flag, the status and store of the user, and the discount and write-off limits.
 */
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Main;

namespace ZalroDex.Tests.Core
{
    /// <summary>
    /// The authorisation window's check: a local user of the login store, the right password, and
    /// the permission, discount or write-off limit asked for.
    /// </summary>
    public class UserAuthTests : TestDb
    {
        /// <summary>
        /// The login store is set to 1 before the rows go in. Under it, user 4 (SID 9) is refused
        /// even though it is an active administrator.
        /// </summary>
        public UserAuthTests()
        {
            BaseService.SetLoginStoreId("1");
            // User 1 is an ordinary clerk with permissions "1,9", a minimum discount of 80 and a
            // write-off limit of 5. User 2 is an active admin, user 3 a stopped admin (Status 0)
            // and user 4 an admin of store 9.
            Execute("INSERT INTO userInfo (ID,SID,Code,Mobile,Password,Status,AdminFlag,Permission,MinDiscount,DerateAmt) VALUES (@ID,@SID,@Code,@Mobile,@Password,@Status,@AdminFlag,@Permission,@MinDiscount,@DerateAmt)", new[]
            {
                new { ID = 1, SID = 1, Code = "001", Mobile = "13800000001", Password = "111", Status = 1, AdminFlag = 0, Permission = "1,9", MinDiscount = 80, DerateAmt = 5m },
                new { ID = 2, SID = 1, Code = "002", Mobile = "13800000002", Password = "222", Status = 1, AdminFlag = 1, Permission = "", MinDiscount = 100, DerateAmt = 0m },
                new { ID = 3, SID = 1, Code = "003", Mobile = "13800000003", Password = "333", Status = 0, AdminFlag = 1, Permission = "", MinDiscount = 0, DerateAmt = 0m },
                new { ID = 4, SID = 9, Code = "004", Mobile = "13800000004", Password = "444", Status = 1, AdminFlag = 1, Permission = "", MinDiscount = 0, DerateAmt = 0m },
            });
        }

        /// <summary>
        /// The refusal message is dropped, so the tests look only at whether a user comes back and
        /// which one.
        /// </summary>
        private static userInfo Check(string code, string password, EnumUserAuth type, decimal nums)
        {
            string message;
            return AccountDbService.CheckAuthUser(code, password, type, nums, out message);
        }

        [Fact]
        public void UserMustExistHaveThePasswordAndThePermission()
        {
            // The same user is found by its code and by its mobile number, with Pay and PushDrawer
            // both granted through its permission list.
            Assert.Equal(1L, Check("001", "111", EnumUserAuth.Permission, (int)EnumPermission.Pay).ID);
            Assert.Equal(1L, Check("13800000001", "111", EnumUserAuth.Permission, (int)EnumPermission.PushDrawer).ID);
            // A wrong password, or a permission that is not in user 1's list (Refund), gives null.
            Assert.Null(Check("001", "112", EnumUserAuth.Permission, (int)EnumPermission.Pay));
            Assert.Null(Check("001", "111", EnumUserAuth.Permission, (int)EnumPermission.Refund));
            // An administrator has every permission; stopped users and other stores' users none.
            Assert.Equal(2L, Check("002", "222", EnumUserAuth.Permission, (int)EnumPermission.Refund).ID);
            // The admin flag does not help a user whose Status is 0.
            Assert.Null(Check("003", "333", EnumUserAuth.Permission, (int)EnumPermission.Pay));
            Assert.Null(Check("004", "444", EnumUserAuth.Permission, (int)EnumPermission.Pay));
        }

        [Fact]
        public void TheWaiterListHoldsTheStoresWaiters()
        {
            // Users 1 and 4 are both marked as waiters, but only user 1 belongs to store 1, so the
            // list for store 1 holds just that one.
            Execute("UPDATE userInfo SET Name='小王', serveflag=1 WHERE ID IN (1,4)");
            userInfo waiter = Assert.Single(DbService.GetServeflaglist(1));
            Assert.Equal("001", waiter.Code);
            Assert.Equal("小王", waiter.Name);
            // GetOperraterID turns a user code into that user's ID, as a string.
            Assert.Equal("2", DbService.GetOperraterID("002"));
        }

        [Fact]
        public void AChangedOperatorPasswordIsTheOneChecked()
        {
            // The password is changed by user code. From then on the old one fails and only the
            // new one passes.
            DbService.UpdateUserPassword("001", "123");
            Assert.Null(Check("001", "111", EnumUserAuth.Permission, (int)EnumPermission.Pay));
            Assert.Equal(1L, Check("001", "123", EnumUserAuth.Permission, (int)EnumPermission.Pay).ID);
        }

        [Fact]
        public void DiscountAndWriteOffNeedAUserWhoseLimitCoversThem()
        {
            // The limits are inclusive. With MinDiscount 80, a discount of 80 passes and 75 is
            // refused. With DerateAmt 5, a write-off of 5 passes and 5.5 is refused.
            Assert.NotNull(Check("001", "111", EnumUserAuth.MinDiscount, 80));
            Assert.Null(Check("001", "111", EnumUserAuth.MinDiscount, 75));
            Assert.NotNull(Check("001", "111", EnumUserAuth.MaxDecAmt, 5));
            Assert.Null(Check("001", "111", EnumUserAuth.MaxDecAmt, 5.5m));
        }
    }
}
