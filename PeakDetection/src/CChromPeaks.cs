using System;
using System.Collections.Generic;
using System.Linq;

namespace PeakDetection
{
	/// <summary>
	/// Finds the peaks of one chromatogram trace.
	/// </summary>
	public class CChromPeaks
	{
		/// <summary>
		/// The detection settings; Init sets the defaults. Times and widths are in minutes, areas in
		/// signal units times minutes, FDerivThresh in signal units per minute.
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

		/// <summary>
		/// Finds the peaks of data, one point every step minutes. On the trace smoothed over
		/// SmoothPoints, a peak starts where the slope passes FDerivThresh and ends where, after its
		/// fall, the slope stays under it for SmoothPoints points (at least 3). A rise before that
		/// is a valley: the peaks on either side share one baseline, from the first start to the
		/// last end, and are split by a drop line at the lowest point. Height, area and half-height
		/// width are taken from the raw data over that baseline. By retention time a peak is dropped
		/// when negative, if noNegativePeaks or an IE_ALLOW_NEGATIVE_PEAKS event with m_lValue 0
		/// says so (one with m_lValue not 0 keeps it); under the minimum area or width (IE_SET_MIN_A
		/// and IE_SET_MIN_W events set them in their windows); inside an IE_INHIBIT_INTEGR window;
		/// and outside every IE_FORCE_PEAK_START window where there is one (the time range peaks are
		/// searched in). In PType an end that a kept peak shares is 'P' (drop line), any other 'B'.
		/// </summary>
		public void PeakDetection(ref double[] data, double step, ref CDetectParam param, bool noNegativePeaks)
		{
			m_Peaks.Clear();
			int n = data.Length, half = Math.Max(param.SmoothPoints, 1) / 2, confirm = Math.Max(param.SmoothPoints, 3);
			var events = param.IntegrEvents ?? new List<CIntegrationEvent>();
			Func<eIntegrationEvents, double, CIntegrationEvent> at = (kind, t) =>
				events.LastOrDefault(e => e.m_eIntEvent == kind && e.m_dStartMin <= t && t <= e.m_dStopMin);

			var sums = new double[n + 1];
			for (int i = 0; i < n; i++)
				sums[i + 1] = sums[i] + data[i];
			var s = new double[n];
			for (int i = 0; i < n; i++)
			{
				int a = Math.Max(0, i - half), b = Math.Min(n - 1, i + half);
				s[i] = (sums[b + 1] - sums[a]) / (b - a + 1);
			}
			Func<int, double> slope = i => (s[i + 1] - s[i - 1]) / (2 * step);
			double thresh = param.FDerivThresh, minArea = param.MinPeakArea, minWidth = param.MinPeakWidth;

			for (int i = 1; i < n - 1; i++)
			{
				int sign = slope(i) > thresh ? 1 : slope(i) < -thresh ? -1 : 0;
				if (sign == 0)
					continue;
				// Peak bounds of one baseline: its start, the valleys, its end.
				var cuts = new List<int> { i - 1 };
				bool falling = false;
				int low = i, flat = -1;
				for (; i < n - 1; i++)
				{
					double d = sign * slope(i);
					if (!falling)
					{
						falling = d < -thresh;
						low = i;
						continue;
					}
					if (sign * s[i] < sign * s[low])
						low = i;
					if (d > thresh)
					{
						cuts.Add(low);
						falling = false;
						flat = -1;
					}
					else if (d < -thresh)
						flat = -1;
					else if (flat < 0)
						flat = i;
					if (flat >= 0 && i - flat >= confirm)
						break;
				}
				cuts.Add(flat >= 0 ? flat : n - 1);
				AddPeaks(data, s, step, sign, cuts);
			}

			m_Peaks.RemoveAll(p => Math.Abs(p.Area) < (at(eIntegrationEvents.IE_SET_MIN_A, p.RTime)?.m_dValue ?? minArea)
				|| p.Width < (at(eIntegrationEvents.IE_SET_MIN_W, p.RTime)?.m_dValue ?? minWidth)
				|| at(eIntegrationEvents.IE_INHIBIT_INTEGR, p.RTime) != null
				|| p.Height < 0 && !(at(eIntegrationEvents.IE_ALLOW_NEGATIVE_PEAKS, p.RTime) is CIntegrationEvent allow ? allow.m_lValue != 0 : !noNegativePeaks)
				|| events.Any(e => e.m_eIntEvent == eIntegrationEvents.IE_FORCE_PEAK_START) && at(eIntegrationEvents.IE_FORCE_PEAK_START, p.RTime) == null);
			double heights = m_Peaks.Sum(p => Math.Abs(p.Height)), areas = m_Peaks.Sum(p => Math.Abs(p.Area));
			foreach (CPeak p in m_Peaks)
			{
				p.HeightPrc = 100 * Math.Abs(p.Height) / heights;
				p.AreaPrc = 100 * Math.Abs(p.Area) / areas;
				p.PType[0] = m_Peaks.Any(q => q.End == p.Beg) ? 'P' : 'B';
				p.PType[1] = m_Peaks.Any(q => q.Beg == p.End) ? 'P' : 'B';
			}
		}

		public int GetPeaksNumber()
		{
			return m_Peaks.Count;
		}

		public CPeak[] GetFoundPeaks()
		{
			return m_Peaks.ToArray();
		}

		/// <summary>
		/// Adds the peaks between consecutive cuts, over the straight baseline from the first cut to
		/// the last in the smoothed trace s.
		/// </summary>
		private void AddPeaks(double[] data, double[] s, double step, int sign, List<int> cuts)
		{
			int first = cuts[0], last = cuts[cuts.Count - 1];
			// Signal over the baseline, turned so that the peak points up.
			Func<double[], int, double> up = (v, j) => sign * (v[j] - s[first] - (s[last] - s[first]) * (j - first) / Math.Max(last - first, 1));
			for (int k = 0; k + 1 < cuts.Count; k++)
			{
				int beg = cuts[k], end = cuts[k + 1], top = beg;
				for (int j = beg; j <= end; j++)
					if (up(s, j) > up(s, top))
						top = j;
				double area = 0, shift = 0, curve = top > beg && top < end ? up(s, top - 1) - 2 * up(s, top) + up(s, top + 1) : 0;
				for (int j = beg; j < end; j++)
					area += (up(data, j) + up(data, j + 1)) / 2 * step;
				if (curve < 0)
					shift = (up(s, top - 1) - up(s, top + 1)) / (2 * curve);
				double height = up(data, top);
				var peak = new CPeak { RTime = (top + shift) * step, Beg = beg * step, End = end * step, Height = sign * height, Area = sign * area };
				peak.Width = (Cross(j => up(data, j), top, end, height / 2) - Cross(j => up(data, j), top, beg, height / 2)) * step;
				m_Peaks.Add(peak);
			}
		}

		/// <summary>
		/// Where the signal y first falls to level going from top towards limit, between points.
		/// </summary>
		private static double Cross(Func<int, double> y, int top, int limit, double level)
		{
			int dir = Math.Sign(limit - top), j = top;
			while (j != limit && y(j + dir) > level)
				j += dir;
			if (j == limit)
				return j;
			return j + dir * (y(j) - level) / (y(j) - y(j + dir));
		}
	}
}
