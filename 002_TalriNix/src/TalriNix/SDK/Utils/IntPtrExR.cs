/*
 * Reads forward through unmanaged memory: each read takes the value at the current offset and
 * advances the offset by the value's size. Arrays and strings are a count followed by that many
 * elements. Because this is a struct, a copy keeps its own offset.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TalriNix.SDK.Utils
{
	// Helper class that allows to read data allocated in unmanaged memory.
	
	public struct IntPtrExR
	{
		private IntPtr ptr_;
		private int pos_;
		
		public IntPtrExR(IntPtr ptr)
		{
			ptr_ = ptr;
			pos_ = 0;
		}
		
		
		public IntPtr ptr()
		{
			return ptr_;
		}
		
		
		public void set_ptr(IntPtr ptr)
		{
			// Lets one reader walk several buffers; the offset restarts at 0.
			ptr_ = ptr;
			pos_ = 0;
		}
		
		
		public bool readBool()
		{
			// Booleans take 4 bytes, and any non-zero value reads as true.
			bool ret = Convert.ToBoolean(Marshal.ReadInt32(ptr_, pos_));
			pos_ += 4;
			return ret;
		}
		
		
		public bool[] readBoolArray()
		{
			int num = readInt32();
			bool[] array = new bool[num];
			for(int i = 0; i < num; ++i) {
				array[i] = readBool();
			}
			return array;
		}
		
		
		public int readInt32()
		{
			int ret = Marshal.ReadInt32(ptr_, pos_);
			pos_ += 4;
			return ret;
		}
		
		
		public int[] readInt32Array()
		{
			int num = readInt32();
			int[] array = new int[num] ;
			for(int i = 0; i < num; ++i) {
				array[i] = readInt32();
			}
			return array;
		}
		
		
		public long readInt64()
		{
			long ret = Marshal.ReadInt64(ptr_, pos_);
			pos_ += 8;
			return ret;
		}
		
		
		public Int64[] readInt64Array()
		{
			// Unlike the other arrays, this count is 8 bytes wide.
			Int64 num = readInt64();
			Int64[] array = new Int64[num] ;
			for(int i = 0; i < num; ++i) {
				array[i] = readInt64();
			}
			return array;	
		}
		
		
		public byte readInt8()
		{
			byte ret = Marshal.ReadByte(ptr_, pos_);
			++pos_;
			return ret;
		}
		
		
		public byte[] readInt8Array()
		{
			int num = readInt32();
			byte[] array = new byte[num] ;
			for(int i = 0; i < num; ++i) {
				array[i] = readInt8();
			}
			return array;
		}
		
		
		public string readString()
		{
			StringBuilder sb = new StringBuilder();
			int num = readInt32();
			for(int i = 0; i < num; ++i) {
				// Each char is stored as a 4-byte int, so "ab" takes 4 + 8 = 12 bytes.
				sb.Append((char)readInt32());
			}
			return sb.ToString();
		}
		
		
		public string[] readStringArray()
		{
			int num = readInt32();
			string[] array = null;
			// A count of 0 yields null rather than an empty array.
			if(num > 0) array = new string[num];
			for(int i = 0; i < num; ++i) {
				array[i] = readString();
			}
			return array;	
		}
	}
}
