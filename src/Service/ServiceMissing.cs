/*
 * Holds two entry points that each only write one log line; CreateTableQRCode adds the table ids
 * joined by commas.
 */
using System.Collections.Generic;

namespace ZalroDex.Service
{
    /// <summary>
    /// 桌台二维码：生成二维码的代码不在本源码中，只记日志
    /// </summary>
    public class QRCode
    {
        public static void CreateTableQRCode(List<int> tableIds)
        {
            // A null list makes string.Join throw.
            LogHelper.NotesToFile("CreateTableQRCode：此功能不在本源码中，" + string.Join(",", tableIds));
        }
    }

    /// <summary>
    /// 扫码结账后的后台刷新：此功能的代码不在本源码中，只记日志
    /// </summary>
    public class GetDelPayLFIDByPosnoService
    {
        public static void GetDelPayLFIDByPosno()
        {
            LogHelper.NotesToFile("GetDelPayLFIDByPosno：此功能不在本源码中");
        }
    }
}
