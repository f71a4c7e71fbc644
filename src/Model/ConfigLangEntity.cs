/*
 * Exposes language and locale settings read from one record dictionary as typed values. Each
 * property reads a key through the base Entity mappers. Currency, currency position and
 * measurement system pass the raw text through a private switch that falls back to a default for
 * unrecognized text. The constructor sets both Type and Id to the fixed type name, replacing
 * whatever id the base constructor built, so each instance is constructed with the same Id.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ConfigLangEntity : Entity
    {
        public const string TypeName = "v_config_lang";

        public ConfigLangEntity(IDictionary<string, object> dict)
            : base("v_config_lang", dict)
        {
            // These run after the base constructor's BuildId, so they win. Example: a dict with
            // v_config_lang_id 7 first yields Id "v_config_lang/7" in the base, then becomes
            // "v_config_lang" here.
            Type = TypeName;
            Id = TypeName;
        }

        public Currencies Currency
        {
            get { return MapToCurrency("currency"); }
        }

        public CurrencyPositionType CurrencyPosition
        {
            get { return MapToCurrencyPosition("currency_position"); }
        }

        public string CurrencySymbol
        {
            get { return MapToString("currency_symbol"); }
        }

        public int DateFormatIndex
        {
            // MapToInt returns 0 when the key is missing, null or not convertible.
            get { return MapToInt("date_format"); }
        }

        public string DecimalSeparator
        {
            get { return MapToString("decimal_point"); }
        }

        public string LanguageCode
        {
            get { return MapToString("lcode"); }
        }

        public MeasurementSystemType MeasurementSystem
        {
            get { return MapToMeasurementSystem("measurement_system"); }
        }

        public TextDirectionType TextDirection
        {
            // This is a fixed value and no key is read, so this property never returns Rtl.
            get { return TextDirectionType.Ltr; }
        }

        public string ThousandSeparator
        {
            get { return MapToString("thousand_separator"); }
        }

        public int TimeFormatIndex
        {
            get { return MapToInt("time_format"); }
        }

        private Currencies MapToCurrency(string key)
        {
            // Convert.ToString turns a null value into an empty string, which falls through to the
            // Dollar default. The match is case-sensitive, so "eur" also gives Dollar.
            var currency = Convert.ToString(this[key]);

            switch (currency)
            {
                case "EUR":
                    return Currencies.Euro;
                case "DOLLAR":
                    return Currencies.Dollar;
                case "POUND":
                    return Currencies.Pound;
            }

            return Currencies.Dollar;
        }

        private CurrencyPositionType MapToCurrencyPosition(string key)
        {
            var currencyPosition = Convert.ToString(this[key]);

            switch (currencyPosition)
            {
                case "l":
                    return CurrencyPositionType.Left;
                case "ls":
                    return CurrencyPositionType.LeftSpace;
                case "r":
                    return CurrencyPositionType.Right;
                case "rs":
                    return CurrencyPositionType.RightSpace;
            }

            // Unrecognized or empty text, for example "x" or "L", yields LeftSpace.
            return CurrencyPositionType.LeftSpace;
        }

        private MeasurementSystemType MapToMeasurementSystem(string key)
        {
            var measurementSystem = Convert.ToString(this[key]);

            switch (measurementSystem)
            {
                case "us":
                    return MeasurementSystemType.Us;
                case "metric":
                    return MeasurementSystemType.Metric;
            }

            // Anything other than exactly "us" or "metric", for example "US", becomes Metric.
            return MeasurementSystemType.Metric;
        }

        public enum CurrencyPositionType
        {
            Right,
            RightSpace,
            Left,
            LeftSpace
        }

        public enum MeasurementSystemType
        {
            Metric,
            Us,
        }

        public enum TextDirectionType
        {
            Ltr,
            Rtl,
        }
    }
}
