/*
 * Returns one structure per table code by putting a cache in front of another factory. The first
 * request for a code calls the wrapped factory and stores its result in a concurrent dictionary.
 * Later requests return that stored instance.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Structure.Factory;

[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:Elements should be documented", Justification = "Not Required")]
[SuppressMessage("Roslynator", "RCS1046:Asynchronous method name should end with 'Async'", Justification = "External code is not bound to this rule")]
public sealed class DdsStructureFactoryCached: IDdsStructureFactory, IDisposable
{
    private readonly IDdsStructureFactory _baseDdsStructureFactory;
    private readonly ConcurrentDictionary<TableCode, IDdsStructure> _ddsStructures = new();

    public DdsStructureFactoryCached(IDdsStructureFactory baseDdsStructureFactory)
    {
        this._baseDdsStructureFactory = baseDdsStructureFactory;
    }

    /// <summary>
    /// If several threads ask for a new code at once, the wrapped factory may run more than once.
    /// GetOrAdd keeps only one result, and every caller gets that one.
    /// </summary>
    public IDdsStructure GetDdsStructureForTable(TableCode tableCode)
        => _ddsStructures.GetOrAdd(tableCode, _baseDdsStructureFactory.GetDdsStructureForTable);

    public void Dispose()
    {
        // Only drops references to the cached structures without disposing them, so a later
        // request rebuilds through the wrapped factory.
        _ddsStructures.Clear();
        GC.SuppressFinalize(this);
    }
}
