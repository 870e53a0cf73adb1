/*
 * Writes forward into unmanaged memory and is the counterpart of IntPtrExR: allocate a buffer,
 * write values at an advancing offset, then release it. Nothing checks writes against the
 * allocated size, so the caller must size the buffer for every write.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TalriNix.SDK.Utils
{
	// Helper class that allows to write data into unmanaged memory.
	
	public struct IntPtrExW
	{
		private IntPtr ptr_;
		private int pos_;
		private bool mem_release_;
		
		public void allocate(int size, bool native = false)
		{
			ptr_ = IntPtr.Zero;
			// Memory from Natives gets mem_release_ false, so release leaves it alone; only
			// AllocHGlobal and string memory are freed here.
			if(native) {
				ptr_ = Natives.allocateMemory(size);
				mem_release_ = false;
			} else {
				ptr_ = Marshal.AllocHGlobal(size);
				mem_release_ = true;
			}
			if(ptr_ == IntPtr.Zero) 
				throw new Exception("[IntPtrExW::allocate] Cant allocate ptr_");
			pos_ = 0;
		}
		
		
		public void allocateString(string str)
		{
			ptr_ = IntPtr.Zero;
			ptr_ = Marshal.StringToHGlobalAnsi(str);
			if(ptr_ == IntPtr.Zero) {
				throw new Exception("[IntPtrExW::allocateString] Cant allocate string");
			}
			mem_release_ = true;
		}
		
		
		public void release()
		{
			if(ptr_ == IntPtr.Zero) 
				throw new Exception("[IntPtrExW::release] Cant released ptr_");
			// A freed buffer leaves the pointer at zero, so a second release throws.
			if(mem_release_) {
				Marshal.FreeHGlobal(ptr_);
				ptr_ = IntPtr.Zero;
			}
		}
		
		
		public IntPtr ptr()
		{
			return ptr_;
		}
		
		
		public void writeBool(bool val)
		{
			Marshal.WriteInt32(ptr_, pos_, Convert.ToInt32(val));
			pos_ += 4;
		}
		
		
		public void writeInt8(byte val)
		{
			Marshal.WriteByte(ptr_, pos_, val);
			++pos_;
		}
		
		
		public void writeInt8Array(byte[] bytes)
		{
			writeInt32(bytes.Length);
			for(int i = 0; i < bytes.Length; ++i) writeInt8(bytes[i]);
		}
		
		
		public void writeInt32(int val)
		{
			Marshal.WriteInt32(ptr_, pos_, val);
			pos_ += 4;
		}
		
		
		public void writeString(string str)
		{
			// The layout is the byte count, then writeInt8Array's own count and bytes, then a zero
			// byte, so "hi" takes 4 + 4 + 2 + 1 = 11 bytes.
			byte[] bytes = Encoding.Default.GetBytes(str);
			writeInt32(bytes.Length);
			writeInt8Array(bytes);
			writeInt8(0);
		}
	}
}
