/*
 * Runs peak detection on instrument traces once instrument data arrives. The caller supplies
 * integration parameters per serial and a list of serials with trace indices. success then
 * receives a HashMap from instruments to sample rows, pulls one column per trace index, sets the
 * detection parameters and integration events from the matching IntegrationParams, and returns all
 * found peaks as JSON through the command dispatcher.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;
using com.mt.Torretia.common.model.instrument;
using PeakDetection;
using java.util;
using System;
using Obmevan.CordovaLib.Commands;


namespace Obmevan.CordovaLib.Plugin.NIOInfrastructure
{
    /// <summary>
    /// Detection settings for one instrument, looked up by serial number in IntegrationParamsDict.
    /// m_dMinArea is divided by 60 before use, m_dMinWidth also sets the smoothing window, and
    /// m_dStart with m_dEnd adds a forced peak-start interval only when start is zero or more and
    /// end is above zero.
    /// </summary>
    public class IntegrationParams
    {
        public double m_dMinArea;
        public double m_dMinWidth;
        public double m_dThreshold;
        public double m_dStart;
        public double m_dEnd;
        public bool m_bNegativePeaks;
        
        public IntegrationParams()
        {

        }
    }

    public class IntegrationParamsDict: Dictionary<string, IntegrationParams>
    {
        public IntegrationParamsDict()
        {

        }
    }

    public class AnalyzeCallbackWrapper : TorretiaCallbackWrapper
    {
        /// <summary>
        /// One request: an instrument serial and trace indices, each used as a column index into
        /// that instrument's sample rows.
        /// </summary>
        public class TracesToAnalyze
        {
            public string sn { get; set; }
            public List<int> traces { get; set; }
            public TracesToAnalyze() { }
        }

        /// <summary>
        /// Result for one serial, with one PeakEx per trace that had data; serialized to JSON by
        /// JavaScriptSerializer.
        /// </summary>
        public class AnalyzedTraces
        {
            public class PeakEx
            {
                public int index { get; set; }
                public List<CPeak> peaks { get; set; }
                public PeakEx(int _index, CPeak[] _peaks)
                {
                    index = _index;
                    // Copies the array into a list for serialization.
                    peaks = new List<CPeak>(_peaks);
                }
            }
            public string sn { get; set; }
            public List<PeakEx> data { get; set; }

            
            
            public AnalyzedTraces(String SN)
            {
                sn = SN;
                data = new List<PeakEx>();
            }
        }

        private IntegrationParamsDict m_IntegrationParamsDict;
        private List<TracesToAnalyze> m_TracesToAnalyze;
        
        public AnalyzeCallbackWrapper(ICommandDispatcher commandDispatcher, String callbackId, IntegrationParamsDict integrationParamsDict, List<TracesToAnalyze> tracesToAnalyze) 
            : base(commandDispatcher, callbackId)
        {
            m_IntegrationParamsDict = integrationParamsDict;
            m_TracesToAnalyze = tracesToAnalyze;
        }

        /// <summary>
        /// Results follow the order of m_TracesToAnalyze; a serial with no parameters or no
        /// matching instrument still appears, with empty data.
        /// </summary>
        override public void success(object instrumentsMap)
        {

            List<AnalyzedTraces> analyzedTraces = new List<AnalyzedTraces>();
            var passedInstrumentsMap = (HashMap)instrumentsMap;
            // With no parameters at all, an empty list is sent, which serializes to [].
            if (m_IntegrationParamsDict.Count < 1)
            {
                var serResult = new JavaScriptSerializer().Serialize(analyzedTraces);
                _commandDispatcher.DispatchCommandResult(PluginResult.Status.OK, serResult, _callbackId);
                return;
            }

            foreach (var toAnalyze in m_TracesToAnalyze)
            {
                var analyzedTrace = new AnalyzedTraces(toAnalyze.sn);

                foreach (int cell in toAnalyze.traces)
                {
                    long[][] bdata = null;
                    BaseInstrument instr = null;
                    if (m_IntegrationParamsDict.ContainsKey(toAnalyze.sn))
                    {
                        var integrationParams = m_IntegrationParamsDict[toAnalyze.sn];

                        // Matches by serial number; this search is repeated for every trace index
                        // of the request.
                        foreach (BaseInstrument j in passedInstrumentsMap.keySet().toArray())
                        {
                            if (j.getSerialNumber().Equals(toAnalyze.sn))
                            {
                                instr = j;
                                bdata = (long[][])(passedInstrumentsMap.get(j));

                                break;
                            }
                        }

                        if (bdata != null && bdata.GetLength(0) > 0)
                        {
                            double[] dnr = new double[bdata.GetLength(0)];

                            // Rows are read up to the first null row and the array is cut to that
                            // length, so rows after a null are ignored.
                            for (var k = 0; k < bdata.GetLength(0); k++)
                            {
                                if (bdata[k] == null)
                                {
                                    Array.Resize(ref dnr, k);
                                    break;
                                }
                                
                                dnr[k] = bdata[k][cell];
                            }

                            var cParam = new CChromPeaks.CDetectParam();
                            cParam.Init();

                            var rate = instr.getDataRate();
                            // step is 1/rate/60; with a rate of 10 this is 1/600, and 600 samples
                            // give a stop of 1.0.
                            var step = 1.0 / rate / 60.0;

                            var intEvent = new CIntegrationEvent();
                            // This minimum-area event spans the whole trace, from 0 to the end of
                            // the last sample.
                            intEvent.m_dStartMin = 0.0;
                            intEvent.m_dStopMin = dnr.Length * step;
                            intEvent.m_dValue = integrationParams.m_dMinArea / 60.0;
                            intEvent.m_eIntEvent = eIntegrationEvents.IE_SET_MIN_A;
                            cParam.IntegrEvents.Add(intEvent);

                            if (integrationParams.m_dStart >= 0.0 && integrationParams.m_dEnd > 0.0)
                            {
                                var intEvent1 = new CIntegrationEvent();
                                intEvent1.m_dStartMin = integrationParams.m_dStart;
                                intEvent1.m_dStopMin = integrationParams.m_dEnd;
                                intEvent1.m_eIntEvent = eIntegrationEvents.IE_FORCE_PEAK_START;
                                cParam.IntegrEvents.Add(intEvent1);
                            }

                            if (integrationParams.m_bNegativePeaks)
                            {
                                var intEvent2 = new CIntegrationEvent();
                                intEvent2.m_dStartMin = intEvent.m_dStartMin;
                                // Covers the same whole-trace range as the minimum-area event.
                                intEvent2.m_dStopMin = intEvent.m_dStopMin;
                                intEvent2.m_eIntEvent = eIntegrationEvents.IE_ALLOW_NEGATIVE_PEAKS;
                                cParam.IntegrEvents.Add(intEvent2);
                            }

                            cParam.MinPeakArea = integrationParams.m_dMinArea / 60;
                            cParam.MinPeakWidth = integrationParams.m_dMinWidth;
                            cParam.FDerivThresh = integrationParams.m_dThreshold;

                            // Adding 0.5 before the int cast rounds to the nearest whole number:
                            // rate 10 and min width 0.05 give 10 × 0.05 × 60 = 30.
                            var smoothPoints = (int)(rate * integrationParams.m_dMinWidth * 60 + 0.5);
                            cParam.SmoothPoints = smoothPoints;
                            cParam.SDerivThresh = 100.0;

                            var peaks = new CChromPeaks();
                            peaks.PeakDetection(ref dnr, step, ref cParam, false);

                            Console.WriteLine(String.Format( "Found {0} peaks", peaks.GetPeaksNumber()));

                            // Every trace that had data adds an entry, even when no peaks were
                            // found.
                            analyzedTrace.data.Add(new AnalyzedTraces.PeakEx(cell, peaks.GetFoundPeaks()));
                        }
                    }
                }

                analyzedTraces.Add(analyzedTrace);
            }

            var result = new JavaScriptSerializer().Serialize(analyzedTraces);
            _commandDispatcher.DispatchCommandResult(PluginResult.Status.OK, result, _callbackId);
        }

    }


}
