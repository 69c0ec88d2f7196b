/*
 * Maps each PoleDisplayType value to a fixed string key.
 */
using ZalroDex.Utils;

namespace ZalroDex.Service
{
    public class EnumService
    {
        public static string returndistype(PoleDisplayType method)
        {
            string returnvalue = "";
            // Values without a case return the empty string.
            switch (method)
            {
                case PoleDisplayType.Change: returnvalue = "POS_Return"; break;
                case PoleDisplayType.Payment: returnvalue = "POS_Pay"; break;
                case PoleDisplayType.Price: returnvalue = "POS_Add"; break;
                case PoleDisplayType.Total: returnvalue = "POS_Total"; break;
            }
            return returnvalue;
        }
    }
}
