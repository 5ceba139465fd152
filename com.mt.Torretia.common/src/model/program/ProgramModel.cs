/*
 * Describes a stored program tied to an instrument: a numeric program id and run time, plus string
 * instrument type, model, serial number, parameters, visibility text, block and name. The two
 * filling constructors differ only in how block and name start: the seven-argument form sets both
 * to the empty string, and the nine-argument form takes them from the caller. Getters for the
 * first five string fields pass through the inherited getStringValue, while block and name are
 * returned raw.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.mt.Torretia.common.utils;

namespace com.mt.Torretia.common.model.program
{
	public class ProgramModel : BaseProgramModel
	{
		private int programId;

		private int runTime;

		private string instrumentType;

		private string instrumentModel;

		private string instrumentSN;

		private string parameters;

		private string invisible;

		private string instrumentBlock;

		private string instrumentName;

		/// <summary>
		/// Leaves every field at its default, so getInstrumentBlock and getInstrumentName return
		/// null here rather than the empty string the seven-argument constructor gives.
		/// </summary>
		[LineNumberTable(new byte[] {159, 138, 162, 105})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProgramModel()
		{
		}

		[LineNumberTable(new byte[] {159, 137, 130, 105, 104, 104, 104, 105, 105, 105, 105, 108, 108})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProgramModel(int programId, int runTime, string instrumentType, string instrumentModel, string instrumentSN, string parameters, string invisible)
		{
			this.programId = programId;
			this.runTime = runTime;
			this.instrumentType = instrumentType;
			this.instrumentModel = instrumentModel;
			this.instrumentSN = instrumentSN;
			this.parameters = parameters;
			this.invisible = invisible;
			// This form has no block or name parameters; starting both as empty strings means
			// their raw getters do not return null for objects built this way until a setter
			// stores null.
			instrumentBlock = "";
			instrumentName = "";
		}

		[LineNumberTable(new byte[] {159, 134, 130, 105, 104, 104, 104, 105, 105, 105, 105, 105, 105})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProgramModel(int programId, int runTime, string instrumentType, string instrumentModel, string instrumentSN, string parameters, string invisible, string block, string instrumentName)
		{
			this.programId = programId;
			this.runTime = runTime;
			this.instrumentType = instrumentType;
			this.instrumentModel = instrumentModel;
			this.instrumentSN = instrumentSN;
			this.parameters = parameters;
			this.invisible = invisible;
			// The parameter is called block but is stored in instrumentBlock, so it is read back
			// through getInstrumentBlock.
			instrumentBlock = block;
			this.instrumentName = instrumentName;
		}

		[LineNumberTable(47)]
		public virtual int getProgramId()
		{
			return programId;
		}

		[LineNumberTable(new byte[] {159, 130, 162, 104})]
		public virtual void setProgramId(int programId)
		{
			this.programId = programId;
		}

		[LineNumberTable(55)]
		public virtual int getRunTime()
		{
			return runTime;
		}

		[LineNumberTable(new byte[] {159, 128, 162, 104})]
		public virtual void setRunTime(int runTime)
		{
			this.runTime = runTime;
		}

		[LineNumberTable(63)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getInstrumentType()
		{
			return getStringValue(instrumentType);
		}

		[LineNumberTable(new byte[] {159, 126, 162, 104})]
		public virtual void setInstrumentType(string instrumentType)
		{
			this.instrumentType = instrumentType;
		}

		[LineNumberTable(71)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getInstrumentModel()
		{
			return getStringValue(instrumentModel);
		}

		[LineNumberTable(new byte[] {159, 124, 162, 104})]
		public virtual void setInstrumentModel(string instrumentModel)
		{
			this.instrumentModel = instrumentModel;
		}

		[LineNumberTable(79)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getInstrumentSN()
		{
			return getStringValue(instrumentSN);
		}

		[LineNumberTable(new byte[] {159, 122, 162, 104})]
		public virtual void setInstrumentSN(string instrumentSN)
		{
			this.instrumentSN = instrumentSN;
		}

		[LineNumberTable(87)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getParameters()
		{
			return getStringValue(parameters);
		}

		[LineNumberTable(new byte[] {159, 120, 162, 104})]
		public virtual void setParameters(string parameters)
		{
			this.parameters = parameters;
		}

		[LineNumberTable(95)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getInvisible()
		{
			return getStringValue(invisible);
		}

		[LineNumberTable(new byte[] {159, 118, 162, 104})]
		public virtual void setInvisible(string invisible)
		{
			this.invisible = invisible;
		}

		/// <summary>
		/// Returns the field without getStringValue, so the result is null, the empty string or
		/// stored text, depending on which constructor or setter wrote it last.
		/// </summary>
		[LineNumberTable(103)]
		public virtual string getInstrumentBlock()
		{
			return instrumentBlock;
		}

		[LineNumberTable(new byte[] {159, 116, 162, 104})]
		public virtual void setInstrumentBlock(string instrumentBlock)
		{
			this.instrumentBlock = instrumentBlock;
		}

		/// <summary>
		/// Like getInstrumentBlock, bypasses getStringValue, so callers must handle a null left by
		/// the parameterless constructor.
		/// </summary>
		[LineNumberTable(111)]
		public virtual string getInstrumentName()
		{
			return instrumentName;
		}

		[LineNumberTable(new byte[] {159, 114, 162, 104})]
		public virtual void setInstrumentName(string instrumentName)
		{
			this.instrumentName = instrumentName;
		}
	}
}
