/*
 * Exposes the iaf_ operations under the same names and signatures as
 * PythonTranslatedImplementation but hands each call to a fresh helper object from the Helpers
 * namespace. No state is kept between calls, so methods can be called in any order. Arithmetic
 * methods return joined "value;radius" text, comparisons return bools, and sum, min and max return
 * (value, radius) tuples.
 */
using System;
using VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

namespace VELMELIN.IntervalArithmetics.XPathImplementation.PythonTranslatedImplementation;

public class PythonInterfaceWithHelpers
{
    public Tuple<double, double> iaf_sum(params object[] items)
    {
        // The returned tuple holds a radius in its second item, while tuple arguments to the
        // helpers are read as (value, decimals).
        return new SumHelper().Sum(items);
    }

    public bool iaf_numeric_equal(object paramA, object paramB)
    {
        return new EqualHelper().Equal(paramA, paramB);
    }

    public bool iaf_numeric_less_than(object paramA, object paramB)
    {
        return new LessHelper().Less(paramA, paramB);
    }

    public bool iaf_numeric_less_equal_than(object paramA, object paramB)
    {
        return new LessHelper().LessEqual(paramA, paramB);
    }

    public bool iaf_numeric_greater_than(object paramA, object paramB)
    {
        return new GreaterHelper().Greater(paramA, paramB);
    }

    public bool iaf_numeric_greater_equal_than(object paramA, object paramB)
    {
        return new GreaterHelper().GreaterEqual(paramA, paramB);
    }

    public string iaf_numeric_add(object paramA, object paramB)
    {
        return new AddHelper().Add(paramA, paramB);
    }

    public string iaf_numeric_subtract(object paramA, object paramB)
    {
        return new SubtractHelper().Subtract(paramA, paramB);
    }

    public string iaf_numeric_divide(object paramA, object paramB)
    {
        return new DivideHelper().Divide(paramA, paramB);
    }

    public string iaf_numeric_multiply(params object[] args)
    {
        // Exactly two arguments are multiplied directly; other counts are folded left to right.
        return new MultiplyHelper().Multiply(args);
    }

    public string iaf_abs(object item)
    {
        return new AbsHelper().Abs(item);
    }

    public string[] iaf_abs_sequence(params object[] items)
    {
        return new AbsHelper().AbsSequence(items);
    }

    public string iaf_numeric_unary_minus(object item)
    {
        return new UnaryMinusHelper().UnaryMinus(item);
    }

    public Tuple<double, double> iaf_min(params object[] args)
    {
        return new MinHelper().Min(args);
    }

    public Tuple<double, double> iaf_max(params object[] args)
    {
        return new MaxHelper().Max(args);
    }
}
