/*
 * Lists the cashier screen modes with fixed numbers, and ties the table display mode to the
 * service's ShowTableMode value.
 */
namespace ZalroDex.Service
{
    /// <summary>
    /// 收银界面的模式
    /// </summary>
    public enum EnumPosMainModeType
    {
        /// <summary>
        /// Explicit values keep stored and compared numbers fixed.
        /// </summary>
        FastFood = 0,
        QuickFood = 1,
        QuickFoodByGuests = 2,
        Table = 3,
        TableFastFood = 4,
        TableToGo = 5,
        TableReserve = 6,
        TakeOutMode = 7,
        vipMode = 8,
    }
}

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 桌台显示模式（GetShowTableMode）：ShowTableMode.Sqlite（1）为开台模式
    /// </summary>
    public enum EnumShowTableMode
    {
        Gq = (int)ZalroDex.Service.ShowTableMode.Sqlite,
    }
}
