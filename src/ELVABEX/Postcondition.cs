/*
 * Postcondition guards: a false condition throws PostconditionException with a fixed default text
 * or the given message, while the third overload throws the supplied exception instead.
 */
using System;

namespace ELVABEX
{
	public class PostconditionException : Exception
	{
		public PostconditionException(string message): base(message) { }
	}

	class Postcondition
	{
		public static void Check(bool check) {
			if (!check) {
				throw new PostconditionException("assertion not satisfied");
			}
		}

		public static void Check(bool check, string message) {
			if (!check) {
				throw new PostconditionException(message);
			}
		}

    public static void Check(bool check, Exception ex) {

      if (!check) {
				throw ex;
			}
		}
	}
}
