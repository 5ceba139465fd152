/*
 * Holds one set of peak-integration settings as plain mutable state: a configuration id and name,
 * float thresholds and times, string start and end times, a run of int settings and a reserved
 * string. Values arrive either all at once through the full constructor, or one by one through
 * setters after the empty constructor, in any order. The class keeps no rule linking one field to
 * another and checks no ranges, so each setter overwrites exactly one field and nothing else. Only
 * the name, start time and end time getters pass their field through the inherited getStringValue;
 * every other getter returns the stored value as is.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using com.mt.Torretia.common.utils;

namespace com.mt.Torretia.common.model.program
{
	public class ProgramIntegrationParametersModel : BaseProgramModel
	{
		/// <summary>
		/// Identifier of the integration configuration; it stays 0 after the empty constructor
		/// until setIntegrationConfigurationId is called.
		/// </summary>
		private int integrationConfigurationId;

		private string name;

		private float threshold;

		private float width;

		private float area;

		/// <summary>
		/// Start and end times are kept as strings and never parsed here, so this model does not
		/// check that either is well formed or that the start comes before the end.
		/// </summary>
		private string startTime;

		private string endTime;

		/// <summary>
		/// From here to bEnableIEvents the settings are plain ints with no limits applied, so a
		/// caller can store any int value, including a negative one, and it is returned unchanged.
		/// </summary>
		private int integrationOff;

		private int negativePeakOff;

		private int smoothPoints;

		private int approxN;

		private float fCutOff;

		private float skimRatio;

		private float fDerivThresh;

		private float sDerivThresh;

		private int baseLinePoints;

		private float height;

		private float retTime;

		private float dTime;

		private int bSetAutom;

		private int bSetAbs;

		private int bBaseLineCorrect;

		private int peaksMsg;

		private int detectTp;

		private int smoothMethod;

		private int interpMethod;

		private int integrMode;

		private int detectIndex;

		private int calcMethod;

		private int bZeroApprox;

		private int bEnableIEvents;

		/// <summary>
		/// getReserved returns this field without going through getStringValue, so a null stored
		/// here reaches callers as null.
		/// </summary>
		private string reserved;

		/// <summary>
		/// Leaves every int at 0, every float at 0.0f and every string at null after
		/// BaseProgramModel's parameterless constructor has run, so each value must be set before
		/// it is meaningful.
		/// </summary>
		[LineNumberTable(new byte[] {159, 132, 98, 105})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProgramIntegrationParametersModel()
		{
		}

		/// <summary>
		/// Takes all 32 values positionally, in the same order as the fields are declared. Long
		/// runs of neighbouring parameters share a type, such as the ints from integrationOff to
		/// bEnableIEvents, so swapping two arguments at a call site still compiles and silently
		/// stores values in the wrong fields. Each argument is assigned once and not validated.
		/// </summary>
		[LineNumberTable(new byte[] {159, 131, 162, 105, 104, 104, 105, 106, 106, 105, 105, 105, 105, 105, 105, 106, 106, 106, 106, 105, 106, 106, 106, 105, 105, 105, 105, 105, 105, 105, 
			105, 105, 105, 105, 105, 105})]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ProgramIntegrationParametersModel(int integrationConfigurationId, string name, float threshold, float width, float area, string startTime, string endTime, int integrationOff, int negativePeakOff, int smoothPoints, int approxN, float fCutOff, float skimRatio, float fDerivThresh, float sDerivThresh, int baseLinePoints, float height, float retTime, float dTime, int bSetAutom, int bSetAbs, int bBaseLineCorrect, int peaksMsg, int detectTp, int smoothMethod, int interpMethod, int integrMode, int detectIndex, int calcMethod, int bZeroApprox, int bEnableIEvents, string reserved)
		{
			this.integrationConfigurationId = integrationConfigurationId;
			this.name = name;
			this.threshold = (float)threshold;
			this.width = (float)width;
			this.area = (float)area;
			this.startTime = startTime;
			this.endTime = endTime;
			this.integrationOff = integrationOff;
			this.negativePeakOff = negativePeakOff;
			this.smoothPoints = smoothPoints;
			this.approxN = approxN;
			this.fCutOff = (float)fCutOff;
			this.skimRatio = (float)skimRatio;
			this.fDerivThresh = (float)fDerivThresh;
			this.sDerivThresh = (float)sDerivThresh;
			this.baseLinePoints = baseLinePoints;
			this.height = (float)height;
			this.retTime = (float)retTime;
			this.dTime = (float)dTime;
			this.bSetAutom = bSetAutom;
			this.bSetAbs = bSetAbs;
			this.bBaseLineCorrect = bBaseLineCorrect;
			this.peaksMsg = peaksMsg;
			this.detectTp = detectTp;
			this.smoothMethod = smoothMethod;
			this.interpMethod = interpMethod;
			this.integrMode = integrMode;
			this.detectIndex = detectIndex;
			this.calcMethod = calcMethod;
			this.bZeroApprox = bZeroApprox;
			this.bEnableIEvents = bEnableIEvents;
			// Reserved is stored even when null; unlike name, startTime and endTime, its getter
			// will not route it through getStringValue.
			this.reserved = reserved;
		}

		[LineNumberTable(83)]
		public virtual int getIntegrationConfigurationId()
		{
			return integrationConfigurationId;
		}

		[LineNumberTable(new byte[] {159, 121, 162, 104})]
		public virtual void setIntegrationConfigurationId(int integrationConfigurationId)
		{
			this.integrationConfigurationId = integrationConfigurationId;
		}

		/// <summary>
		/// Returns the name through the inherited getStringValue rather than the raw field, so what
		/// a caller sees for a null or empty name depends on that helper, while setName stores its
		/// argument unchanged.
		/// </summary>
		[LineNumberTable(91)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getName()
		{
			return getStringValue(name);
		}

		[LineNumberTable(new byte[] {159, 119, 162, 104})]
		public virtual void setName(string name)
		{
			this.name = name;
		}

		[LineNumberTable(99)]
		public virtual float getThreshold()
		{
			return threshold;
		}

		[LineNumberTable(new byte[] {159, 117, 162, 105})]
		public virtual void setThreshold(float threshold)
		{
			this.threshold = (float)threshold;
		}

		[LineNumberTable(107)]
		public virtual float getWidth()
		{
			return width;
		}

		[LineNumberTable(new byte[] {159, 115, 162, 105})]
		public virtual void setWidth(float width)
		{
			this.width = (float)width;
		}

		[LineNumberTable(115)]
		public virtual float getArea()
		{
			return area;
		}

		[LineNumberTable(new byte[] {159, 113, 162, 105})]
		public virtual void setArea(float area)
		{
			this.area = (float)area;
		}

		/// <summary>
		/// Like getName, goes through getStringValue, so the text returned can differ from what
		/// setStartTime stored when that helper changes it.
		/// </summary>
		[LineNumberTable(123)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getStartTime()
		{
			return getStringValue(startTime);
		}

		[LineNumberTable(new byte[] {159, 111, 162, 104})]
		public virtual void setStartTime(string startTime)
		{
			this.startTime = startTime;
		}

		/// <summary>
		/// Uses the same getStringValue path as getStartTime, so both time strings are treated
		/// alike on the way out.
		/// </summary>
		[LineNumberTable(131)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual string getEndTime()
		{
			return getStringValue(endTime);
		}

		[LineNumberTable(new byte[] {159, 109, 162, 104})]
		public virtual void setEndTime(string endTime)
		{
			this.endTime = endTime;
		}

		[LineNumberTable(140)]
		public virtual int getIntegrationOff()
		{
			return integrationOff;
		}

		/// <summary>
		/// The value is stored exactly as given; no check is made here against negativePeakOff or
		/// any other setting.
		/// </summary>
		[LineNumberTable(new byte[] {159, 106, 66, 104})]
		public virtual void setIntegrationOff(int integrationOff)
		{
			this.integrationOff = integrationOff;
		}

		[LineNumberTable(148)]
		public virtual int getNegativePeakOff()
		{
			return negativePeakOff;
		}

		[LineNumberTable(new byte[] {159, 104, 66, 104})]
		public virtual void setNegativePeakOff(int negativePeakOff)
		{
			this.negativePeakOff = negativePeakOff;
		}

		[LineNumberTable(156)]
		public virtual int getSmoothPoints()
		{
			return smoothPoints;
		}

		[LineNumberTable(new byte[] {159, 102, 66, 104})]
		public virtual void setSmoothPoints(int smoothPoints)
		{
			this.smoothPoints = smoothPoints;
		}

		[LineNumberTable(164)]
		public virtual int getApproxN()
		{
			return approxN;
		}

		[LineNumberTable(new byte[] {159, 100, 66, 104})]
		public virtual void setApproxN(int approxN)
		{
			this.approxN = approxN;
		}

		/// <summary>
		/// The f in the getter and setter names is kept in lower case to match the field name
		/// fCutOff.
		/// </summary>
		[LineNumberTable(172)]
		public virtual float getfCutOff()
		{
			return fCutOff;
		}

		[LineNumberTable(new byte[] {159, 98, 66, 105})]
		public virtual void setfCutOff(float fCutOff)
		{
			this.fCutOff = (float)fCutOff;
		}

		[LineNumberTable(180)]
		public virtual float getSkimRatio()
		{
			return skimRatio;
		}

		[LineNumberTable(new byte[] {159, 96, 66, 105})]
		public virtual void setSkimRatio(float skimRatio)
		{
			this.skimRatio = (float)skimRatio;
		}

		[LineNumberTable(188)]
		public virtual float getfDerivThresh()
		{
			return fDerivThresh;
		}

		[LineNumberTable(new byte[] {159, 94, 66, 105})]
		public virtual void setfDerivThresh(float fDerivThresh)
		{
			this.fDerivThresh = (float)fDerivThresh;
		}

		[LineNumberTable(196)]
		public virtual float getsDerivThresh()
		{
			return sDerivThresh;
		}

		/// <summary>
		/// Stores any float, including negative, NaN or infinite values, without comparison to
		/// fDerivThresh.
		/// </summary>
		[LineNumberTable(new byte[] {159, 92, 66, 105})]
		public virtual void setsDerivThresh(float sDerivThresh)
		{
			this.sDerivThresh = (float)sDerivThresh;
		}

		[LineNumberTable(204)]
		public virtual int getBaseLinePoints()
		{
			return baseLinePoints;
		}

		/// <summary>
		/// No minimum is enforced, so 0 or a negative count is stored like any other int.
		/// </summary>
		[LineNumberTable(new byte[] {159, 90, 66, 104})]
		public virtual void setBaseLinePoints(int baseLinePoints)
		{
			this.baseLinePoints = baseLinePoints;
		}

		[LineNumberTable(212)]
		public virtual float getHeight()
		{
			return height;
		}

		[LineNumberTable(new byte[] {159, 88, 66, 105})]
		public virtual void setHeight(float height)
		{
			this.height = (float)height;
		}

		[LineNumberTable(220)]
		public virtual float getRetTime()
		{
			return retTime;
		}

		[LineNumberTable(new byte[] {159, 86, 66, 105})]
		public virtual void setRetTime(float retTime)
		{
			this.retTime = (float)retTime;
		}

		[LineNumberTable(228)]
		public virtual float getdTime()
		{
			return dTime;
		}

		[LineNumberTable(new byte[] {159, 84, 66, 105})]
		public virtual void setdTime(float dTime)
		{
			this.dTime = (float)dTime;
		}

		[LineNumberTable(236)]
		public virtual int getbSetAutom()
		{
			return bSetAutom;
		}

		[LineNumberTable(new byte[] {159, 82, 66, 104})]
		public virtual void setbSetAutom(int bSetAutom)
		{
			this.bSetAutom = bSetAutom;
		}

		[LineNumberTable(244)]
		public virtual int getbSetAbs()
		{
			return bSetAbs;
		}

		[LineNumberTable(new byte[] {159, 80, 66, 104})]
		public virtual void setbSetAbs(int bSetAbs)
		{
			this.bSetAbs = bSetAbs;
		}

		[LineNumberTable(252)]
		public virtual int getbBaseLineCorrect()
		{
			return bBaseLineCorrect;
		}

		[LineNumberTable(new byte[] {159, 78, 66, 104})]
		public virtual void setbBaseLineCorrect(int bBaseLineCorrect)
		{
			this.bBaseLineCorrect = bBaseLineCorrect;
		}

		[LineNumberTable(260)]
		public virtual int getPeaksMsg()
		{
			return peaksMsg;
		}

		[LineNumberTable(new byte[] {159, 76, 66, 104})]
		public virtual void setPeaksMsg(int peaksMsg)
		{
			this.peaksMsg = peaksMsg;
		}

		[LineNumberTable(268)]
		public virtual int getDetectTp()
		{
			return detectTp;
		}

		[LineNumberTable(new byte[] {159, 74, 66, 104})]
		public virtual void setDetectTp(int detectTp)
		{
			this.detectTp = detectTp;
		}

		[LineNumberTable(276)]
		public virtual int getSmoothMethod()
		{
			return smoothMethod;
		}

		[LineNumberTable(new byte[] {159, 72, 66, 104})]
		public virtual void setSmoothMethod(int smoothMethod)
		{
			this.smoothMethod = smoothMethod;
		}

		[LineNumberTable(284)]
		public virtual int getInterpMethod()
		{
			return interpMethod;
		}

		[LineNumberTable(new byte[] {159, 70, 66, 104})]
		public virtual void setInterpMethod(int interpMethod)
		{
			this.interpMethod = interpMethod;
		}

		[LineNumberTable(292)]
		public virtual int getIntegrMode()
		{
			return integrMode;
		}

		[LineNumberTable(new byte[] {159, 68, 66, 104})]
		public virtual void setIntegrMode(int integrMode)
		{
			this.integrMode = integrMode;
		}

		[LineNumberTable(300)]
		public virtual int getDetectIndex()
		{
			return detectIndex;
		}

		[LineNumberTable(new byte[] {159, 66, 66, 104})]
		public virtual void setDetectIndex(int detectIndex)
		{
			this.detectIndex = detectIndex;
		}

		[LineNumberTable(308)]
		public virtual int getCalcMethod()
		{
			return calcMethod;
		}

		[LineNumberTable(new byte[] {159, 64, 66, 104})]
		public virtual void setCalcMethod(int calcMethod)
		{
			this.calcMethod = calcMethod;
		}

		[LineNumberTable(316)]
		public virtual int getbZeroApprox()
		{
			return bZeroApprox;
		}

		[LineNumberTable(new byte[] {159, 62, 66, 104})]
		public virtual void setbZeroApprox(int bZeroApprox)
		{
			this.bZeroApprox = bZeroApprox;
		}

		[LineNumberTable(324)]
		public virtual int getbEnableIEvents()
		{
			return bEnableIEvents;
		}

		/// <summary>
		/// Last of the int settings; like the others it is written only by this setter or the full
		/// constructor.
		/// </summary>
		[LineNumberTable(new byte[] {159, 60, 66, 104})]
		public virtual void setbEnableIEvents(int bEnableIEvents)
		{
			this.bEnableIEvents = bEnableIEvents;
		}

		/// <summary>
		/// Unlike getName, getStartTime and getEndTime, this returns the field directly, so a null
		/// passed to setReserved or left by the empty constructor comes back as null.
		/// </summary>
		[LineNumberTable(332)]
		public virtual string getReserved()
		{
			return reserved;
		}

		[LineNumberTable(new byte[] {159, 58, 66, 104})]
		public virtual void setReserved(string reserved)
		{
			this.reserved = reserved;
		}
	}
}
