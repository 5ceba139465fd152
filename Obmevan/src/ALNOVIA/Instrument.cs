using System;
using System.Collections.Generic;
using System.Linq;

namespace ALNOVIA
{
    /// <summary>
    /// One block of the ALNOVIA system (eluent delivery, injection, column, detection, fraction
    /// collection): its instruments by serial number, the first one added leading the block.
    /// </summary>
    public class Block
    {
        public Block()
        {
            Instruments = new Dictionary<string, Instrument>();
        }

        public Dictionary<string, Instrument> Instruments { get; set; }

        public string FirstInstrumentSN { get; set; }
    }

    /// <summary>
    /// An instrument of a block with its program lines, ordered by run time.
    /// </summary>
    public class Instrument
    {
        public Instrument( string sn )
        {
            SerialNumber = sn;
            Lines = new List<ProgramLine>();
        }

        public string SerialNumber { get; set; }

        public List<ProgramLine> Lines { get; set; }

        /// <summary>
        /// Run times (ms) at which the named parameter is set, with the value set.
        /// </summary>
        public IEnumerable<KeyValuePair<long, double>> Settings( string name )
        {
            return from line in Lines.OrderBy( l => l.RunTime )
                   from parameter in line.Parameters
                   where parameter.Name == name
                   select new KeyValuePair<long, double>( line.RunTime, parameter.Value );
        }
    }

    public class Pump : Instrument
    {
        public Pump( string sn ) : base( sn ) { }
    }

    public class Valve : Instrument
    {
        public Valve( string sn ) : base( sn ) { }
    }

    public class Detector : Instrument
    {
        public Detector( string sn ) : base( sn ) { }
    }

    /// <summary>
    /// A value a program line sets, named by its key in Constants.
    /// </summary>
    public class ProgramParameter
    {
        public string Name { get; set; }

        public double Value { get; set; }
    }
}
