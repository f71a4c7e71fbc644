using System.Globalization;

namespace ELVABEX.Tools
{
    /// <summary>
    /// String formatting helpers.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// An amount of in-game money or stars with thousand separators, e.g. 1234567 gives
        /// "1,234,567".
        /// </summary>
        public static string FormatGameCurrency(int amount)
        {
            return amount.ToString("N0", CultureInfo.InvariantCulture);
        }
    }
}
