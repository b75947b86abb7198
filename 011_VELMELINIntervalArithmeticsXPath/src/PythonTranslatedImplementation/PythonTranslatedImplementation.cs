/*
 * Implements interval arithmetic on uncertain numbers in one class, with each number given either
 * as "value;radius" text or as a Tuple<double, double> of value and decimal count. Every public
 * operation first parses its operands through iaf_splitValueThreshold, computes on value and
 * radius, and returns joined text, a bool, a radius or a (value, radius) tuple. The class holds no
 * fields, so calls are independent. Tuples from iaf_sum, iaf_min and iaf_max carry a radius, so
 * passing one back in reads its second item as a decimal count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.PythonTranslatedImplementation;

public class PythonTranslatedImplementation
{
    /// <summary>
    /// Raises 10 to a power one factor per step: 2 gives 10 * 10 * 1 = 100 and -2 gives 1 / 100;
    /// the only caller passes whole numbers, which end at the zero case.
    /// </summary>
    private double iaf_int_exp10(double power)
    {
        if (power == 0)
        {
            return 1;
        }

        return power >= 0 ? 10 * iaf_int_exp10(power - 1) : 1 / iaf_int_exp10(power * -1);
    }

    /// <summary>
    /// Turns a decimal count into half a unit in the last place: (3.14, 2) gives 10^-2 / 2 = 0.005
    /// and (7, 0) gives 0.5. An infinite count gives radius 0, and a fractional count is truncated
    /// toward zero before the power is taken.
    /// </summary>
    private double iaf_int_fact_threshold(Tuple<double, double> fact)
    {
        double t = fact.Item2;
        
        if (double.IsInfinity(t))
        {
            return 0;
        }

        return iaf_int_exp10((int)(t * -1)) / 2;
    }

    /// <summary>
    /// Normalises an operand to (value, radius): a tuple keeps its value and has its decimal count
    /// converted to a radius, and anything else goes through the string overload, so operands must
    /// be tuples or strings.
    /// </summary>
    private Tuple<double, double> iaf_splitValueThreshold(object fact)
    {
        if (fact is Tuple<double, double>)
        {
            return new Tuple<double, double>((fact as Tuple<double, double>).Item1, iaf_int_fact_threshold(fact as Tuple<double, double>));
        }

        return iaf_splitValueThreshold(fact as string);
    }

    /// <summary>
    /// Text without ";" is exact with radius 0; otherwise the part before the first ";" is the
    /// value and the next part the radius, both parsed with the invariant culture, so "1.5;0.25"
    /// gives (1.5, 0.25) on any locale.
    /// </summary>
    private Tuple<double, double> iaf_splitValueThreshold(string fact)
    {
        if (!fact.Contains(";"))
        {
            return new Tuple<double, double>(Double.Parse(fact, CultureInfo.InvariantCulture), 0);
        }
        else
        {
            string[] split = fact.Split(';');
            return new Tuple<double, double>(Double.Parse(split[0], CultureInfo.InvariantCulture), Double.Parse(split[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The invariant culture keeps a dot as decimal separator on every locale, matching the format
    /// iaf_splitValueThreshold reads.
    /// </summary>
    private string iaf_joinValueThreshold(double item1, double item2)
    {
        return $"{item1.ToString(CultureInfo.InvariantCulture)};{item2.ToString(CultureInfo.InvariantCulture)}";
    }

    /// <summary>
    /// Each of the five *_threshold methods returns the same number, the combined radius of both
    /// operands, which is the tolerance its matching comparison allows; "10;1" and "12;0.5" give
    /// 1.5.
    /// </summary>
    public double iaf_numeric_greater_equal_than_threshold(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return parsedA.Item2 + parsedB.Item2;
    }

    public double iaf_numeric_greater_than_threshold(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return parsedA.Item2 + parsedB.Item2;
    }

    public double iaf_numeric_less_equal_than_threshold(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return parsedA.Item2 + parsedB.Item2;
    }

    public double iaf_numeric_less_than_threshold(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return parsedA.Item2 + parsedB.Item2;
    }

    public double iaf_numeric_equal_threshold(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return parsedA.Item2 + parsedB.Item2;
    }

    /// <summary>
    /// Sums values and radii separately and returns a tuple, not text: "1;0.5" and (2, 1) give (3,
    /// 0.55), the tuple's one decimal becoming radius 0.05.
    /// </summary>
    public Tuple<double, double> iaf_sum(params object[] items)
    {
        if (items.Count() == 0)
        {
            return new Tuple<double, double>(0, 0);
        }

        List<double> valueList = new List<double>();
        List<double> thresholdList = new List<double>();

        foreach (var item in items)
        {
            Tuple<double, double> splittedItem = iaf_splitValueThreshold(item);
            valueList.Add(splittedItem.Item1);
            thresholdList.Add(splittedItem.Item2);
        }

        return new Tuple<double, double>(valueList.Sum(), thresholdList.Sum());
    }

    /// <summary>
    /// "10;1" and "12;1" differ by 2, which does not exceed the radius sum 2, so they are equal,
    /// while "13;1" is not.
    /// </summary>
    public bool iaf_numeric_equal(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = iaf_splitValueThreshold(paramB);
        return Math.Abs(splitedParamA.Item1 - splitedParamB.Item1) <= splitedParamA.Item2 + splitedParamB.Item2;
    }

    /// <summary>
    /// True when the first value is below the second or above it by less than the combined radius:
    /// "12;1" against "10;1" gives 2 &lt; 2, false, while the less-equal test gives true.
    /// </summary>
    public bool iaf_numeric_less_than(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = iaf_splitValueThreshold(paramB);
        return splitedParamA.Item1 - splitedParamB.Item1 < splitedParamA.Item2 + splitedParamB.Item2;
    }

    public bool iaf_numeric_less_equal_than(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = iaf_splitValueThreshold(paramB);
        return splitedParamA.Item1 - splitedParamB.Item1 <= splitedParamA.Item2 + splitedParamB.Item2;
    }

    /// <summary>
    /// True unless the first value falls to or below the second lowered by both radii: "10;1"
    /// against "12;1" compares 10 with 10, false here and true for greater-equal.
    /// </summary>
    public bool iaf_numeric_greater_than(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = iaf_splitValueThreshold(paramB);
        return splitedParamA.Item1 > splitedParamB.Item1 - (splitedParamA.Item2 + splitedParamB.Item2);
    }

    public bool iaf_numeric_greater_equal_than(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = iaf_splitValueThreshold(paramB);
        return splitedParamA.Item1 >= splitedParamB.Item1 - (splitedParamA.Item2 + splitedParamB.Item2);
    }

    /// <summary>
    /// "1;0.1" plus (2, 1) gives 3 with radius about 0.15, the tuple contributing 0.05.
    /// </summary>
    public string iaf_numeric_add(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return iaf_joinValueThreshold(parsedA.Item1 + parsedB.Item1, parsedA.Item2 + parsedB.Item2);
    }

    /// <summary>
    /// Radii add even though the values subtract, because both spreads widen the difference:
    /// "5;0.1" minus "2;0.2" gives 3 with radius about 0.3.
    /// </summary>
    public string iaf_numeric_subtract(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        return iaf_joinValueThreshold(parsedA.Item1 - parsedB.Item1, parsedA.Item2 + parsedB.Item2);
    }

    /// <summary>
    /// The result is the quotient of the values, and the radius is the largest distance from it to
    /// the four bound quotients: "6;0.6" over "3;0.3" gives 2 with corners 2, about 2.444, about
    /// 1.636 and 2, so radius about 0.444. A divisor bound of exactly zero gives an infinite or NaN
    /// quotient rather than an exception.
    /// </summary>
    public string iaf_numeric_divide(object paramA, object paramB)
    {
        Tuple<double, double> parsedA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> parsedB = iaf_splitValueThreshold(paramB);
        double result = (parsedA.Item1 / parsedB.Item1);
        double a = ((parsedA.Item1 + parsedA.Item2) / (parsedB.Item1 + parsedB.Item2));
        double b = ((parsedA.Item1 + parsedA.Item2) / (parsedB.Item1 - parsedB.Item2));
        double c = ((parsedA.Item1 - parsedA.Item2) / (parsedB.Item1 + parsedB.Item2));
        double d = ((parsedA.Item1 - parsedA.Item2) / (parsedB.Item1 - parsedB.Item2));
        double[] partialResults = { Math.Abs(result - a), Math.Abs(result - b), Math.Abs(result - c), Math.Abs(result - d) };
        double maximum = partialResults.Max();
        return iaf_joinValueThreshold(result, maximum);
    }

    /// <summary>
    /// Any count other than two goes through iaf_multiply_recursive, which takes element 0 as the
    /// subtotal at count 1, so the starting tuple passed here is never read.
    /// </summary>
    public string iaf_numeric_multiply(params object[] args)
    {
        if (args.Count() == 2)
        {
            return iaf_multiply_two_elements(args[0], args[1]);
        }

        return iaf_multiply_recursive(args, 1, new Tuple<double, double>(0, 0));
    }

    private string iaf_multiply_two_elements(object paramA, object paramB)
    {
        Tuple<double, double> splitedParamA = iaf_splitValueThreshold(paramA);
        Tuple<double, double> splitedParamB = iaf_splitValueThreshold(paramB);
        double a = splitedParamA.Item1;
        double b = splitedParamB.Item1;
        double c = splitedParamA.Item2;
        double d = splitedParamB.Item2;
        double result = a * b;
        // The radius bounds how far any product of bound values strays from a * b: "2;0.1" times
        // "3;0.2" gives 6 with radius 0.4 + 0.3 + 0.02 = 0.72, matching the extremes 5.32 and
        // 6.72.
        double threshold = Math.Abs(a * d) + Math.Abs(b * c) + c * d;
        return iaf_joinValueThreshold(result, threshold);
    }

    /// <summary>
    /// Folds the sequence left to right: while count is below the length, the running product is
    /// multiplied by element count and the joined text goes to the next call, so x, y, z become (x
    /// * y) * z over counts 1, 2 and 3. No elements give "0;0", and a single element has its two
    /// parts joined without multiplication.
    /// </summary>
    private string iaf_multiply_recursive(object[] sequence, int count, object subtotalParam)
    {
        if (sequence.Count() == 0)
        {
            return iaf_joinValueThreshold(0, 0);
        }

        int length = sequence.Count();
        Tuple<double, double> subtotal = new Tuple<double, double>(0, 0);

        // The subtotal is read only once no element is left, which with a single element happens
        // on this first call.
        if (count == 1)
        {
            if (sequence[0] is string)
            {
                subtotal = iaf_splitValueThreshold(sequence[0] as string);
            }
            else
            {
                subtotal = sequence[0] as Tuple<double, double>;
            }
        }
        else
        {
            if (subtotalParam is string)
            {
                subtotal = iaf_splitValueThreshold(subtotalParam as string);
            }
            else
            {
                subtotal = subtotalParam as Tuple<double, double>;
            }
        }

        if (count < length)
        {
            // Passing element 0 itself rather than the subtotal lets iaf_multiply_two_elements
            // convert a tuple's decimal count into a radius.
            string data = iaf_multiply_two_elements(count == 1 ? sequence[0] : subtotalParam, sequence[count]);
            return iaf_multiply_recursive(sequence, count + 1, data);
        }
        else
        {
            return iaf_joinValueThreshold(subtotal.Item1, subtotal.Item2);
        }
    }

    /// <summary>
    /// A tuple's value is made absolute and its decimal count turned into a radius; any type other
    /// than tuple or string is returned as invariant text without taking the absolute value.
    /// </summary>
    public string iaf_abs(object item)
    {
        if (item is Tuple<double, double>)
        {
            return iaf_joinValueThreshold(Math.Abs((item as Tuple<double, double>).Item1), iaf_int_fact_threshold(item as Tuple<double, double>));
        }
        else if (item is string stringItem)
        {
            return iaf_abs(stringItem);
        }

        return Convert.ToString(item, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The value loses its sign while the radius is kept: "-2.5;0.1" gives "2.5;0.1" and "-4" gives
    /// "4;0".
    /// </summary>
    private string iaf_abs(string item)
    {
        if (!item.Contains(";"))
        {
            return iaf_joinValueThreshold(Math.Abs(Double.Parse(item, CultureInfo.InvariantCulture)), 0);
        }
        else
        {
            string[] split = item.Split(';');
            return iaf_joinValueThreshold(Math.Abs(Double.Parse(split[0], CultureInfo.InvariantCulture)), Double.Parse(split[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Null or no arguments give the single entry "0"; otherwise each item goes through iaf_abs,
    /// keeping order and count.
    /// </summary>
    public string[] iaf_abs_sequence(params object[] items)
    {
        if (items == null || items.Count() == 0)
        {
            return new string[] { "0" };
        }
        else
        {
            string[] result = new string[items.Count()];

            for (var i = 0; i < items.Count(); i++)
            {
                result[i] = iaf_abs(items[i]);
            }

            return result;
        }
    }

    /// <summary>
    /// Negation flips the value's sign and keeps the radius, a tuple's decimal count becoming a
    /// radius; other types come back as invariant text unchanged.
    /// </summary>
    public string iaf_numeric_unary_minus(object item)
    {
        if (item is Tuple<double, double>)
        {
            return iaf_joinValueThreshold((item as Tuple<double, double>).Item1 * -1, iaf_int_fact_threshold(item as Tuple<double, double>));
        }
        else if (item is string stringItem)
        {
            return iaf_numeric_unary_minus(stringItem);
        }

        return Convert.ToString(item, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "1.5;0.2" gives "-1.5;0.2" and "3" gives "-3;0".
    /// </summary>
    private string iaf_numeric_unary_minus(string item)
    {
        if (!item.Contains(";"))
        {
            return iaf_joinValueThreshold(Double.Parse(item, CultureInfo.InvariantCulture) * -1, 0);
        }
        else
        {
            string[] split = item.Split(';');
            return iaf_joinValueThreshold(Double.Parse(split[0], CultureInfo.InvariantCulture) * -1, Double.Parse(split[1], CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Replaces every ":" and "-" with "_" and removes every "$", so "$a:b-c" becomes "a_b_c".
    /// </summary>
    public string iaf_replace(string original)
    {
        return original.Replace(":", "_").Replace("-", "_").Replace("$", string.Empty);
    }

    /// <summary>
    /// Returns the smallest value as a tuple with the radius of the item holding it; IndexOf takes
    /// the first occurrence, so "5;0.1", "2;0.3" and "2;0.5" give (2, 0.3), and no arguments give
    /// (0, 0).
    /// </summary>
    public Tuple<double, double> iaf_min(params object[] args)
    {
        if (args.Count() == 0)
        {
            return new Tuple<double, double>(0, 0);
        }

        List<double> valueList = new List<double>();
        List<double> thresholdList = new List<double>();

        foreach (var item in args)
        {
            Tuple<double, double> splittedItem = iaf_splitValueThreshold(item);
            valueList.Add(splittedItem.Item1);
            thresholdList.Add(splittedItem.Item2);
        }

        var minValue = valueList.Min();
        var minIndex = valueList.IndexOf(minValue);
        var correspondingThreshold = thresholdList[minIndex];

        return new Tuple<double, double>(minValue, correspondingThreshold);
    }

    /// <summary>
    /// Mirrors iaf_min with the largest value: "3;0.1", "5;0.2" and "5;0.4" give (5, 0.2).
    /// </summary>
    public Tuple<double, double> iaf_max(params object[] args)
    {
        if (args.Count() == 0)
        {
            return new Tuple<double, double>(0, 0);
        }

        List<double> valueList = new List<double>();
        List<double> thresholdList = new List<double>();

        foreach (var item in args)
        {
            Tuple<double, double> splittedItem = iaf_splitValueThreshold(item);
            valueList.Add(splittedItem.Item1);
            thresholdList.Add(splittedItem.Item2);
        }

        var maxValue = valueList.Max();
        var maxIndex = valueList.IndexOf(maxValue);
        var correspondingThreshold = thresholdList[maxIndex];

        return new Tuple<double, double>(maxValue, correspondingThreshold);
    }
}
