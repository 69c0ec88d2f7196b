/*
 * Holds userInfo property names as strings for code that reaches user fields by name. Several
 * constant names differ from their values: SCODE holds "SPID", SSCODE holds "SID", DISCOUNT holds
 * "MinDiscount", CASHPRIVI holds "CashPrvi" and SERVERFLAG holds "serveflag". Each value, with its
 * exact spelling and case, must match the userInfo property it names, or a lookup by name finds
 * nothing.
 */
namespace ZalroDex.Entity
{
    /// <summary>
    /// 用户资料的字段名，与 userInfo 的属性同名
    /// </summary>
    public static class User
    {
        public const string SCODE = "SPID";
        public const string SSCODE = "SID";
        public const string CODE = "Code";
        public const string NAME = "Name";
        public const string PASSWORD = "Password";
        public const string MOBILE = "Mobile";
        public const string TEL = "Tel";
        public const string EMAIL = "Email";
        public const string QQ = "QQ";
        public const string DISCOUNT = "MinDiscount";
        public const string STOPFLAG = "StopFlag";
        public const string CASHFLAG = "CashFlag";
        public const string CASHPRIVI = "CashPrvi";
        public const string STATUS = "Status";
        public const string TOGOFLAG = "ToGoflag";
        public const string UPDATETIME = "UpdateTime";
        public const string APPUPDATEFLAG = "AppUpdateFlag";
        public const string DERATEAMT = "DerateAmt";
        public const string ADMINFLAG = "AdminFlag";
        public const string PERMISSION = "Permission";
        public const string RFID = "RFID";
        public const string SERVERFLAG = "serveflag";
    }
}
