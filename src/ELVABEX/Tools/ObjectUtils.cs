/*
 * Returns an object's hash code, or 0 when the reference is null.
 */
namespace ELVABEX.Tools
{
	class ObjectUtils
	{
		public static int SafeGetHashCode<T>(T value) where T : class
		{
			return value == null ? 0 : value.GetHashCode();
		}
	}
}
