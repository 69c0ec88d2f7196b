/*
 * Holds the fixed texts and numbers used with the LAN print service (SocketPrintService): JSON
 * keys, message types, reply codes and reply texts, plus printer kinds, detail and change-flag
 * numbers and dish marker texts that match fields of print and sale records. Almost every member
 * is a const or an enum with explicit values, so each value is copied into its uses at compile
 * time. Only the two SocketCallType strings are static readonly, and they are computed at run
 * time.
 */
namespace ZalroDex.Common
{
    /// <summary>
    /// 局域网打印服务（SocketPrintService）的报文键、应答和取值
    /// </summary>
    public static class GlobalConstant
    {
        /// <summary>
        /// 报文的 JSON 键
        /// </summary>
        public static class JsonKeyName
        {
            public const string messageType = "messageType";
            public const string data = "data";
            public const string table = "table";
            public const string detaile = "detaile";
            public const string payway = "payway";
            public const string printTable = "printTable";
            public const string printdrawer = "printdrawer";
            public const string prnAbo = "prnAbo";
            public const string IsReStart = "IsReStart";
            public const string sendContent = "sendContent为空";
            public const string exceptionMessage = "exceptionMessage:";
        }

        /// <summary>
        /// 报文类型（messageType）
        /// </summary>
        public static class SoketDefine
        {
            /// <summary>
            /// Possible values of the messageType key; C# string equality is case-sensitive by
            /// default, so "printlabel" would not equal printLabel.
            /// </summary>
            public const string print = "print";
            public const string printPayment = "printPayment";
            public const string printLabel = "printLabel";
        }

        /// <summary>
        /// 应答码
        /// </summary>
        public enum HttpStatus
        {
            /// <summary>
            /// The numbers match the HTTP status codes 200 (OK) and 500 (Internal Server Error),
            /// and casting the enum to int gives them back.
            /// </summary>
            ok = 200,
            fail = 500,
        }

        /// <summary>
        /// 应答说明
        /// </summary>
        public static class HttpContentConst
        {
            public const string Reqst03 = "请求数据不正确";
            public const string Reqst04 = "请求缺少单据信息";
        }

        /// <summary>
        /// 桌台显示模式（BaseService.GetShowTableMode）
        /// </summary>
        public static class SocketCallType
        {
            /// <summary>
            /// These are static readonly rather than const because the value is computed: the
            /// ShowTableMode member is cast to int and turned into decimal text, so cypos is the
            /// text of the query member's number and cytable that of the Sqlite member.
            /// </summary>
            public static readonly string cypos = ((int)ZalroDex.Service.ShowTableMode.query).ToString();
            public static readonly string cytable = ((int)ZalroDex.Service.ShowTableMode.Sqlite).ToString();
        }

        /// <summary>
        /// 打印机类型（printInfo.PrintType）
        /// </summary>
        public enum printType
        {
            /// <summary>
            /// The explicit values 1 to 5 are what an int PrintType is compared with, and
            /// reordering the members does not change them.
            /// </summary>
            PRINT = 1,
            LABEL = 2,
            KITCHEN = 3,
            KITCHEN_LABEL = 4,
            LIGHT_BOX = 5,
        }

        /// <summary>
        /// 明细数据类型（saleDetailInfo.datatype）
        /// </summary>
        public enum SaleDetailDataType
        {
            /// <summary>
            /// This enum and ProdChgFlag below each have a single member, so only the numbers 3 and
            /// 8 have names; any other datatype or flag value stays a bare number.
            /// </summary>
            约定份数单据 = 3,
        }

        /// <summary>
        /// 改单标志（saleMasterInfo.ProdChgFlag）
        /// </summary>
        public enum ProdChgFlag
        {
            加菜改菜 = 8,
        }

        /// <summary>
        /// 挂单标记
        /// </summary>
        public static class HangDishState
        {
            public const string 挂单 = "挂单";
        }

        /// <summary>
        /// 菜品标记（SocketPrintService.GetProductType）
        /// </summary>
        public static class Product
        {
            public const string WEIGHT = "称重";
            public const string TEMP = "特价";
            public const string GIFT = "赠送";
            public const string DISCOUNT = "折扣";
            public const string RETURN = "退菜";
            public const string HURRYREASON = "催菜";
            public const string EDITNUM = "改量";
        }
    }
}
