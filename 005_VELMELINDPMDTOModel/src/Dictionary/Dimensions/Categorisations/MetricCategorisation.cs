using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;

namespace VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

/// <summary>
/// The metric of an ordinate, by code.
/// </summary>
public sealed record MetricCategorisation(MemberCode MetricCode)
    : Categorisation, IMetricCategorisation
{
    public MetricCategorisation(VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations.IMetricCategorisation categorisation)
        : this(new MemberCode(categorisation.Metric))
    {
    }
}
