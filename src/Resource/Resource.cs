/*
 * Holds fixed log texts for kitchen printing: two messages for an empty master or detail record,
 * then field labels, all but the first starting with a comma.
 */
namespace ZalroDex.Resource
{
    /// <summary>
    /// 厨打记录日志用的文字（PrintService.SavePrintLogOld）
    /// </summary>
    public static class Resource
    {
        /// <summary>
        /// These are static fields, not constants, so they can be reassigned.
        /// </summary>
        public static string masternull = "master厨打新增打印记录为空！";
        public static string detaillistnull = "detaillist厨打新增打印记录为空！";
        public static string PrintDetail = "detaillist:";
        public static string printflag = ",print:";
        public static string calldishflag = ",calldish:";
        public static string calltableflag = ",callprn:";
        public static string handdishflag = ",hang:";
        public static string handtableflag = ",hangprn:";
        public static string tpdishflag = ",tdish:";
        public static string dishMasterID = ",masterid:";
        public static string createtime = ",createtime:";
    }
}
