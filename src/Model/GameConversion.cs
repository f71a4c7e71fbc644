using System;
using System.Globalization;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Unix time conversion and the display formatting of numbers, money, heights and dates, after
    /// the language settings (ConfigLangEntity) in the DataStorage. Without those settings the
    /// first entry of each table in Constants is used, with "," between thousands and "." before
    /// decimals. Bound as a singleton.
    /// </summary>
    public class GameConversion
    {
        #region Const

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

        private const string DefaultThousandSeparator = ",";

        private const string DefaultDecimalSeparator = ".";

        #endregion

        #region Properties

        [Inject]
        public IDataStorage DataStorage { get; set; }

        /// <summary>
        /// The currency symbol of the language settings, e.g. "€".
        /// </summary>
        public string SelectedCurrencySymbol
        {
            get
            {
                var lang = GetLang();
                return lang != null && lang.CurrencySymbol.Length > 0 ? lang.CurrencySymbol : Constants.CurrencySymbols[0];
            }
        }

        #endregion

        #region Static

        /// <summary>
        /// Seconds since 1970-01-01 00:00 UTC to a date: in local time (the default) or in UTC
        /// when toLocalTime is false.
        /// </summary>
        public static DateTime UnixTimestampToDateTime(uint stamp, bool toLocalTime = true)
        {
            var utc = UnixEpoch.AddSeconds(stamp);
            return toLocalTime ? utc.AddSeconds(GameTime.GetUtcOffset()) : utc;
        }

        /// <summary>
        /// A UTC date to seconds since 1970-01-01 00:00 UTC; dates before 1970 give 0.
        /// </summary>
        public static uint DateTimeToUnixTimestamp(DateTime dateTime)
        {
            var seconds = (dateTime - UnixEpoch).TotalSeconds;
            return seconds > 0 ? (uint)seconds : 0u;
        }

        #endregion

        #region Numbers

        /// <summary>
        /// The number rounded to the given decimals, with thousand and decimal separators, e.g.
        /// 12345.678 with 1 decimal gives "12,345.7".
        /// </summary>
        public string NumToString(double value, int decimals = 0)
        {
            var lang = GetLang();
            var format = new NumberFormatInfo
            {
                NumberGroupSeparator = lang != null && lang.ThousandSeparator.Length > 0 ? lang.ThousandSeparator : DefaultThousandSeparator,
                NumberDecimalSeparator = lang != null && lang.DecimalSeparator.Length > 0 ? lang.DecimalSeparator : DefaultDecimalSeparator,
                NumberDecimalDigits = Math.Max(0, decimals)
            };
            return Math.Round(value, Math.Max(0, decimals), MidpointRounding.AwayFromZero).ToString("N", format);
        }

        /// <summary>
        /// The amount with the currency symbol at the side the language settings name, e.g.
        /// "1.000 €".
        /// </summary>
        public string NumToCurrency(double amount)
        {
            var number = NumToString(amount, 0);
            var symbol = SelectedCurrencySymbol;
            var lang = GetLang();
            var position = lang != null && lang.ContainsKey("currency_position")
                ? lang.CurrencyPosition
                : ConfigLangEntity.CurrencyPositionType.LeftSpace;

            switch (position)
            {
                case ConfigLangEntity.CurrencyPositionType.Left:
                    return symbol + number;
                case ConfigLangEntity.CurrencyPositionType.Right:
                    return number + symbol;
                case ConfigLangEntity.CurrencyPositionType.RightSpace:
                    return number + " " + symbol;
                default:
                    return symbol + " " + number;
            }
        }

        /// <summary>
        /// A height in centimetres: "180 cm", or feet and inches ("5' 11\"") for the US system.
        /// </summary>
        public string NumToHeight(int centimeters)
        {
            var lang = GetLang();
            if (lang != null && lang.ContainsKey("measurement_system") &&
                lang.MeasurementSystem == ConfigLangEntity.MeasurementSystemType.Us)
            {
                var inches = (int)Math.Round(centimeters / Constants.CentimetersPerInch);
                var feet = inches / (int)Constants.InchPerFoot;
                return feet + "' " + (inches - feet * (int)Constants.InchPerFoot) + "\"";
            }

            return centimeters + " cm";
        }

        #endregion

        #region Dates

        public string StampToDateTime(DateTime dateTime)
        {
            return StampToDayMonthYear(dateTime) + " " + StampToHourMinutes(dateTime);
        }

        public string StampToDayMonth(DateTime dateTime)
        {
            return dateTime.ToString(Constants.DateFormatShortPatterns[DateFormatIndex()], CultureInfo.InvariantCulture);
        }

        public string StampToDayMonthYear(DateTime dateTime)
        {
            return dateTime.ToString(Constants.DateFormatPatterns[DateFormatIndex()], CultureInfo.InvariantCulture);
        }

        public string StampToYear(DateTime dateTime)
        {
            return dateTime.ToString(Constants.YearFormatPatterns[DateFormatIndex()], CultureInfo.InvariantCulture);
        }

        public string StampToHourMinutes(DateTime dateTime)
        {
            var lang = GetLang();
            var index = lang != null ? lang.TimeFormatIndex : 0;
            if (index < 0 || index >= Constants.TimeFormatPatterns.Length)
                index = 0;

            return dateTime.ToString(Constants.TimeFormatPatterns[index], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A duration in seconds as "hh:mm:ss", e.g. 3725 gives "01:02:05"; whole days count into
        /// the hours.
        /// </summary>
        public string StampToHourMinutesSeconds(int seconds)
        {
            var span = TimeSpan.FromSeconds(Math.Max(0, seconds));
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        /// <summary>
        /// A duration in seconds as "hh:mm:ss", preceded by the days when there are any, e.g.
        /// 90061 gives "1d 01:01:01".
        /// </summary>
        public string StampToDaysHoursMinutesSeconds(int seconds)
        {
            var span = TimeSpan.FromSeconds(Math.Max(0, seconds));
            var time = string.Format("{0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
            return span.Days > 0 ? span.Days + "d " + time : time;
        }

        #endregion

        #region Private

        private ConfigLangEntity GetLang()
        {
            return DataStorage != null ? DataStorage.Get<ConfigLangEntity>() : null;
        }

        private int DateFormatIndex()
        {
            var lang = GetLang();
            var index = lang != null ? lang.DateFormatIndex : 0;
            return index >= 0 && index < Constants.DateFormatPatterns.Length ? index : 0;
        }

        #endregion
    }
}
