using System.Collections.Generic;

namespace com.mt.Torretia.common.data.integration.model
{
    /// <summary>
    /// Collected eluate: from start to end (minutes) at one fraction valve position, with the
    /// share (%) of the analysed signal that falls on the conjugate with one DNA strand, the
    /// conjugate with two, free DNA and the rest, and the colour of the largest share. The whole
    /// run is a Fraction too, made of the fractions the valve collected.
    /// </summary>
    public class Fraction
    {
        public int position;
        public double start;
        public double end;
        public double conjugate1;
        public double conjugate2;
        public double dna;
        public double residual;
        public string color;
        public List<Fraction> fractions = new List<Fraction>();
    }
}
