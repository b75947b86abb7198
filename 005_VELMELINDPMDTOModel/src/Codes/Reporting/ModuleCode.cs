/*
 * Identifies a module by business code, its taxonomy's code, owner and optional release. The
 * taxonomy code itself nests a framework code, so one module code carries the whole module,
 * taxonomy and framework chain.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting;

public readonly record struct ModuleCode(
    string BusinessCode,
    TaxonomyCode TaxonomyCode,
    OwnerCode OwnerCode,
    ReleaseCode? ReleaseCode) : ITaxonomyCodeProvider, IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// Owner and release come from the module alone, while the taxonomy and framework only feed the
    /// nested TaxonomyCode.
    /// </summary>
    public ModuleCode(VELMELIN.DPM.Model.Reporting.IModule module, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
        : this(module.Code, new TaxonomyCode(taxonomy, framework), new OwnerCode(module.Owner), module.Release is null ? null : new ReleaseCode(module.Release))
    {
    }

    public ModuleCode(string businessCode, TaxonomyCode taxonomyCode, OwnerCode ownerCode) : this(businessCode, taxonomyCode, ownerCode, null)
    {
    }

    public override string ToString() => $"module: {BusinessCode}, owner: ({OwnerCode}), release: ({ReleaseCode?.ToString() ?? string.Empty}), ({TaxonomyCode})";
}
