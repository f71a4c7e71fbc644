using UnityEngine;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Lookup tables are indexed in parallel: the same index picks the matching ISO, symbol or
    /// pattern, so their order must stay aligned.
    /// </summary>
    static class Constants
    {
        /// <summary>
        /// Centimeters per inch.
        /// https://en.wikipedia.org/wiki/Inch
        /// </summary>
        public static float CentimetersPerInch = 2.54f;

        /// <summary>
        /// Inch per foot.
        /// </summary>
        public static float InchPerFoot = 12;

        /// <summary>
        /// Currency's isos.
        /// </summary>
        public static readonly string[] CurrencyIsos =
        {
            "EUR",
            "USD",
            "GBP"
        };
        
        /// <summary>
        /// Currency symbols.
        /// </summary>
        public static readonly string[] CurrencySymbols =
        {
            "€",
            "$",
            "£"
        };

        /// <summary>
        /// Date format patterns.
        /// </summary>
        public static readonly string[] DateFormatPatterns =
        {
            "dd.MM.yyyy",
            "yyyy-MM-dd",
            "MM-dd-yyyy"
        };

        /// <summary>
        /// Year format patterns. Overrides DateFormat.
        /// </summary>
        public static readonly string[] YearFormatPatterns =
        {
            "yyyy",
            "yyyy",
            "yyyy"
        };

        /// <summary>
        /// Date format short patterns DateFormat patterns without the year. Overrides DateFormat.
        /// </summary>
        public static readonly string[] DateFormatShortPatterns =
        {
            "dd.MM",
            "MM-dd",
            "MM-dd"
        };

        /// <summary>
        /// Decimal separators.
        /// </summary>
        public static readonly string[] DecimalSeparators =
        {
            ".",
            ","
        };

        /// <summary>
        /// Time format patterns.
        /// </summary>
        public static readonly string[] TimeFormatPatterns =
        {
            "HH:mm",
            "h:mm tt",
            "h:mm tt"
        };
    }
}
