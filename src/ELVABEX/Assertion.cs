/*
 * Guard helpers that do nothing when the condition holds and otherwise throw an
 * AssertionException, with a default or given message, or the exception object passed in.
 */
using System;

namespace ELVABEX
{
	[Serializable]
	public class AssertionException : Exception
	{
		public AssertionException(string message): base(message) { }
	}

	class Assertion
	{
		public static void Check(bool check) {
			if (!check) {
				throw new AssertionException("assertion not satisfied");
			}
		}

		public static void Check(bool check, string message) {
			if (!check) {
				throw new AssertionException(message);
			}
		}

    public static void Check(bool check, Exception ex) {
			if (!check) {
				throw ex;
			}
		}
	}
}
