using System;
using System.Collections.Generic;

namespace PeakDetection
{
	/// <summary>
	/// Finds the peaks of one chromatogram trace.
	/// </summary>
	public class CChromPeaks
	{
		/// <summary>
		/// The detection settings; Init sets the defaults.
		/// </summary>
		public struct CDetectParam
		{
			public List<CIntegrationEvent> IntegrEvents;
			public double MinPeakArea;
			public double MinPeakWidth;
			public double FDerivThresh;
			public int SmoothPoints;
			public double SDerivThresh;

			public void Init()
			{
				IntegrEvents = new List<CIntegrationEvent>();
			}
		}

		private readonly List<CPeak> m_Peaks = new List<CPeak>();

		public void PeakDetection(ref double[] data, double step, ref CDetectParam param, bool negativePeaks)
		{
			throw new NotImplementedException();
		}

		public int GetPeaksNumber()
		{
			return m_Peaks.Count;
		}

		public CPeak[] GetFoundPeaks()
		{
			return m_Peaks.ToArray();
		}
	}
}
