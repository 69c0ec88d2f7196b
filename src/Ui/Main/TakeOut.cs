/*
 * Shows the take-out orders the cashier screen has already fetched and lets the user accept them
 * one at a time. Accepting first asks the cashier screen to check the order, then confirms it with
 * the back end, and saves it locally as a sale only after that confirmation. TakeOutService makes
 * the back-end calls, each a request to a path under TakeOutURI whose JSON reply is judged by
 * ClientSynRequest.isSuccess.
 */
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 外卖订单：收银界面取到的订单，接单后存为销售
    /// </summary>
    public class TakeOut : MainDialog
    {
        private readonly DataGrid orders = new DataGrid { IsReadOnly = true, Height = 400, AutoGenerateColumns = true };

        public TakeOut() : base("外卖")
        {
            Width = 900;
            Body.Children.Add(orders);
            // Loading after the grid is added shows the current list as soon as the dialog opens.
            GetOrderFromMain();
            AddButton("接单", () =>
            {
                takeoutOrderMasterInfo order = orders.SelectedItem as takeoutOrderMasterInfo;
                // A negative check result rejects the order without calling the back end.
                if (order == null || GlobalData.main.CheckTakeOutOrder(order, true) < 0)
                {
                    return false;
                }
                if (TakeOutService.ConfirmOrder(order.TakeOut, order.ID, order.OrderID, order.ShopID) > 0)
                {
                    GlobalData.main.SaveTakeOutOrder(order);
                    CMessageBox.Show(Constants.OperSuccess);
                }
                // Returning false in every case keeps the dialog open, so several orders can be
                // accepted in one visit.
                return false;
            });
            AddButton("关闭", null).IsCancel = true;
        }

        /// <summary>
        /// 显示收银界面最近取到的外卖订单
        /// </summary>
        public void GetOrderFromMain()
        {
            orders.ItemsSource = GlobalData.main.TakeOutOrderMasterList;
            // Refresh re-reads the source, so the grid shows changes even when the same list
            // instance was assigned before.
            orders.Items.Refresh();
        }
    }
}

namespace ZalroDex.Service
{
    /// <summary>
    /// 外卖平台订单：开关在本地参数 TakeOutFlag，订单经后台（TakeOutURI）取得和确认
    /// </summary>
    public static class TakeOutService
    {
        public static string GetTakeOutFlag()
        {
            Sysparms param = DbService.GetParams(GlobalData.SID, "TakeOutFlag");
            // A missing parameter reads as "0".
            return param == null ? "0" : param.Keyvalue;
        }

        /// <summary>
        /// 后台的待处理外卖订单
        /// </summary>
        public static System.Collections.Generic.List<takeoutOrderMasterInfo> GetOrderMaster()
        {
            System.Collections.Generic.List<takeoutOrderMasterInfo> list = new System.Collections.Generic.List<takeoutOrderMasterInfo>();
            // An empty body, a failed reply, or a data field that is not an array all yield an
            // empty list; a non-empty body that is not JSON makes JObject.Parse throw.
            string json = ClientSynRequest.CyHttpRequest(Constants.TakeOutURI + "/order/list", new System.Collections.Generic.Dictionary<string, string>());
            if (!string.IsNullOrWhiteSpace(json))
            {
                Newtonsoft.Json.Linq.JObject obj = Newtonsoft.Json.Linq.JObject.Parse(json);
                if (ClientSynRequest.isSuccess(obj) && obj["data"] is Newtonsoft.Json.Linq.JArray data)
                {
                    foreach (Newtonsoft.Json.Linq.JObject item in data)
                    {
                        // A missing STATUS becomes an empty string rather than null.
                        list.Add(new takeoutOrderMasterInfo(item) { STATUS = (string)item["STATUS"] ?? "" });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 接单；成功返回 1
        /// </summary>
        public static int ConfirmOrder(int takeOut, long id, string orderId, string shopId)
        {
            System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>
            {
                { "takeout", takeOut.ToString() }, { "id", id.ToString() }, { "orderid", orderId }, { "shopid", shopId }
            };
            string json = ClientSynRequest.CyHttpRequest(Constants.TakeOutURI + "/order/confirm", param);
            // Any empty or unsuccessful reply returns 0.
            return !string.IsNullOrWhiteSpace(json) && ClientSynRequest.isSuccess(Newtonsoft.Json.Linq.JObject.Parse(json)) ? 1 : 0;
        }

        /// <summary>
        /// 新订单提示音（程序目录下的 TakeOut.wav）
        /// </summary>
        public static void PlayerNotify(System.Windows.Media.MediaPlayer player)
        {
            if (player != null)
            {
                // The file is looked up in the application's base directory on each call; passing
                // no player plays no sound.
                player.Open(new System.Uri(System.AppDomain.CurrentDomain.BaseDirectory + "TakeOut.wav"));
                player.Play();
            }
        }
    }
}
