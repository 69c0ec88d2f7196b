/*
 * Defines options for an existing target file and the HTTP method used.
 */
namespace Obmevia.Utility
{
    public enum FileExistsAction
    {
        Overwrite = 0,
        Append = 1,
        Cancel = 2,
    }

    public enum HttpVerb
    {
        GET = 0,
        POST = 1,
        HEAD = 2,
    }
}
