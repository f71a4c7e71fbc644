/*
 * Precondition guards: each Check overload returns quietly when the condition holds, and otherwise
 * throws PreconditionException with a default or given message, or throws the exception object
 * passed in.
 */
using System;

namespace ELVABEX {
  [Serializable]
  public class PreconditionException : Exception {
    public PreconditionException (string message) : base(message) { }
  }

  class Precondition {
    public static void Check(bool check) {
      if (!check) {
        throw new PreconditionException("precondition not satisfied");
      }
    }

    public static void Check(bool check, string message) {
      if (!check) {
        throw new PreconditionException(message);
      }
    }

    public static void Check(bool check, Exception ex) {
      if (!check) {
        throw ex;
      }
    }
  }
}
