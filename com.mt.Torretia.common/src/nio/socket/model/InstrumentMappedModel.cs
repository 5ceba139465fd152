/*
 * Carries one instrument's mapping details: a uuid, model, serial number, settings text, a float
 * data rate and, optionally, an array of active trace numbers. The six-argument constructor turns
 * each trace string into an int with Integer.parseInt, while the five-argument form leaves the
 * trace array null. Getters return the fields as stored, and the trace array has no setter, so it
 * is fixed once the object is built.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.mt.Torretia.common.utils;
using java.lang;

namespace com.mt.Torretia.common.nio.socket.model
{
	public class InstrumentMappedModel : java.lang.Object
	{
		private string uuid;

		private string instrumentModel;

		private string instrumentSerialNumber;

		private string instrumentSettings;

		private float dataRate;

		private int[] traces;

		[LineNumberTable(new byte[] {159, 139, 162, 105, 104, 104, 106, 104, 105})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public InstrumentMappedModel(string uuid, string instrumentModel, string serialNumber, float dataRate, string settings)
		{
			this.uuid = uuid;
			this.instrumentModel = instrumentModel;
			this.dataRate = (float)dataRate;
			instrumentSerialNumber = serialNumber;
			instrumentSettings = settings;
		}

		[LineNumberTable(new byte[] {159, 137, 162, 105, 104, 104, 106, 104, 137, 111, 105, 50, 135})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public InstrumentMappedModel(string uuid, string instrumentModel, string serialNumber, float dataRate, string settings, string[] activeTraces)
		{
			this.uuid = uuid;
			this.instrumentModel = instrumentModel;
			this.dataRate = (float)dataRate;
			instrumentSerialNumber = serialNumber;
			instrumentSettings = settings;
			// Sizes the int array to the input; a null activeTraces fails here on Length. Each
			// entry must be integer text: {"1", "3"} gives {1, 3}, while "a" or an empty string
			// makes Integer.parseInt throw NumberFormatException and no object is returned.
			traces = new int[activeTraces.Length];
			int num = 0;
			while (num < activeTraces.Length)
			{
				traces[num] = Integer.parseInt(activeTraces[num]);
				num++;
			}
		}

		[LineNumberTable(36)]
		public virtual string getUuid()
		{
			return uuid;
		}

		[LineNumberTable(new byte[] {159, 132, 66, 104})]
		public virtual void setUuid(string uuid)
		{
			this.uuid = uuid;
		}

		[LineNumberTable(44)]
		public virtual string getInstrumentModel()
		{
			return instrumentModel;
		}

		[LineNumberTable(new byte[] {159, 130, 66, 104})]
		public virtual void setInstrumentModel(string instrumentModel)
		{
			this.instrumentModel = instrumentModel;
		}

		[LineNumberTable(52)]
		public virtual float getDataRate()
		{
			return dataRate;
		}

		/// <summary>
		/// Returns the internal array itself, so element changes a caller makes show up in this
		/// object; after the five-argument constructor the result is null.
		/// </summary>
		[LineNumberTable(56)]
		public virtual int[] getActiveTraces()
		{
			return traces;
		}

		/// <summary>
		/// Takes an int although the field and both constructors use float, so the value is widened
		/// to float and a fractional rate can only be set through a constructor.
		/// </summary>
		[LineNumberTable(new byte[] {159, 127, 66, 105})]
		public virtual void setDataRate(int dataRate)
		{
			this.dataRate = dataRate;
		}

		[LineNumberTable(64)]
		public virtual string getInstrumentSerialNumber()
		{
			return instrumentSerialNumber;
		}

		[LineNumberTable(new byte[] {159, 125, 66, 104})]
		public virtual void setInstrumentSerialNumber(string instrumentSerialNumber)
		{
			this.instrumentSerialNumber = instrumentSerialNumber;
		}

		[LineNumberTable(72)]
		public virtual string getInstrumentSettings()
		{
			return instrumentSettings;
		}

		[LineNumberTable(new byte[] {159, 123, 66, 104})]
		public virtual void setInstrumentSettings(string instrumentSettings)
		{
			this.instrumentSettings = instrumentSettings;
		}
	}
}
