using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using ALNOVIA;
using com.mt.Torretia.common.data.integration.model;
using com.mt.Torretia.common.model.instrument;
using Obmevan.CordovaLib.Commands;
using PeakDetection;

namespace Obmevan.CordovaLib.Plugin.NIOInfrastructure
{
    /// <summary>
    /// Analyses an ALNOVIA run: the fraction valve of the program collects one fraction at each
    /// position; on the analysed traces the three largest peaks after the gradient starts are, in
    /// elution order, the conjugate with one DNA strand, the conjugate with two, and free DNA (with
    /// two peaks: conjugate and DNA; with one: conjugate). Each fraction gets the share of the
    /// signal that falls on each of them and on the rest.
    /// </summary>
    public class ALNOVIACallbackWrapper : TorretiaCallbackWrapper
    {
        private readonly ProgramWrapper _program;
        private readonly int _maxX;
        private Dictionary<string, BaseInstrument> _instruments;
        private Dictionary<string, long[][]> _data;

        /// <param name="maxX">end of the analysed time (minutes); 0 for the whole run</param>
        public ALNOVIACallbackWrapper( ICommandDispatcher commandDispatcher, String callbackId, List<JsProgramLine> programLines, int ladderLength, int maxX )
            : base( commandDispatcher, callbackId )
        {
            _program = new ProgramWrapper( ladderLength, 0 );
            _maxX = maxX;
            foreach ( var line in programLines ?? new List<JsProgramLine>() )
            {
                var programLine = new ProgramLine { RunTime = line.runTime };
                if ( line.gradient.HasValue )
                {
                    programLine.Parameters.Add( new ProgramParameter { Name = Constants.Gradient, Value = line.gradient.Value } );
                }
                if ( line.currentPosition.HasValue )
                {
                    programLine.Parameters.Add( new ProgramParameter { Name = Constants.Position, Value = line.currentPosition.Value } );
                }
                _program.AddOrCreateInstrument( line.instrumentSN, line.instrumentType ).Lines.Add( programLine );
            }
        }

        /// <summary>
        /// Keeps the run's traces and answers with the fractions of the last signal column of the
        /// program's detector (of every instrument but valves when the program has none).
        /// </summary>
        public void success( java.util.Map instrumentsMap )
        {
            _instruments = new Dictionary<string, BaseInstrument>();
            _data = new Dictionary<string, long[][]>();
            foreach ( BaseInstrument instrument in instrumentsMap.keySet().toArray() )
            {
                _instruments[ instrument.getSerialNumber() ] = instrument;
                _data[ instrument.getSerialNumber() ] = (long[][])instrumentsMap.get( instrument );
            }
            var detector = _program.Detection.FirstInstrumentSN;
            var traces = from sn in _data.Keys
                         where detector == null ? !_instruments[ sn ].IsValve() : sn == detector
                         select new KeyValuePair<string, int>( sn, _data[ sn ][ 0 ].Length - 1 );
            success( new JavaScriptSerializer().Serialize( Analyze( traces.ToList() ) ) );
        }

        /// <summary>
        /// The fractions of the run analysed again on the chosen traces, each {"sn":..,"traces":[columns]}.
        /// </summary>
        public Fraction updateFractions( string[] traces )
        {
            var serializer = new JavaScriptSerializer();
            return Analyze( ( from text in traces
                              let trace = serializer.Deserialize<AnalyzeCallbackWrapper.TracesToAnalyze>( text )
                              from cell in trace.traces
                              select new KeyValuePair<string, int>( trace.sn, cell ) ).ToList() );
        }

        private Fraction Analyze( List<KeyValuePair<string, int>> traces )
        {
            double end = 0;
            var sums = new Dictionary<Fraction, double[]>();
            var run = new Fraction();
            sums[ run ] = new double[ 4 ];
            if ( _program.FractionCollection.FirstInstrumentSN != null )
            {
                foreach ( var setting in _program.GetFractionValve().Settings( Constants.Position ) )
                {
                    var last = run.fractions.LastOrDefault();
                    if ( last == null || last.position != (int)setting.Value )
                    {
                        run.fractions.Add( new Fraction { position = (int)setting.Value, start = setting.Key / 60000.0, end = double.MaxValue } );
                        sums[ run.fractions.Last() ] = new double[ 4 ];
                        if ( last != null )
                        {
                            last.end = setting.Key / 60000.0;
                        }
                    }
                }
            }
            var gradientStart = _program.EluentDelivery.FirstInstrumentSN == null ? 0.0 : _program.GetPump().Settings( Constants.Gradient )
                .Where( s => s.Value > 0 ).Select( s => s.Key / 60000.0 ).DefaultIfEmpty( 0.0 ).First();

            foreach ( var trace in traces )
            {
                if ( !_data.ContainsKey( trace.Key ) )
                {
                    continue;
                }
                var rows = _data[ trace.Key ].Where( r => r != null && ( _maxX <= 0 || r[ 0 ] <= _maxX * 60000L ) ).ToArray();
                var signal = rows.Select( r => (double)r[ trace.Value ] ).ToArray();
                if ( signal.Length < 3 )
                {
                    continue;
                }
                double rate = _instruments[ trace.Key ].getDataRate(), step = 1.0 / rate / 60.0;
                var param = new CChromPeaks.CDetectParam();
                param.Init();
                // No integration settings come with an ALNOVIA run: smoothing over a second, slope
                // threshold 1 % of the trace's range per second.
                param.SmoothPoints = Math.Max( 3, (int)Math.Round( rate ) );
                param.FDerivThresh = ( signal.Max() - signal.Min() ) * 0.6;
                var detection = new CChromPeaks();
                detection.PeakDetection( ref signal, step, ref param, true );
                var found = detection.GetFoundPeaks().Where( p => p.RTime >= gradientStart )
                    .OrderByDescending( p => p.Area ).Take( 3 ).OrderBy( p => p.RTime ).ToList();
                // components: 0 conjugate1, 1 conjugate2, 2 dna, 3 the rest
                var kinds = found.Count == 3 ? new[] { 0, 1, 2 } : found.Count == 2 ? new[] { 0, 2 } : new[] { 0 };
                for ( int k = 0; k + 1 < rows.Length; k++ )
                {
                    double time = rows[ k ][ 0 ] / 60000.0, amount = Math.Max( 0, signal[ k ] ) * step;
                    int peak = found.FindIndex( p => p.Beg <= k * step && k * step < p.End );
                    int kind = peak < 0 ? 3 : kinds[ peak ];
                    sums[ run ][ kind ] += amount;
                    foreach ( var fraction in run.fractions.Where( f => f.start <= time && time < f.end ) )
                    {
                        sums[ fraction ][ kind ] += amount;
                    }
                    end = Math.Max( end, rows[ k + 1 ][ 0 ] / 60000.0 );
                }
            }
            run.fractions.RemoveAll( f => f.start >= end );
            run.end = end;
            foreach ( var fraction in sums.Keys )
            {
                fraction.end = Math.Min( fraction.end, end );
                var sum = sums[ fraction ];
                var total = sum.Sum();
                Func<int, double> share = kind => total > 0 ? Math.Round( 100 * sum[ kind ] / total, 2 ) : 0;
                fraction.conjugate1 = share( 0 );
                fraction.conjugate2 = share( 1 );
                fraction.dna = share( 2 );
                fraction.residual = share( 3 );
                fraction.color = total > 0 ? new[] { "blue", "orange", "black", "grey" }[ Array.IndexOf( sum, sum.Max() ) ] : "grey";
            }
            return run;
        }
    }
}
