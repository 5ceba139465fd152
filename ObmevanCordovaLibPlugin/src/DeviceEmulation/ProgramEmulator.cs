/*
 * Runs a timetable of lines on a periodic timer. start records the start time and fires
 * ProgramTask at once and then every getTimerPeriod milliseconds. Each tick calls sendDataAcq, and
 * once elapsed time reaches the current line's run time it calls changeStatusToNextLine and
 * advances; on the last line the index stays put and a done flag is set. stop only clears the
 * running flag, and the next tick disposes the timer and calls resetState. Subclasses supply the
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Obmevan.CordovaLib.Plugin.DeviceEmulation
{
	class ProgramEmulator
	{
		public enum EventState { OFF, ON, PULSE };

		private class StateObjClass
		{
			public System.Threading.Timer TimerReference;
			public bool m_bIsRunning;
		}

		protected List<ProgramLineBase> m_Program;
		protected long m_lStartTime;
		protected int m_iCurrentLine;
		protected bool m_bLastLineDone;
		StateObjClass StateObj;
		System.Threading.Timer m_Timer;

		private void ProgramTask( Object stateInfo )
		{
			StateObjClass data = (StateObjClass)stateInfo;
			long lXX = DateTime.Now.Ticks / 10000 - m_lStartTime;    // Current time rel time
			int iLine = m_iCurrentLine;                                   // current line index
			bool bLastOne = iLine == m_Program.Count() - 1;               // last line reached?

			// An empty program returns here on every tick, before any hook runs.
			if( iLine >= m_Program.Count || iLine < 0 )
			{
				return;
			}

			sendDataAcq(); // send visualization answer

			// At most one line fires per tick; e.g. with a 1000 ms period, lines at 0 and 500 fire
			// on the ticks at 0 and about 1000 ms.
			if( lXX >= m_Program[iLine].m_lRunTimeMs )
			{
				changeStatusToNextLine( bLastOne );
				if( !bLastOne )
				{
					m_iCurrentLine++;
				}
				m_bLastLineDone = bLastOne;
			}

			// iLine was range-checked above, so in practice a cleared running flag is what ends
			// the timer.
			if( iLine >= m_Program.Count() || !data.m_bIsRunning )
			{
				if( data.TimerReference != null )
				{
					data.TimerReference.Dispose();
				}
				resetState();
			}
		}

		public ProgramEmulator()
		{
			m_Program = new List<ProgramLineBase>();
			m_lStartTime = 0;
			m_iCurrentLine = 0;
			StateObj = new StateObjClass();
		}

		public string timePassedStr()
		{
			string str = "";
			if( StateObj.m_bIsRunning )
			{
				str = (DateTime.Now.Ticks / 10000 - m_lStartTime).ToString();
			}
			return str;
		}

		public long timePassed()
		{
			if( StateObj.m_bIsRunning )
			{
				return ( DateTime.Now.Ticks / 10000 - m_lStartTime );
			}
			return 0;
		}

		public void start()
		{
			m_lStartTime = DateTime.Now.Ticks / 10000;
			m_iCurrentLine = 0;
			m_bLastLineDone = false;

			var timerDelegate = new TimerCallback( ProgramTask );

			if( m_Timer != null )
			{
				// A restart replaces any earlier timer; both share StateObj, so its running flag
				// governs both.
				m_Timer.Dispose();
			}
			StateObj.m_bIsRunning = true;

			m_Timer = new System.Threading.Timer( timerDelegate, StateObj, 0, getTimerPeriod() );
			StateObj.TimerReference = m_Timer;
		}

		public void stop()
		{
			StateObj.m_bIsRunning = false;
		}

		public void addLine(ProgramLineBase line)
		{
			// A line numbered 0 starts a new program.
			if (line.m_iNumber == 0)
			{
				m_Program.Clear();
			}

			m_Program.Add( line );
		}

		public bool isLastLine()
		{
			// The index stays on the last line, so a flag tells that the last line has run.
			return m_bLastLineDone;
		}

		public bool isRunning()
		{
			return StateObj.m_bIsRunning;
		}

		public virtual UInt32 getTimerPeriod()
		{
			return 1000;
		}

		public virtual void changeStatusToNextLine(bool bLastOne)
		{
		}

		public virtual void sendDataAcq()
		{
		}

		public virtual void resetState()
		{
		}

		public class ProgramLineBase
		{
			public int m_iNumber;
			public long m_lRunTimeMs;
			public List<int> m_Events;

			public ProgramLineBase( int iEventCount )
			{
				m_Events = new List<int>( iEventCount );
				// Pre-filled with zeros so every event index below iEventCount can be read and
				// written.
				m_Events.AddRange( Enumerable.Repeat( 0, iEventCount ) );
			}
		}
	}
}
