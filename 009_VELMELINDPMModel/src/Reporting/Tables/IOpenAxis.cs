/*
 * Extends the optional-axis contract with a typed categorisation and a single ordinate for the
 * axis.
 */
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.Model.Reporting.Tables
{
    public interface IOpenAxis : IOptionalAxis
    {
        ITypedCategorisation TypedCategorisation { get;  }

        IOrdinate Ordinate { get; }
    }
}
