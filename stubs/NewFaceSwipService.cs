// Stand-in for the WeChat face-payment device and its service, which cannot be had here: no face
// device is found, and a payment asked of it is answered unpaid.
namespace ZalroDex.Service
{
    public static class NewFaceSwipService
    {
        /// <summary>
        /// Whether a face-payment device is ready.
        /// </summary>
        public static bool InitFaceSwip()
        {
            return false;
        }

        public static FSResult FaceSwipPay(string appid, string account, string body, string storeId, string storeName, string deviceNo, string billNo, string totalFee)
        {
            return new FSResult { IsSUCCESS = false, orderno = billNo, ErrorMsg = "刷脸设备不可用" };
        }
    }
}
