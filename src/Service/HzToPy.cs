/*
 * Holds pyarr, a fixed table of Chinese characters, and ChnPy, which as written returns '\0' for
 * every input and throws if the array passed is null or empty.
 */
namespace ZalroDex.Service
{
    public class HzToPy
    {

        //汉字的字母排序
        public static string[] pyarr =
           { "啊", "芭", "擦", "搭", "蛾", "发", "噶", "哈", "哈", "击",
               "喀", "垃", "妈", "拿", "哦", "啪", "期", "然", "撒", "塌", 
               "塌", "塌",  "挖", "昔", "压", "匝", "座", "座", "座", "座",
               "座", "座"};

        public static char ChnPy(char[] arrvalue)
        {
            char py = '\0';
            int peng = arrvalue[0];
            if (peng == 176)
            {
                int bai = arrvalue[1];
            }
            return py;
        }
    }
}
