/*
 * Downloads the base data from the server again on a background thread once the dialog is shown.
 * It works through one category at a time and shows the current category name. Each step fetches
 * data with a ClientSynRequest.Check call and passes it to the matching CompareSynVersion.Update
 * call. A failing step is logged and the remaining steps still run, and the dialog closes itself
 * at the end.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 强制更新资料：从服务器重新下载基础资料，完成后关闭
    /// </summary>
    public class LogLoading : MainDialog
    {
        public LogLoading() : base("更新资料")
        {
            TextBlock text = AddText("正在下载资料...");
            // Starting the work on ContentRendered lets the window draw before the downloads
            // begin. IsBackground means this thread does not keep the process alive on exit.
            ContentRendered += (s, e) => new Thread(() =>
            {
                BaseService.IsDataExChangeing = true;
                try
                {
                    // Steps run in the listed order on this one thread, and each waits for the
                    // previous one to finish.
                    Step(text, "系统参数", () => CompareSynVersion.UpdateSysParams(ClientSynRequest.CheckSysParms(false)));
                    Step(text, "商品分类", () => CompareSynVersion.UpdateTypeInfo(ClientSynRequest.CheckTypeInfo(false)));
                    Step(text, "商品", () => CompareSynVersion.UpdateProductInfo(ClientSynRequest.CheckProductInfo(false)));
                    Step(text, "规格", () => CompareSynVersion.UpdateSpecInfo(ClientSynRequest.CheckSpecInfo(false)));
                    Step(text, "商品规格", () => CompareSynVersion.UpdateProductSpecInfo(ClientSynRequest.CheckProductSpecInfo(false)));
                    Step(text, "备注分类", () => CompareSynVersion.UpdateMemoTypeInfo(ClientSynRequest.CheckMemoTypeInfo(false)));
                    Step(text, "备注", () => CompareSynVersion.UpdateMemoInfo(ClientSynRequest.CheckMemoInfo(false)));
                    Step(text, "商品备注", () => CompareSynVersion.UpdateProductMemoInfo(ClientSynRequest.CheckProductMemoInfo(false)));
                    Step(text, "套餐", () => CompareSynVersion.UpdateSuitInfo(ClientSynRequest.CheckSuitInfo(false)));
                    Step(text, "套餐商品", () => CompareSynVersion.UpdateSuitProductInfo(ClientSynRequest.CheckSuitProductInfo(false)));
                    Step(text, "桌台类型", () => CompareSynVersion.UpdateTableTypeInfo(ClientSynRequest.CheckTableTypeInfo(false)));
                    Step(text, "桌台", () => CompareSynVersion.UpdateTableInfo(ClientSynRequest.CheckTableInfo(false)));
                    Step(text, "默认菜品", () => CompareSynVersion.UpdateOriginalProductInfo(ClientSynRequest.CheckOriginalProductInfo(false)));
                    Step(text, "打印机", () => CompareSynVersion.UpdatePrintInfo(ClientSynRequest.CheckPrinterInfo(false)));
                    Step(text, "支付方式", () => CompareSynVersion.UpdatePayWayInfo(ClientSynRequest.CheckPayWayInfo(false)));
                    Step(text, "满减", () => CompareSynVersion.UpdateFullCutInfo(ClientSynRequest.CheckFullCutInfo(false)));
                }
                finally
                {
                    // This runs in finally so the window closes even if something outside Step
                    // throws. The close is posted to the dispatcher because this thread may not
                    // touch the window.
                    Dispatcher.BeginInvoke(new Action(Close));
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Catching here, per step, lets one failed category be logged and skipped without stopping
        /// the later ones.
        /// </summary>
        private void Step(TextBlock text, string name, Action step)
        {
            // BeginInvoke only queues the label change, so the UI may show a name slightly after
            // its step has begun.
            Dispatcher.BeginInvoke(new Action(() => text.Text = "正在下载" + name + "..."));
            try
            {
                step();
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("LogLoading " + name + ":" + ex.Message);
            }
        }
    }
}
