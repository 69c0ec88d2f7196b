/*
 * Holds the fixed prompt texts for hot-selling product settings; they are public static fields, so
 * a change affects every reader.
 */
namespace ZalroDex.Resources
{
    /// <summary>
    /// 热销商品设置的提示文字
    /// </summary>
    public static class StringResources
    {
        public static string GoodsInfononexistence = "商品不存在：";
        public static string GoodsInfoExists = "商品已存在：";
        public static string ConfirmSaveTip = "确定保存吗？";
        public static string ConfirmDeleteTip = "确定删除吗？";
        public static string TipInfoCaption = "提示";
    }
}
