/*
 * Transforms a sequence of validation results using a cache path; instances are passed to
 * IValidationService.ValidateReport as decorators. The alias selects the service model's
 * IValidationResult over the validation library's type of the same name.
 */
using VELMELIN.Particles.WebAPI.Services.Models;
using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;
using IValidationResult = VELMELIN.Particles.WebAPI.Services.Models.IValidationResult;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IValidationResultDecorator
    {
        IEnumerable<IValidationResult> DecorateResult(IEnumerable<IValidationResult> result, string cachePath);
    }
}
