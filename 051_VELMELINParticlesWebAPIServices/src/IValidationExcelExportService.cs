/*
 * Turns a sequence of validation results into an Excel export, returned as a stream.
 */
using VELMELIN.Particles.WebAPI.Services.Models;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IValidationExcelExportService
    {
        Task<Stream> ExportValidationResultToExcel(IEnumerable<IValidationResult> validationResults);
    }
}
