/*
 * Wraps a pointer from unmanaged memory and frees it with the matching Marshal call, either when
 * Dispose is called or from the finalizer. The implicit conversion lets the wrapper be passed
 * wherever an IntPtr is expected, while it still owns the block.
 */
using System;
using System.Runtime.InteropServices;

namespace NativeMemory
{
	internal sealed class UnmanagedMemoryHandle : IDisposable
	{
		~UnmanagedMemoryHandle()
		{
			Release(false);
		}

		private void Release(bool disposing)
		{
			if (handle != IntPtr.Zero)
			{
				if (allocMethod == ZalroDex.Utils.AllocMethod.HGlobal)
				{
					Marshal.FreeHGlobal(handle);
				}
				else if (allocMethod == ZalroDex.Utils.AllocMethod.CoTaskMem)
				{
					Marshal.FreeCoTaskMem(handle);
				}
				// Zeroing the pointer means a second Dispose, or the finalizer running later,
				// skips the free.
				handle = IntPtr.Zero;
			}
			if (disposing)
			{
				// Only the Dispose path suppresses finalization, because the finalizer calls
				// Release with false.
				GC.SuppressFinalize(this);
			}
		}

		public void Dispose()
		{
            Release(true);
		}

		public static implicit operator IntPtr(UnmanagedMemoryHandle memory)
		{
			return memory.handle;
		}

		internal UnmanagedMemoryHandle(IntPtr pointer, ZalroDex.Utils.AllocMethod method)
		{
			allocMethod = method;
			handle = pointer;
		}

		
		private ZalroDex.Utils.AllocMethod allocMethod;

		private IntPtr handle;
	}
}
