/*
 * Defines the integration event kinds, and a record that pairs one kind with a start and stop time
 * in minutes plus an integer and a floating-point parameter.
 */
using System.Diagnostics; 					//  Debug, Trace, Conditional
using System.Runtime.InteropServices; 		//  MarshalAs, UnmanagedType


namespace PeakDetection
{
	/// <summary>
	/// The values are implicit, 0 through 21 in declaration order, so inserting or reordering
	/// members changes their numbers.
	/// </summary>
	public enum eIntegrationEvents
	{
		IE_ALLOW_NEGATIVE_PEAKS,
		IE_INHIBIT_INTEGR,
		IE_FORCE_PEAK,
		IE_FORCE_PEAK_START,
		IE_FORCE_PEAK_STOP,
		IE_FORCE_DROP_LINE,
		IE_SET_VV,
		IE_SET_PP,
		IE_TANGENTIAL_SKIM,
		IE_SET_MIN_H,
		IE_SET_MIN_A,
		IE_SET_MIN_W,
		IE_SET_LIFTOFF,
		IE_SET_TOUCHDOWN,
		IE_SET_PEAK_WIDTH,
		IE_EXPONENTIAL_SKIM,
		IE_FORCED_BL_BY_TIME,
		IE_FORCED_BL_BY_PEAK,
		IE_FORWARD_HORIZ_BY_TIME,
		IE_FORWARD_HORIZ_BY_PEAK,
		IE_REVERSE_HORIZ_BY_TIME,
		IE_REVERSE_HORIZ_BY_PEAK
	}


	
	public class CIntegrationEvent
	{
		public double m_dStartMin; 		// in minutes
		public double m_dStopMin; 		// in minutes
		public long	m_lValue;
		public double m_dValue;
		public eIntegrationEvents m_eIntEvent;

		/// <summary>
		/// A new event has a zero window at 0 minutes, zero parameters and IE_SET_MIN_W.
		/// </summary>
		public CIntegrationEvent()
		{
			m_dStartMin = 0.0; 	// in minutes
			m_dStopMin = 0.0; 	// in minutes
			m_lValue = 0;
			m_dValue = 0.0;
			m_eIntEvent = eIntegrationEvents.IE_SET_MIN_W;
		}
	}

}
