/*
 * Names the WINTRUST_DATA option values passed to WinVerifyTrust: UI level, revocation check,
 * state action, object kind and provider flags, plus a choice of unmanaged allocator.
 */
namespace ZalroDex.Utils
{
    public enum AllocMethod
    {
        HGlobal = 0,
        CoTaskMem = 1,
    }

    public enum RevocationCheckFlags
    {
        None = 0,
        WholeChain = 1,
    }

    public enum StateAction
    {
        Ignore = 0,
        Verify = 1,
        Close = 2,
        AutoCache = 3,
        AutoCacheFlush = 4,
    }

    /// <summary>
    /// dwProvFlags of WINTRUST_DATA (WTD_SAFER_FLAG = 0x100).
    /// </summary>
    [System.Flags]
    public enum TrustProviderFlags
    {
        /// <summary>
        /// Bitwise OR with other provider bits works through [Flags]; only 0x100 is named.
        /// </summary>
        Safer = 0x100,
    }

    public enum UIContext
    {
        Execute = 0,
        Install = 1,
    }

    public enum UiChoice
    {
        All = 1,
        NoUI = 2,
        NoBad = 3,
        NoGood = 4,
    }

    public enum UnionChoice
    {
        File = 1,
        Catalog = 2,
        Blob = 3,
        Signer = 4,
        Cert = 5,
    }
}
