/*
 * Holds the running state of one instrument's data acquisition: output file name, identifier, data
 * rate, the block being filled, a block counter, the last timestamp and the accumulated duration.
 * The constructor asks the instrument for the first block at the given rate. After that, fields
 * change only through the setters and incrementBlockNumber, with no validation or locking.
 */
using System;
using System.Collections.Generic;
using java.util;
using com.mt.Torretia.common.model.instrument;

namespace com.mt.Torretia.common.data.acquisition.model
{ 
	public class DataAcquisitionItem : java.lang.Object
	{
		/// <summary>
		/// The constructor starts lastTimestamp at this same value, -1.
		/// </summary>
		public const long START_TIMESTAMP = -1L;

		/// <summary>
		/// A second negative value for lastTimestamp; nothing in this class assigns it.
		/// </summary>
		public const long PAUSED_TIMESTAMP = -2L;

		private BaseInstrument instrument;

		private string fileName;

		private string uuid;

		private float dataRate;

		private ArrayList currentBlock;

		private int currentBlockNumber;

		private long lastTimestamp;

		private long duration;

		public DataAcquisitionItem(BaseInstrument instrument, string fileName, string uuid, float dataRate)
		{
			this.instrument = instrument;
			this.fileName = fileName;
			this.uuid = uuid;
			this.dataRate = dataRate;
			// instrument must not be null here, because a method is called on it; the block is
			// whatever the instrument creates for this dataRate.
			currentBlock = instrument.createDataAcquisitionBlock(dataRate);
			currentBlockNumber = 0;
			duration = 0L;
			lastTimestamp = -1L;
		}
		
		public virtual BaseInstrument getInstrument()
		{
			return instrument;
		}
		
		public virtual void setInstrument(BaseInstrument instrument)
		{
			this.instrument = instrument;
		}
		
		public virtual string getFileName()
		{
			return fileName;
		}
		
		public virtual void setFileName(string fileName)
		{
			this.fileName = fileName;
		}
		
		public virtual string getUuid()
		{
			return uuid;
		}
		
		public virtual void setUuid(string uuid)
		{
			this.uuid = uuid;
		}
		
		public virtual float getDataRate()
		{
			return dataRate;
		}
		
		/// <summary>
		/// Changing the rate does not rebuild currentBlock; it keeps the block made for the
		/// constructor's rate unless setCurrentBlock replaces it.
		/// </summary>
		public virtual void setDataRate(float dataRate)
		{
			this.dataRate = dataRate;
		}
		
		public virtual List getCurrentBlock()
		{
			// Returns the stored list itself, so changes a caller makes to it change this item's
			// block.
			return currentBlock;
		}
		
		public virtual void setCurrentBlock(ArrayList currentBlock)
		{
			this.currentBlock = currentBlock;
		}
		
		public virtual int getCurrentBlockNumber()
		{
			return currentBlockNumber;
		}
		
		public virtual void setCurrentBlockNumber(int currentBlockNumber)
		{
			this.currentBlockNumber = currentBlockNumber;
		}
		
		/// <summary>
		/// Only the counter changes here; the current block is not replaced.
		/// </summary>
		public virtual void incrementBlockNumber()
		{
			currentBlockNumber++;
		}
		
		public virtual long getDuration()
		{
			return duration;
		}
		
		public virtual void setDuration(long duration)
		{
			this.duration = duration;
		}
		
		public virtual long getLastTimestamp()
		{
			return lastTimestamp;
		}
		
		public virtual void setLastTimestamp(long lastTimestamp)
		{
			this.lastTimestamp = lastTimestamp;
		}
	}
}
