/*
 * Immutable pair of strings; both readonly fields are set once by the constructor and may hold
 * null.
 */
namespace ELVABEX.MVCS.Model
{
    public class DoubleListVo
    {
        #region Members
        public readonly string Value1;
        public readonly string Value2;
        #endregion

        #region Constructor

        public DoubleListVo(string value1, string value2)
        {
            Value1 = value1;
            Value2 = value2;
        }

        #endregion
    }
}
