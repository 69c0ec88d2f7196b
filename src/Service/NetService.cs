/*
 * Static network checks: an IPv4 text pattern test, a ping reachability test, and two checks that
 * report success without touching the network.
 */
using System.Text;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Net.Sockets;


namespace ZalroDex.Service
{
    public class NetService:ZalroDex.Entity.NewClass
    {
        public static bool IsValidIP(string strIP)
        {
            return Regex.IsMatch(strIP, @"^([01]?[0-9]?[0-9]|2([0-4][0-9]|5[0-5]))\.([01]?[0-9]?[0-9]|2([0-4][0-9]|5[0-5]))\.([01]?[0-9]?[0-9]|2([0-4][0-9]|5[0-5]))\.([01]?[0-9]?[0-9]|2([0-4][0-9]|5[0-5]))$");
        }

        /// <summary>
        /// 判断当前指定的IP地址是否可以连接.
        /// </summary>
        /// <param name="strIP">当前的IP地址值</param>
        /// <returns>如果成功连接则返回为true,如果未连接成功则返回为false</returns>
        public static bool TestNetConnectity(string strIP)
        {
            if (string.IsNullOrWhiteSpace(strIP))
            {
                return false;
            }

            Ping pingSender = new Ping();
            PingOptions pingOp = new PingOptions();
            pingOp.DontFragment = true;
            string addp = "you are a pig";
            byte[] addressByte = Encoding.ASCII.GetBytes(addp);

            // Reply timeout in milliseconds for the single echo request.
            int tmp_timeout = 120;

            // Send is synchronous. An unresolvable host name or a network error throws
            // PingException, which counts as unreachable.
            PingReply message;
            try
            {
                message = pingSender.Send(strIP, tmp_timeout, addressByte, pingOp);
            }
            catch (PingException)
            {
                return false;
            }

            // Timeouts and unreachable replies come back as statuses other than Success and give
            // false.
            return message.Status == IPStatus.Success;
        }

        /// <summary>
        /// 判断网络连接是否能连接
        /// </summary>
        public static bool TestHostNameConn()
        {
            // Always true; no connection is attempted.
            return true;
        }

        /// <summary>
        /// 检查网络连接状态
        /// </summary>
        public static bool PingMN()
        {
            // Always true; no status is checked.
            return true;
        }
    }
}
