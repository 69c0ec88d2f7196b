/*
 * Carries an operation's outcome back to a caller: a success flag, a message, an integer return
 * code and up to three payload slots. Each slot is filled only by the constructor overload that
 * takes it, and all other slots keep their defaults.
 */
namespace ZalroDex.Entity
{
    public class BusinessResult
    {
        public bool Success;
        /// <summary>
        /// Stays -1 unless the (success, message, int) constructor sets it, so callers see -1
        /// whenever any other overload was used.
        /// </summary>
        public int iRetValue = -1;
        public string Message = string.Empty;
        public object Data = null;
        public object Data2 = null;
        public object[] ArrayData = null;

        public BusinessResult()
        {

        }
        public BusinessResult(bool success, string message, object data)
        {
            Success = success;
            Message = message;
            Data = data;
        }

        public BusinessResult(bool success, string message, object data, object data2)
        {
            Success = success;
            Message = message;
            Data = data;
            Data2 = data2;
        }


        public BusinessResult(bool success, string message, object[] array)
        {
            this.Success = success;
            Message = message;
            this.ArrayData = array;
        }

        public BusinessResult(bool success, string message)
        {
            this.Success = success;
            this.Message = message;
        }

        public BusinessResult(bool success, string message, int iretvalue)
        {
            this.Success = success;
            this.Message = message;
            this.iRetValue = iretvalue;
        }
    }
}
