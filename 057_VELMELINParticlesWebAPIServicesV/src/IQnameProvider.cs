/*
 * Contract for resolving validation contexts and qnames into labelled text, with lazily built
 * fallback keys for context lookups.
 */
using System;

namespace VELMELIN.Particles.WebAPI.Services.ValidationService
{
    public interface IQnameProvider
    {
        string GetQNameContext(string context, Lazy<(string, string)?> tmpKey);
        string GetQNameParsableContext(string context, Lazy<(string, string)?> tmpKey);
        Lazy<(string, string)?> GetTmpKeyTuple(string context);
        string GetQNameLabel(string qname);
    }
}
