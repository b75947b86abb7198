/*
 * Extends the optional-axis contract with a semi-open categorisation and a single ordinate, the
 * same shape as the open axis.
 */
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.Model.Reporting.Tables
{
    public interface ISemiOpenAxis : IOptionalAxis
    {
        ISemiOpenCategorisation SemiOpenCategorisation { get;  }

        IOrdinate Ordinate { get; }
    }
}
