// Stand-in for IKVM's java.math.BigInteger, on System.Numerics.BigInteger (Java's truncating divide/remainder).
using Num = System.Numerics;

namespace java.math
{
    public class BigInteger : java.lang.Object
    {
        private readonly Num.BigInteger v;
        private BigInteger(Num.BigInteger v) { this.v = v; }
        public BigInteger(string s)
        {
            if (!Num.BigInteger.TryParse(s, global::System.Globalization.NumberStyles.AllowLeadingSign, global::System.Globalization.CultureInfo.InvariantCulture, out v))
                throw new java.lang.NumberFormatException("For input string: \"" + s + "\"");
        }
        public static BigInteger valueOf(long l) => new BigInteger(new Num.BigInteger(l));
        public BigInteger multiply(BigInteger o) => new BigInteger(v * o.v);
        public BigInteger add(BigInteger o) => new BigInteger(v + o.v);
        /// <summary>
        /// Dividing by zero here throws .NET DivideByZeroException, where Java throws
        /// ArithmeticException.
        /// </summary>
        public BigInteger remainder(BigInteger o) => new BigInteger(Num.BigInteger.Remainder(v, o.v));
        public BigInteger divide(BigInteger o) => new BigInteger(Num.BigInteger.Divide(v, o.v));
        public override string toString() => v.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
        public override bool equals(object o) => o is BigInteger b && b.v == v;
        public override int hashCode() => v.GetHashCode();
    }
}
