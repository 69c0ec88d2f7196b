// The program's "AndroidSql" statement resource and its message table are not part of this source:
// GetItem returns the item's key and getResString its number as text.
namespace ZalroDex.Service
{
    public static class ResourceUtil
    {
        public static string GetItem(string section, string key)
        {
            return key;
        }
    }

    public static class LangModel
    {
        public static string getResString(int id)
        {
            return id.ToString();
        }
    }
}
