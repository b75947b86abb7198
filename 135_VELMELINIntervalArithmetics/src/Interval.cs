/*
 * Immutable tolerance value: every factory and FromJSON go through the private constructor, which
 * makes the radius non-negative, and Value with Radius are the only stored state, used alike by
 * the bounds, Decimal, JSON, equality, hashing and text.
 */
using System;
using System.Globalization;
using System.Text.Json;

namespace VELMELIN.IntervalArithmetics
{
    /// <summary>
    /// A number with its tolerance, held as a centre value and a non-negative radius.
    /// </summary>
    public readonly struct Interval : IEquatable<Interval>
    {
        private Interval(double value, double radius)
        {
            Value = value;
            // Abs keeps the radius non-negative, so FromBounds(3, 1) gives 2±1 just as
            // FromBounds(1, 3) does.
            Radius = Math.Abs(radius);
        }

        public double Value { get; }

        public double Radius { get; }

        public double LeftBound => Value - Radius;

        public double RightBound => Value + Radius;

        /// <summary>
        /// The number of decimals the radius stands for (radius = 10^-decimals / 2); infinite for an
        /// exact value.
        /// </summary>
        public double Decimal => Radius == 0 ? double.PositiveInfinity : -Math.Log10(2 * Radius);

        public static Interval FromValueRadius(double value, double radius) => new Interval(value, radius);

        public static Interval FromBounds(double leftBound, double rightBound) =>
            new Interval((leftBound + rightBound) / 2, (rightBound - leftBound) / 2);

        /// <summary>
        /// Two decimals give radius 10^-2/2 = 0.005, whose Decimal reads back as 2.
        /// </summary>
        public static Interval FromValueDecimal(double value, int decimals) =>
            new Interval(value, Math.Pow(10, -decimals) / 2);

        public string ToJSON() => JsonSerializer.Serialize(new IntervalJson { Value = Value, Radius = Radius });

        public static Interval FromJSON(string json)
        {
            var parsed = JsonSerializer.Deserialize<IntervalJson>(json);
            return new Interval(parsed.Value, parsed.Radius);
        }

        /// <summary>
        /// Exact comparison of both doubles, with no tolerance; double.Equals treats NaN as equal
        /// to NaN, which keeps this in line with GetHashCode.
        /// </summary>
        public bool Equals(Interval other) => Value.Equals(other.Value) && Radius.Equals(other.Radius);

        public override bool Equals(object obj) => obj is Interval other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Value, Radius);

        /// <summary>
        /// Invariant culture keeps a dot as the decimal separator, e.g. 1.5±0.25.
        /// </summary>
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0}±{1}", Value, Radius);

        private sealed class IntervalJson
        {
            public double Value { get; set; }

            public double Radius { get; set; }
        }
    }
}
