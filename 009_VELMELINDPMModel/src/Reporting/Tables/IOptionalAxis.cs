/*
 * Adds one flag to the axis contract that says whether the axis is optional.
 */
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.Model.Reporting.Tables
{
    public interface IOptionalAxis : IAxis
    {
        bool IsOptional { get; }
    }
}
