using System;
using System.Linq;

namespace ELVABEX.Tools {
  public class MathUtils {
		private static readonly Random SharedRandom = new Random();

		/// <summary>
		/// Prevents values from exceeding a provided range and returns the closest valid value.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="low"></param>
		/// <param name="high"></param>
		/// <returns></returns>
		public static double PreserveRange(double val,double low = 0,double high = 0) {
			// Low wins over high. When high is not above low, values above high are still capped,
			// so the default high of 0 caps everything at 0.
			if (val < low)
				return low;

			if (high > low)
				return  val > high
						? high
						: val;
				
			return val > high
					? high
					: val;
		}

		public static float PreserveRange(float val, float low = 0, float high = 0) {
			if (val < low)
				return low;

			if (high > low)
				return val > high
						? high
						: val;

			return val > high
					? high
					: val;
		}

		public static int PreserveRange(int val, int low = 0, int high = 0) {
			if (val < low)
				return low;

			if (high > low)
				return val > high
						? high
						: val;

			return val > high
					? high
					: val;
		}

		/// <summary>
		/// With equal true both bounds are inclusive; with false both are exclusive.
		/// </summary>
		public static bool IsBetween(long val,long low,long high,bool equal = true) {
				if (equal) {
						return  val >= low && val <= high;
				} else {
						return  val > low && val < high;
				}
		} 

		/// <summary>
		/// Round/Reduce an Int to a set of decimals.
		///
		/// e.g. Round(18642, 1000) = 19000
		///      Round(928, 100)    = 900
		/// </summary>
		/// <param name="i">Integer to round</param>
		/// <param name="nearest">Decimal precision to round i.</param>
		/// <returns>The rounded or reduced integer.</returns>
		public static int Round(int i, int nearest)
		{
			// Example: Round(18642, 1000) is (18642 + 500) / 1000 * 1000 = 19000. A nearest of 0
			// passes this check and then divides by zero.
			if (nearest % 10 != 0 && nearest > 0)
			{
				throw new ArgumentOutOfRangeException("nearest", "Must round to a positive multiple of 10");
			}
			return (i + 5 * nearest / 10) / nearest * nearest;
		}

		/// <summary>
		/// Test equality of two values by given epsilon.
		///
		/// Conceptually doing:
		/// return Math.Abs(a - b) < epsilon;
		/// </summary>
		/// <param name="a">First double value.</param>
		/// <param name="b">Second double value.</param>
		/// <param name="epsilon">Allowed difference between x and y.</param>
		/// <returns>True if |x - y| < epsilon</returns>
		public static bool NearlyEqual(double a, double b, double epsilon = 1e-45f)
		{
			var absA = Math.Abs(a);
			var absB = Math.Abs(b);
			var diff = Math.Abs(a - b);

			if (a == b)
			{
				// shortcut, handles infinities
				return true;
			}
			else if (a == 0 || b == 0 || diff < Double.Epsilon)
			{
				// a or b is zero or both are extremely close to it
				// relative error is less meaningful here
				return diff < epsilon;
			}
			else
			{
				// use relative error
				return (diff / (absA + absB)) < epsilon;
			}
		}

		/// <summary>
		/// Generate a random number
		/// </summary>
		/// <param name="from">Start number</param>
		/// <param name="to">End number</param>
		/// <returns>Random number between from and to</returns>
		public static int RandomNumberBetween(int from, int to)
		{
			// Lock because System.Random is not thread safe. The upper bound is exclusive: Next(1,
			// 6) yields 1 to 5.
			lock (SharedRandom) {
				return SharedRandom.Next(from, to);
			}
		}

		/// <summary>
		/// Checks is an expression is numeric
		/// </summary>
		/// <param name="expression"></param>
		/// <returns></returns>
		public static bool IsNumeric(object expression)
		{
		    // DateTime is rejected before the type checks.
		    if (expression == null || expression is DateTime)
            return false;

	    // Booleans count as numeric here.
	    if (expression is Int16   || expression is Int32   || expression is Int64   || expression is Decimal
	    || expression is Single  || expression is Double  || expression is Boolean)
            return true;

			try
			{
				double number;
				if (expression is string)
				    return Double.TryParse((string)expression, out number);

				return Double.TryParse(Convert.ToString(expression), out number);
			}
			catch { } // just dismiss errors but return false

			return false;
		}


  }
}
