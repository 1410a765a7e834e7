// Stand-in for the host framework's range checkers, units and value formatters: the host program
// can't be had here and is not rebuilt. Only the members that src/ and the example host call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NationalInstruments.InstrumentFramework
{
    /// <summary>
    /// Checks a user's value: returns the value to keep, or refuses it with an error.
    /// </summary>
    public interface IRangeChecker
    {
        /// <summary>The value to keep; an error that names the attribute where it is refused.</summary>
        object Check(string attributeName, object value);
    }

    /// <summary>
    /// Refuses a value outside its bounds.
    /// </summary>
    public abstract class BoundsChecker<T> : IRangeChecker where T : IComparable<T>
    {
        /// <summary>Bounds, both allowed.</summary>
        protected BoundsChecker(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        /// <summary>The lower bound.</summary>
        protected T Minimum { get; }

        /// <summary>The upper bound.</summary>
        protected T Maximum { get; }

        /// <inheritdoc/>
        public virtual object Check(string attributeName, object value)
        {
            T number = (T)value;
            if (number.CompareTo(Minimum) < 0 || number.CompareTo(Maximum) > 0)
            {
                throw new ArgumentException(attributeName + " must be from " + Minimum + " to " + Maximum + ".");
            }

            return value;
        }
    }

    /// <summary>
    /// Refuses a real number outside its bounds.
    /// </summary>
    public class DefaultDoubleRangeChecker : BoundsChecker<double>
    {
        /// <summary>Bounds, both allowed.</summary>
        public DefaultDoubleRangeChecker(double minimum, double maximum) : base(minimum, maximum)
        {
        }
    }

    /// <summary>
    /// Refuses a whole number outside its bounds.
    /// </summary>
    public class DefaultIntegerRangeChecker : BoundsChecker<long>
    {
        /// <summary>Bounds, both allowed.</summary>
        public DefaultIntegerRangeChecker(long minimum, long maximum) : base(minimum, maximum)
        {
        }
    }

    /// <summary>
    /// The coercible range: a whole number outside its bounds is clamped into them.
    /// </summary>
    public class Range : BoundsChecker<long>
    {
        /// <summary>Bounds, both allowed.</summary>
        public Range(long minimum, long maximum) : base(minimum, maximum)
        {
        }

        /// <inheritdoc/>
        public override object Check(string attributeName, object value)
        {
            return Math.Max(Minimum, Math.Min(Maximum, (long)value));
        }
    }

    /// <summary>
    /// Refuses a key that the enum does not list.
    /// </summary>
    internal sealed class EnumKeyChecker<T> : IRangeChecker, IValueFormatter
    {
        private readonly Dictionary<T, string> labels;

        internal EnumKeyChecker(Dictionary<T, string> labels)
        {
            this.labels = labels;
        }

        public object Check(string attributeName, object value)
        {
            if (!labels.ContainsKey((T)value))
            {
                throw new ArgumentException(attributeName + " has no entry " + value + ".");
            }

            return value;
        }

        /// <summary>The label of the key.</summary>
        public string Format(object value, Units units) => labels[(T)value];
    }

    /// <summary>
    /// Keeps the unit of an attribute's value.
    /// </summary>
    public class DefaultMetricUnitsChecker
    {
        /// <summary>The unit kept.</summary>
        public DefaultMetricUnitsChecker(Units units)
        {
            Units = units;
        }

        /// <summary>The unit kept.</summary>
        public Units Units { get; }
    }

    /// <summary>
    /// Writes a value as text, with its unit.
    /// </summary>
    public interface IValueFormatter
    {
        /// <summary>The value as text, with its unit.</summary>
        string Format(object value, Units units);
    }

    /// <summary>
    /// A frequency with an SI prefix: 1.28 MHz.
    /// </summary>
    public class FrequencyFormatter : IValueFormatter
    {
        /// <inheritdoc/>
        public string Format(object value, Units units) => PlainFormatter.WithPrefix((double)value, 6, units);
    }

    /// <summary>
    /// A time with an SI prefix: 660 µs.
    /// </summary>
    public class SecondsFormatter : IValueFormatter
    {
        /// <inheritdoc/>
        public string Format(object value, Units units) => PlainFormatter.WithPrefix((double)value, 6, units);
    }

    /// <summary>
    /// A power on a log scale with two decimals: -10.25 dBm.
    /// </summary>
    public class LogUnitsFormatter : IValueFormatter
    {
        /// <inheritdoc/>
        public string Format(object value, Units units) =>
            ((double)value).ToString("F2", CultureInfo.InvariantCulture) + PlainFormatter.Symbol(units);
    }

    /// <summary>
    /// A percentage: 25 %.
    /// </summary>
    public class PercentageFormatter : IValueFormatter
    {
        /// <inheritdoc/>
        public string Format(object value, Units units) =>
            ((double)value).ToString("G6", CultureInfo.InvariantCulture) + PlainFormatter.Symbol(units);
    }

    /// <summary>
    /// At most a count of significant digits, with an SI prefix.
    /// </summary>
    internal sealed class DigitsFormatter : IValueFormatter
    {
        private readonly int digits;

        internal DigitsFormatter(int digits)
        {
            this.digits = digits;
        }

        public string Format(object value, Units units)
        {
            string format = "G" + digits;
            double rounded = double.Parse(((double)value).ToString(format, CultureInfo.InvariantCulture),
                CultureInfo.InvariantCulture);
            return PlainFormatter.WithPrefix(rounded, digits, units);
        }
    }

    /// <summary>
    /// The value as it stands, with its unit.
    /// </summary>
    internal sealed class PlainFormatter : IValueFormatter
    {
        private static readonly string[] Prefixes = { "p", "n", "µ", "m", "", "k", "M", "G", "T" };

        public string Format(object value, Units units) =>
            Convert.ToString(value, CultureInfo.InvariantCulture) + Symbol(units);

        /// <summary>The unit's symbol after a space, or nothing for no unit.</summary>
        internal static string Symbol(Units units)
        {
            switch (units)
            {
                case Units.Hertz: return " Hz";
                case Units.Second: return " s";
                case Units.PsdPowerLogScale:
                case Units.Decibels: return " dB";
                case Units.DbmPower:
                case Units.DecibelMilliwatts: return " dBm";
                case Units.Percent: return " %";
                default: return string.Empty;
            }
        }

        /// <summary>The value scaled to an SI prefix, with at most that many significant digits.</summary>
        internal static string WithPrefix(double value, int digits, Units units)
        {
            int power = value == 0 || double.IsInfinity(value)
                ? 0
                : (int)Math.Floor(Math.Log10(Math.Abs(value)) / 3);
            power = Math.Max(-4, Math.Min(4, power));
            string mantissa = (value / Math.Pow(1000, power)).ToString("G" + digits, CultureInfo.InvariantCulture);
            return mantissa + " " + Prefixes[power + 4] + Symbol(units).TrimStart();
        }
    }
}
