using System;

namespace Obretor.Net.Tools.SDK.Core
{
    public static class MathUtils
    {
        /// <summary>
        /// Drops digits beyond precision toward zero: 2.789 gives 2.78, and -2.789 gives -2.78.
        /// </summary>
        public static double TruncateDecimal(double value, int precision)
        {
            // Decimal arithmetic, so that 1.15 is not cut from its binary value 1.1499999...
            decimal step = (decimal)Math.Pow(10, precision);
            decimal tmp = Math.Truncate(step * (decimal)value);
            return (double)(tmp / step);
        }
    }
}
