/*
 * Builds a sequential, Unicode-layout record for native code that points at an unmanaged copy of a
 * WinTrustFileInfo. The constructor marshals the given file info into a newly allocated block and
 * fixes the other options: no UI, no revocation checks, the Ignore state action, the Safer
 * provider flag and the Execute context. Dispose releases what marshaling allocated inside that
 * copy and then frees the block.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WinTrustNative {
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WinTrustData : IDisposable {
        /// <summary>
        /// Field order and types form the native layout, so reordering or retyping a field changes
        /// what native code reads.
        /// </summary>
        public uint CbStruct;

        public IntPtr PolicyCallbackData;

        public IntPtr SigSettings;

        public ZalroDex.Utils.UiChoice UiDisplay;

        public ZalroDex.Utils.RevocationCheckFlags RevocationChecks;

        public ZalroDex.Utils.UnionChoice UnionTarget;

        public IntPtr FileInfoPtr;

        public ZalroDex.Utils.StateAction StateChangeAction;

        public IntPtr StateDataPtr;

        private IntPtr UrlReference;

        public ZalroDex.Utils.TrustProviderFlags ProviderFlags;

        public ZalroDex.Utils.UIContext UiContextMode;

        [SecurityCritical]
        public WinTrustData(WinTrustInterop.WinTrustFileInfo fileInfo) {
            this.CbStruct = (uint)Marshal.SizeOf(typeof(WinTrustData));

            this.FileInfoPtr = Marshal.AllocHGlobal(
                Marshal.SizeOf(typeof(WinTrustInterop.WinTrustFileInfo)));
            // The copy carries the same KnownSubjectPtr value as fileInfo. The GUID block
            // therefore still belongs to fileInfo and is freed by its own Dispose, not by this
            // struct's.
            Marshal.StructureToPtr(
                fileInfo, this.FileInfoPtr, false);
            this.UnionTarget = ZalroDex.Utils.UnionChoice.File;
            this.PolicyCallbackData = IntPtr.Zero;
            this.SigSettings = IntPtr.Zero;
            this.UiDisplay = ZalroDex.Utils.UiChoice.NoUI;
            this.RevocationChecks = ZalroDex.Utils.RevocationCheckFlags.None;
            this.StateChangeAction = ZalroDex.Utils.StateAction.Ignore;
            this.StateDataPtr = IntPtr.Zero;
            this.UrlReference = IntPtr.Zero;
            this.ProviderFlags = ZalroDex.Utils.TrustProviderFlags.Safer;
            this.UiContextMode = ZalroDex.Utils.UIContext.Execute;
        }

        [SecurityCritical]
        public void Dispose() {
            this.Dispose(true);
        }

        [SecurityCritical]
        private void Dispose(bool disposing) {
            if (this.UnionTarget == ZalroDex.Utils.UnionChoice.File) {
                // DestroyStructure frees the unmanaged string that StructureToPtr made for
                // FilePath. It does not free the IntPtr fields.
                Marshal.DestroyStructure(this.FileInfoPtr,
                    typeof(WinTrustInterop.WinTrustFileInfo));
            }
            Marshal.FreeHGlobal(this.FileInfoPtr);
        }
    }
}
