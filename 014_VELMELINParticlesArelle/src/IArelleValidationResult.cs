/*
 * Outcome of one Arelle run: pass flag, both output streams, exit code and parsed messages.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.Arelle;

public interface IArelleValidationResult
{
    bool Result { get; }

    string StandardOutput { get; }

    string StandardError { get; }

    int ProcessExitCode { get; }

    IEnumerable<IArelleValidationError> ValidationErrors { get; }
}
