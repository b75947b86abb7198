/*
 * Immutable snapshot of one Arelle run, pairing the raw process results with the messages parsed
 * from standard output.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.Arelle.Validator;

internal struct ArelleValidationResult(bool result, string standardOutput, string standardError, int processExitCode, IEnumerable<IArelleValidationError> validationErrors) : IArelleValidationResult
{
    public bool Result { get; } = result;

    public string StandardOutput { get; } = standardOutput;

    public string StandardError { get; } = standardError;

    public int ProcessExitCode { get; } = processExitCode;

    /// <summary>
    /// Keeps the given sequence reference, so a lazy enumerable is re-run on every read.
    /// </summary>
    public IEnumerable<IArelleValidationError> ValidationErrors { get; } = validationErrors;
}
