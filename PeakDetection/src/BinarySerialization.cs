/*
 * Packs primitive values, fixed-width Unicode strings and arrays into a byte buffer, and reads
 * them back in the same order. BinarySerializationEx holds stateless overloads. Each one copies a
 * value at an offset the caller supplies and advances that offset by the bytes used, with
 * BitConverter's machine byte order. BinarySerialization wraps one growable buffer and a single
 * cursor that its Add and Get calls share. The stream records no types or lengths, so values must
 * be read back in exactly the order and sizes they were written.
 */
using System;
using System.Text;
using System.Diagnostics; 					//  Debug, Trace, Conditional
using System.Runtime.InteropServices; 		//  MarshalAs, UnmanagedType
using System.ComponentModel; 		        //  Enums


namespace PeakDetection
{
	/// <summary>
	/// Every overload works at iOffset and advances it by the byte count it returns. None checks
	/// bounds itself, so an overrun shows up as the exception thrown by BitConverter or
	/// Buffer.BlockCopy, and the Serialize overloads need btArray to be large enough already.
	/// </summary>
	public static class BinarySerializationEx
	{
		public static int Serialize(int iVal, ref byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(int);
			byte[] bt = BitConverter.GetBytes(iVal);
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int DeSerialize(ref int iVal, byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(int);
			iVal = BitConverter.ToInt32(btArray, iOffset);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int Serialize(ushort usVal, ref byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(UInt16);
			byte[] bt = BitConverter.GetBytes(usVal);
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int DeSerialize(ref ushort usVal, byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(UInt16);
			usVal = BitConverter.ToUInt16(btArray, iOffset);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int Serialize(uint uiVal, ref byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(UInt32);
			byte[] bt = BitConverter.GetBytes(uiVal);
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int DeSerialize(ref uint uiVal, byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(UInt32);
			uiVal = BitConverter.ToUInt32(btArray, iOffset);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int Serialize(bool bVal, ref byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(bool);
			byte[] bt = BitConverter.GetBytes(bVal);
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int DeSerialize(ref bool bVal, byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(bool);
			bVal = BitConverter.ToBoolean(btArray, iOffset);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int Serialize(double dVal, ref byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(double);
			byte[] bt = BitConverter.GetBytes(dVal);
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// Unlike the other overloads, this returns a fresh 8-byte array and touches no buffer or
		/// offset.
		/// </summary>
		public static byte[] Serialize(double dVal)
		{ 
			byte[] bt = BitConverter.GetBytes(dVal);
			return bt;
		}
		public static int DeSerialize(ref double dVal, byte[] btArray, ref int iOffset)
		{
			int iSize = sizeof(double);
			dVal = BitConverter.ToDouble(btArray, iOffset);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// Writes a fixed field of iMaxLen*2 bytes of little-endian UTF-16, zero-padded after the
		/// text: "ab" with iMaxLen 20 gives 4 text bytes and 36 zero bytes, 40 in all. A string
		/// needing more than iMaxLen UTF-16 units returns -1, writes nothing and leaves iOffset
		/// unchanged.
		/// </summary>
		public static int Serialize(string str, int iMaxLen, ref byte[] btArray, ref int iOffset)
		{
			int iSize = iMaxLen * 2;   // Unicode symbol is 2 bytes long
			byte[] bt = new byte[iSize];
			UnicodeEncoding enc = new UnicodeEncoding();
			byte[] bt1 = enc.GetBytes(str);
			int iSize1 = bt1.Length;
			if (iSize1 > iSize)
			{
                return -1; 
			}
			Buffer.BlockCopy(bt1, 0, bt, 0, iSize1);
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// Always consumes iMaxLen*2 bytes and decodes the zero padding too, so a 20-character
		/// field holding "ab" comes back as "ab" followed by 18 '\0' characters.
		/// </summary>
		public static int DeSerialize(ref string sVal, int iMaxLen, byte[] btArray, ref int iOffset)
		{
			int iSize = iMaxLen * 2;   // Unicode symbol is 2 bytes long
			byte[] bt = new byte[iSize];

			Buffer.BlockCopy(btArray, iOffset, bt, 0, iSize);
			UnicodeEncoding enc = new UnicodeEncoding();
			sVal = enc.GetString(bt);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int Serialize(byte[] btArr, ref byte[] btArray, ref int iOffset)
		{
			int iSize = btArr.Length;
			Buffer.BlockCopy(btArr, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// The caller must allocate btDestArr beforehand, because its length decides how many bytes
		/// are read. The same rule holds for the other array DeSerialize overloads.
		/// </summary>
		public static int DeSerialize(ref byte[] btDestArr, byte[] btSrcArray, ref int iOffset)
		{
			int iSize = btDestArr.Length;

			Buffer.BlockCopy(btSrcArray, iOffset, btDestArr, 0, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}

		/// <summary>
		/// Buffer.BlockCopy copies a bool array as raw bytes, one byte per element.
		/// </summary>
		public static int Serialize(bool[] bArr, ref byte[] btArray, ref int iOffset)
		{
			int iSize = bArr.Length;
			Buffer.BlockCopy(bArr, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int DeSerialize(ref bool[] btDestArr, byte[] btSrcArray, ref int iOffset)
		{
			int iSize = btDestArr.Length;

			Buffer.BlockCopy(btSrcArray, iOffset, btDestArr, 0, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// Writes two bytes per char with no length prefix, so the reader must know the char count
		/// in advance.
		/// </summary>
		public static int Serialize(char[] ChArray, ref byte[] btArray, ref int iOffset)
		{
			UnicodeEncoding enc = new UnicodeEncoding();
			byte[] bt = enc.GetBytes(ChArray);
			int iSize = bt.Length;
			Buffer.BlockCopy(bt, 0, btArray, iOffset, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// Reads btDestArr.Length chars at two bytes each straight into the preallocated array.
		/// </summary>
		public static int DeSerialize(ref char[] btDestArr, byte[] btSrcArray, ref int iOffset)
		{
			 int iSize = btDestArr.Length * 2;

			Buffer.BlockCopy(btSrcArray, iOffset, btDestArr, 0, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		/// <summary>
		/// Goes element by element through the int overload, so the offset advances 4 bytes per
		/// element and the return value equals the bytes written.
		/// </summary>
		public static int Serialize(int[] piArray, ref byte[] btArray, ref int iOffset)
		{
			for(int i = 0; i < piArray.Length; i++)
                Serialize(piArray[i], ref btArray, ref iOffset);
			return piArray.Length * 4;
		}
		public static int DeSerialize(ref int[] btDestArr, byte[] btSrcArray, ref int iOffset)
		{
			 int iSize = btDestArr.Length * 4;

			Buffer.BlockCopy(btSrcArray, iOffset, btDestArr, 0, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
		public static int Serialize(double[] pdArray, ref byte[] btArray, ref int iOffset)
		{
			for (int i = 0; i < pdArray.Length; i++)
				Serialize(pdArray[i], ref btArray, ref iOffset);
			return pdArray.Length * 8;
		}
		public static int DeSerialize(ref double[] btDestArr, byte[] btSrcArray, ref int iOffset)
		{
			int iSize = btDestArr.Length * 8;

			Buffer.BlockCopy(btSrcArray, iOffset, btDestArr, 0, iSize);
			iOffset = iOffset + iSize;
			return iSize;
		}
	}

	/// <summary>
	/// Uses one buffer and one cursor, m_iOffset, for both writing and reading. Size counts the
	/// bytes added, while Array is usually longer, so callers should copy only Size bytes.
	/// </summary>
	public class BinarySerialization
	{
		private byte[] m_btArray;
		private int m_iOffset;
		private int m_iSize;
		/// <summary>
		/// m_iMaxSize tracks the buffer's current length, and m_iGrowUp is the extra slack added
		/// each time it grows.
		/// </summary>
		private int m_iMaxSize;
		private int m_iGrowUp;

		public int Size { get { return m_iSize; } }
		public int Offset { get { return m_iOffset; } }
		public byte[] Array { get { return m_btArray; } }

		public BinarySerialization()
		{
			m_iGrowUp = 100;
			m_iMaxSize = m_iGrowUp;
			m_btArray = new byte[m_iMaxSize];
			m_iSize = 0;
			m_iOffset = 0;
		}
		/// <summary>
		/// Copies the entire input and starts the cursor at iOffset, so reads begin there. Size is
		/// the whole input length, not the bytes after iOffset.
		/// </summary>
		public BinarySerialization(byte[] btArray, Int32 iOffset)
		{
			m_iGrowUp = 100;
			m_iMaxSize = m_iSize = btArray.Length;
			m_iOffset = iOffset;
			m_btArray = new byte[m_iMaxSize];
			Buffer.BlockCopy(btArray, 0, m_btArray, 0, m_iSize);
		}
		/// <summary>
		/// When the next write would pass the end, grows the buffer by the requested size plus 100
		/// bytes, keeping the existing bytes. For example, at offset 96 with capacity 100, a double
		/// needs 104, so capacity becomes 100 + 8 + 100 = 208.
		/// </summary>
		private void CheckSize(int iGrowUp)
		{
			if (m_iOffset + iGrowUp > m_iMaxSize)
			{
				m_iMaxSize += iGrowUp + m_iGrowUp;
				System.Array.Resize<byte>(ref m_btArray, m_iMaxSize);
			}
		}
		public void Add(int iVal)
		{
			this.CheckSize(sizeof(Int32));
			this.m_iSize += BinarySerializationEx.Serialize(iVal, ref this.m_btArray, ref this.m_iOffset);
		}
		/// <summary>
		/// Reads at the cursor and advances it. The value is both stored in iVal and returned.
		/// </summary>
		public Int32 Get(ref Int32 iVal)
		{
			BinarySerializationEx.DeSerialize(ref iVal, this.m_btArray, ref this.m_iOffset);
			return iVal;
		}
		public void Add(ushort usVal)
		{
			this.CheckSize(4);
			this.m_iSize += BinarySerializationEx.Serialize(usVal, ref this.m_btArray, ref this.m_iOffset);
		}
		public ushort Get(ref ushort usVal)
		{
			BinarySerializationEx.DeSerialize(ref usVal, this.m_btArray, ref this.m_iOffset);
			return usVal;
		}
		public void Add(UInt32 uiVal)
		{
			this.CheckSize(4);
			this.m_iSize += BinarySerializationEx.Serialize(uiVal, ref this.m_btArray, ref this.m_iOffset);
		}
		public UInt32 Get(ref UInt32 uiVal)
		{
			BinarySerializationEx.DeSerialize(ref uiVal, this.m_btArray, ref this.m_iOffset);
			return uiVal;
		}
		public void Add(bool bVal)
		{
			this.CheckSize(1);
			this.m_iSize += BinarySerializationEx.Serialize(bVal, ref this.m_btArray, ref this.m_iOffset);
		}
		public bool Get(ref bool bVal)
		{
			BinarySerializationEx.DeSerialize(ref bVal, this.m_btArray, ref this.m_iOffset);
			return bVal;
		}
		public void Add(double dVal)
		{
			this.CheckSize(8);
			this.m_iSize += BinarySerializationEx.Serialize(dVal, ref this.m_btArray, ref this.m_iOffset);
		}
		public double Get(ref double dVal)
		{
			BinarySerializationEx.DeSerialize(ref dVal, this.m_btArray, ref this.m_iOffset);
			return dVal;
		}
		/// <summary>
		/// Reserves the full field before writing. If the string is too long, nothing is written
		/// and Size stays the same, although the buffer may already have grown.
		/// </summary>
		public void Add(string str, int iMaxLen)
		{
			this.CheckSize(iMaxLen * 2);
			int iWritten = BinarySerializationEx.Serialize(str, iMaxLen, ref this.m_btArray, ref this.m_iOffset);
			if (iWritten > 0)
				this.m_iSize += iWritten;
		}
		public string Get(ref string sVal, int iMaxLen)
		{
			BinarySerializationEx.DeSerialize(ref sVal, iMaxLen, this.m_btArray, ref this.m_iOffset);
			return sVal;
		}
		public void Add(byte[] btArr)
		{
			this.CheckSize(btArr.Length);
			this.m_iSize += BinarySerializationEx.Serialize(btArr, ref this.m_btArray, ref this.m_iOffset);
		}
		public byte[] Get(ref byte[] btArr)
		{
			BinarySerializationEx.DeSerialize(ref btArr, this.m_btArray, ref this.m_iOffset);
			return btArr;
		}
		public void Add(bool[] bArr)
		{
			this.CheckSize(bArr.Length);
			this.m_iSize += BinarySerializationEx.Serialize(bArr, ref this.m_btArray, ref this.m_iOffset);
		}
		public bool[] Get(ref bool[] bArr)
		{
			BinarySerializationEx.DeSerialize(ref bArr, this.m_btArray, ref this.m_iOffset);
			return bArr;
		}
		public void Add(char[] ChArray)
		{
			this.CheckSize(2 * ChArray.Length);
			this.m_iSize += BinarySerializationEx.Serialize(ChArray, ref this.m_btArray, ref this.m_iOffset);
		}
		public char[] Get(ref char[] chArr)
		{
			BinarySerializationEx.DeSerialize(ref chArr, this.m_btArray, ref this.m_iOffset);
			return chArr;
		}
		public void Add(int[] piArray)
		{
			this.CheckSize(piArray.Length * 4);
			this.m_iSize += BinarySerializationEx.Serialize(piArray, ref this.m_btArray, ref this.m_iOffset);
		}
		public Int32[] Get(ref Int32[] piArr)
		{
			BinarySerializationEx.DeSerialize(ref piArr, this.m_btArray, ref this.m_iOffset);
			return piArr;
		}
		public void Add(double[] pdArray)
		{
			this.CheckSize(pdArray.Length * 8);
			this.m_iSize += BinarySerializationEx.Serialize(pdArray, ref this.m_btArray, ref this.m_iOffset);
		}
		public double[] Get(ref double[] pdArr)
		{
			BinarySerializationEx.DeSerialize(ref pdArr, this.m_btArray, ref this.m_iOffset);
			return pdArr;
		}

	}
}
