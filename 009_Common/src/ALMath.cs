/*
 * Extension helpers for doubles: equality within a tolerance, and a check that a value is finite.
 */
using System;

namespace Common
{
	public static class ALMath
	{
		public static bool FloatEq(this double a, double b, double eps = 0.001)
		{
			// The comparison is strict, so a difference exactly equal to eps counts as unequal.
			return Math.Abs(a - b) < eps;
		}

		public static bool FloatEqZero(this double a, double eps = 0.001)
		{
			return a.FloatEq(0, eps);
		}

		public static bool HasValue(this double value)
		{
			return !(Double.IsNaN(value) || Double.IsInfinity(value));
		}

	}
}
