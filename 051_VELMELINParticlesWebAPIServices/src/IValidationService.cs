/*
 * Validates a report against its database, given an output path, optionally keeping passed
 * evaluations and passing results through any decorators supplied. It also lists the reference
 * indicators a report may use, fetches one by id, links an indicator to a referenced report, and
 * lists the database's validation rules.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using IValidationRule = VELMELIN.Particles.WebAPI.Services.Models.IValidationRule;
using IValidationResult = VELMELIN.Particles.WebAPI.Services.Models.IValidationResult;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IValidationService
    {
        /// <summary>
        /// Because decorators is a params array, callers may pass none.
        /// ValidationFileNameHelper.GetOutputPath can build an output path from indicators of the
        /// type returned by GetPossibleReferenceIndicators.
        /// </summary>
        Task<IEnumerable<IValidationResult>> ValidateReport(IDatabase database, IReport report, string outputPath, bool includePassedEvaluations, params IValidationResultDecorator[] decorators);

        Task<IEnumerable<IReportValidationReferenceIndicator>> GetPossibleReferenceIndicators(IDatabase database, IReport report);

        Task<IReportValidationReferenceIndicator?> GetPossibleReferenceIndicator(IDatabase database, IReport report, int referenceIndicatorID);

        Task SetReferenceIndicator(IDatabase database, IReportValidationReferenceIndicator referenceIndicator, IReport referencedReport);

        Task<IEnumerable<IValidationRule>> GetValidationRules(IDatabase database);
    }
}
