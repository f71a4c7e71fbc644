using System.Collections.Generic;

namespace ELVABEX.Tools {
	class ArrayUtils {
		/// <summary>
		/// Compares array according to lenght, contains and order of elements
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="a1"></param>
		/// <param name="a2"></param>
		/// <returns></returns>
		public static bool EqualContentAndOrder<T>(T[] a1, T[] a2) {
      // Also covers both arrays being null, which counts as equal.
      if (System.Object.ReferenceEquals(a1, a2)) {
        return true;
      }
      if (a1 == null || a2 == null) {
        return false;
      }
      if (a1.Length != a2.Length) {
        return false;
      }

      // Default comparer uses IEquatable<T> when present and handles null elements.
      EqualityComparer<T> comparer = EqualityComparer<T>.Default;
      for (int i = 0; i < a1.Length; i++) {
        if (!comparer.Equals(a1[i], a2[i])) {
          return false;
        }
      }
      return true;
    }
  }
}
