/*
 * Holds a peak's measurements, name, unit and a four-character type code, and converts them to and
 * from a fixed binary layout through BinarySerialization. PutToByteArray and GetFromByteArray must
 * list fields in the same order, which differs from declaration order because Selectivity follows
 * Concentration.
 */
using System;
using System.Diagnostics; 					//  Debug, Trace, Conditional
using System.Runtime.InteropServices; 		//  MarshalAs, UnmanagedType


namespace PeakDetection
{
	public class CPeak : ICloneable
	{
		public double RTime;
		public double Beg;
		public double End;
		public double RelRT;
		public double RatioRT;

		public double Height;
		public double Area;
		public double Concentration;

		public double HeightPrc;
		public double AreaPrc;
		public double ConcentrationPrc;

		public double Width;
		public double TailFact;
		public double PlatesNumb;
		public double Resolution;
		public double Selectivity;
		public double CapFactor;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
		public string Name;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
		public string Unit;


		public char[] PType;
		public byte byType;

		/// <summary>
		/// The type tests compare only the first two characters of PType.
		/// </summary>
		public bool IsBB()
		{
			return PType[0] == 'B' && PType[1] == 'B';
		}
		public bool IsBP()
		{
			return PType[0] == 'B' && PType[1] == 'P';
		}
		public bool IsPB()
		{
			return PType[0] == 'P' && PType[1] == 'B';
		}
		public bool IsPP()
		{
			return PType[0] == 'P' && PType[1] == 'P';
		}

		public bool IsSS()
		{
			return PType[0] == 'S' && PType[1] == 'S';
		}
		public bool IsSV()
		{
			return PType[0] == 'S' && PType[1] == 'V';
		}
		public bool IsVS()
		{
			return PType[0] == 'V' && PType[1] == 'S';
		}
		public bool IsVV()
		{
			return PType[0] == 'V' && PType[1] == 'V';
		}
		public bool IsManual()
		{
			return PType[2] == '+';
		}


		/// <summary>
		/// Zeroes every number, empties both strings and clears PType in place, keeping its array.
		/// </summary>
		public void Init()
		{

			RTime = 0.0;
			Beg = 0.0;
			End = 0.0;
			RelRT = 0.0;
			RatioRT = 0.0;
			Height = 0.0;
			Area = 0.0;
			Concentration = 0.0;
			HeightPrc = 0.0;
			AreaPrc = 0.0;
			ConcentrationPrc = 0.0;
			Width = 0.0;
			TailFact = 0.0;
			PlatesNumb = 0.0;
			Resolution = 0.0;
			Selectivity = 0.0;
			CapFactor = 0.0;
			Name = string.Empty;
			Unit = string.Empty;
			for (int n = 0; n < PType.Length; n++) 
				PType[n] = '\0';
			byType = 0; 	
		}
		public CPeak()
		{
			PType = new char[4];
			Init();
		}
		/// <summary>
		/// MemberwiseClone would share the PType array with the original, so the copy gets its own
		/// array. Strings are immutable and can stay shared.
		/// </summary>
		public object Clone()
		{
			CPeak o = (CPeak)this.MemberwiseClone();
			o.PType = new char[4];
			for(int i=0; i < this.PType.Length; i++)
				o.PType[i] = this.PType[i];
			return o;
		}


		/// <summary>
		/// The layout is 17 doubles (136 bytes), byType widened to a 4-byte int, Name and Unit as
		/// 40-byte fields and PType as 8 bytes: 228 bytes in all.
		/// </summary>
		public virtual int PutToByteArray(ref byte[] btArray, ref int iOffset)
		{
			int iRetVal = 0;
			try
			{ 
				BinarySerialization s = new BinarySerialization();

				s.Add(this.RTime);					
				s.Add(this.Beg);
				s.Add(this.End);
				s.Add(this.RelRT);
				s.Add(this.RatioRT);
				s.Add(this.Height);
				s.Add(this.Area);
				s.Add(this.Concentration);
				s.Add(this.Selectivity);
				s.Add(this.HeightPrc);
				s.Add(this.AreaPrc);
				s.Add(this.ConcentrationPrc);
				s.Add(this.Width);
				s.Add(this.TailFact);
				s.Add(this.PlatesNumb);
				s.Add(this.Resolution);
				s.Add(this.CapFactor);

				int  iByType = this.byType;
				s.Add(iByType);					
 
				// A Name or Unit longer than 20 characters writes nothing, which makes the record
				// 40 bytes shorter.
				s.Add(this.Name, 20);    
				s.Add(this.Unit, 20);    
				s.Add(this.PType);    

				// Cuts btArray to end right after this record, dropping any bytes past iOffset.
				// The method returns the new offset, or 0 if something threw.
				Array.Resize<byte>(ref btArray, iOffset + s.Size);
				Buffer.BlockCopy(s.Array, 0, btArray, iOffset, s.Size);
				iRetVal = iOffset + s.Size;
				iOffset = iOffset + s.Size;
			}
			catch(Exception ex)
			{
                Debugger.Log(0, Debugger.DefaultCategory, ex.Message);
			}

			return iRetVal;
		}

		public virtual bool  GetFromByteArray(byte[] btArray, ref int iOffset)
		{

			try
			{
				BinarySerialization o = new BinarySerialization(btArray, iOffset);


				o.Get(ref RTime);
				o.Get(ref Beg);
				o.Get(ref End);
				o.Get(ref RelRT);
				o.Get(ref RatioRT);
				o.Get(ref Height);
				o.Get(ref Area);
				o.Get(ref Concentration);
				o.Get(ref Selectivity);
				o.Get(ref HeightPrc);
				o.Get(ref AreaPrc);
				o.Get(ref ConcentrationPrc);
				o.Get(ref Width);
				o.Get(ref TailFact);
				o.Get(ref PlatesNumb);
				o.Get(ref Resolution);
				o.Get(ref CapFactor);

				int iByType = 0;
				o.Get(ref iByType);
				byType = (byte)iByType;

				// Name and Unit come back padded with trailing '\0' characters up to 20.
				o.Get(ref Name, 20);    
				o.Get(ref Unit, 20);    
				o.Get(ref PType);    

				// iOffset advances only on success. After an exception it keeps its old value, but
				// fields already read stay overwritten.
				iOffset = o.Offset;

				return true;
			}
			catch (Exception ex)
			{
                Debugger.Log(0, Debugger.DefaultCategory, ex.Message);
			}

			return false;
		}
	}

}
