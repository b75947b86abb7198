/*
 * Computes 10 raised to a whole power by recursion, so 3 gives 1000 and -2 gives 1 / 100.
 */
namespace VELMELIN.IntervalArithmetics.XPathImplementation.Helpers;

public class Exp10Helper
{
    public double IntExp10(double power)
    {
        if (power == 0)
        {
            return 1;
        }

        return power >= 0 ? 10 * IntExp10(power - 1) : 1 / IntExp10(power * -1);
    }
}
