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
            double step = (double)Math.Pow(10, precision);
            double tmp = Math.Truncate(step * value);
            return tmp / step;
        }
    }
}
