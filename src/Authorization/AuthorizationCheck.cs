/*
 * Declares a static flag and an assembly-internal static Verify method.
 */
namespace ZalroDex.Authorization
{
    class AuthorizationCheck
    {
        static bool isChecked;

        internal static void Verify()
        {
        }
    }
}
