/*
 * Plain result holder: a success flag, an order number and an error message.
 */
namespace ZalroDex.Service
{
    public class FSResult
    {
        public bool IsSUCCESS { get; set; }

        public string orderno { get; set; }
        public string ErrorMsg { get; set; }
    }
}
