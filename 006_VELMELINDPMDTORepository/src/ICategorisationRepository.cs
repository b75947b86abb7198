/*
 * Declares lookups of explicit categorisations for an ordinate code or a table cell code, and of
 * the metric categorisation attached to an ordinate.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions.Categorisations;

namespace VELMELIN.DPM.DTO.Repository;

public interface ICategorisationRepository
{
    IEnumerable<IExplicitCategorisation> GetCategorisations(OrdinateCode ordinateCode);

    IEnumerable<IExplicitCategorisation> GetCategorisations(TableCellCode cellCode);

    IMetricCategorisation GetMetricCategorisation(OrdinateCode ordinateCode);
}
