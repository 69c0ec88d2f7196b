/*
 * Looks up fixed Chinese interface texts by key from a static table.
 */
using System.Collections.Generic;

namespace LrAppCloud.Common
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class UITools
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>()
        {
            { "ALL", "全部" },
            { "TIP_MESSAGE", "提示" },
            { "USE_TABLE_UNIT", "并台" },
            { "USE_TABLE_POSTION", "台位管理" },
            { "USE_TABLE_RESERVE", "预订选台" },
            { "USE_TABLE_CHOOSE", "已选桌台" },
            { "USE_TABLE_NEED", "请先选择桌台" },
            { "USE_TABLE_TABLENO", "桌台" },
            { "USE_TABLE_UPDATEFALSE", "已被占用，保存失败" },
            { "USE_TABLE_NOCHOOSE", "请先选择要删除的桌台" },
            { "USE_TABLE_UNCANDEL", "主台不能删除" },
            { "USE_TABLE_DELETETABLE", "确定删除桌台" },
            { "USE_TABLE_DELETETABLESUCCESS", "删除成功" },
        };

        /// <summary>
        /// 按键取文字，没有的键返回键本身
        /// </summary>
        public static string GetLocalizedString(string key)
        {
            string text;
            // For example, "ALL" gives "全部" while "OTHER" comes back as "OTHER". The lookup is
            // case-sensitive, and a null key makes TryGetValue throw.
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
