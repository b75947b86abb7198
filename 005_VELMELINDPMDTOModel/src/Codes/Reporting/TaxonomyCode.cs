/*
 * Identifies a taxonomy by business code and version, together with its framework's code, owner
 * and optional release. ModuleCode nests this value.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting;

public readonly record struct TaxonomyCode(
    string BusinessCode,
    string Version,
    FrameworkCode FrameworkCode,
    OwnerCode OwnerCode,
    ReleaseCode? ReleaseCode) : IFrameworkCodeProvider, IReleaseCodeProvider, IOwnerCodeProvider, IDTOCode
{
    /// <summary>
    /// Business code and version both come from the taxonomy's Code object. Two taxonomies with the
    /// same code but different versions therefore compare unequal.
    /// </summary>
    public TaxonomyCode(VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
        : this(taxonomy.Code.Code, taxonomy.Code.Version, new FrameworkCode(framework), new OwnerCode(taxonomy.Owner), taxonomy.Release is null ? null : new ReleaseCode(taxonomy.Release))
    {
    }

    public TaxonomyCode(string businessCode, string version, FrameworkCode frameworkCode, OwnerCode ownerCode) : this(businessCode, version, frameworkCode, ownerCode, null)
    {
    }

    public override string ToString() => $"taxonomy: {BusinessCode}, version: ({Version}), owner: ({OwnerCode}), release: ({ReleaseCode?.ToString() ?? string.Empty}), ({FrameworkCode})";
}
