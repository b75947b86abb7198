/*
 * Declares the contract for getting a table's structure by its table code.
 * DdsStructureFactoryCached both implements this contract and wraps another implementation of it.
 */
using System.Diagnostics.CodeAnalysis;

using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Structure.Factory;

[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:Elements should be documented", Justification = "Not Required")]
[SuppressMessage("Roslynator", "RCS1046:Asynchronous method name should end with 'Async'", Justification = "External code is not bound to this rule")]
public interface IDdsStructureFactory
{
    public IDdsStructure GetDdsStructureForTable(TableCode tableCode);
}
