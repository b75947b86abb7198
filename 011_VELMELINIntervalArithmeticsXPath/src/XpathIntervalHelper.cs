/*
 * Keeps an Interval alongside a "value;radius" string and a pair of doubles, all set once by a
 * constructor. Equality, hashing and text go only through the Interval, so helpers built from
 * different strings still match when their Intervals are equal.
 */
using System;

namespace VELMELIN.IntervalArithmetics.XPathImplementation
{
    internal class XpathIntervalHelper
    {
        public XpathIntervalHelper(Interval interval)
        {
            Interval = interval;
            ValueRadius = string.Format("{0};{1}", Interval.Value, Interval.Radius);
            ValueDecimal = new Tuple<double, double>(Interval.Value, Interval.Decimal);
        }

        public XpathIntervalHelper(string valueRadius)
        {
            ValueRadius = valueRadius;
            // Strips outer parentheses and splits on ';', so "(1.5;0.2)" gives "1.5" and "0.2";
            // without a ';', split[1] throws.
            var split = ValueRadius.Trim(new char[] { '(' }).Trim(new char[] { ')' }).Split(new char[] { ';' });
            // Here Item2 holds the parsed radius, read with the current culture's number format.
            ValueDecimal = new Tuple<double, double>(Convert.ToDouble(split[0]), Convert.ToDouble(split[1]));
            Interval = Interval.FromValueRadius(ValueDecimal.Item1, ValueDecimal.Item2);
        }

        public XpathIntervalHelper(double value, double radius)
            : this(Interval.FromValueRadius(value, radius))
        { }

        public Interval Interval { get; }

        public string ValueRadius { get; }

        public Tuple<double, double> ValueDecimal { get; }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            // The static object.Equals also handles a null Interval on either side.
            return Equals(Interval, ((XpathIntervalHelper)obj).Interval);
        }

        public override int GetHashCode()
        {
            return Interval.GetHashCode();
        }

        public override string ToString()
        {
            return Interval.ToString();
        }
    }
}
