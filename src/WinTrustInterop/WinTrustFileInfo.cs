/*
 * Holds a file path and an optional subject GUID in a sequential, Unicode layout for marshaling to
 * native code. The constructor records the struct's marshaled size in CbStruct, leaves FileHandle
 * zero, and copies a non-empty GUID into a block on the unmanaged heap. Dispose frees that block.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace WinTrustInterop {
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WinTrustFileInfo : IDisposable {
        public uint CbStruct;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string FilePath;

        public IntPtr FileHandle;

        public IntPtr KnownSubjectPtr;

        [SecurityCritical]
        public WinTrustFileInfo(string filePath, Guid subject) {
            this.CbStruct = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
            this.FilePath = filePath;
            // Guid.Empty means no subject: the pointer stays zero and Dispose frees nothing.
            if (subject != Guid.Empty) {
                this.KnownSubjectPtr =
                    Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                Marshal.StructureToPtr(subject, this.KnownSubjectPtr, true);
            } else {
                this.KnownSubjectPtr = IntPtr.Zero;
            }
            this.FileHandle = IntPtr.Zero;
        }

        [SecurityCritical]
        public void Dispose() {
            this.Dispose(true);
        }

        [SecurityCritical]
        private void Dispose(bool disposing) {
            if (this.KnownSubjectPtr != IntPtr.Zero) {
                Marshal.DestroyStructure(this.KnownSubjectPtr, typeof(Guid));
                Marshal.FreeHGlobal(this.KnownSubjectPtr);
            }
        }
    }
}
