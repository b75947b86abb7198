/*
 * Identifies a framework by business code, owner and optional release as a value-compared record
 * struct, built either from a model IFramework or directly from its parts.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;

namespace VELMELIN.DPM.DTO.Model.Codes.Reporting;

public readonly record struct FrameworkCode(
    string BusinessCode,
    OwnerCode OwnerCode,
    ReleaseCode? ReleaseCode) : IOwnerCodeProvider, IReleaseCodeProvider, IDTOCode
{
    /// <summary>
    /// A null model release gives a null ReleaseCode rather than a ReleaseCode wrapping null.
    /// </summary>
    public FrameworkCode(VELMELIN.DPM.Model.Reporting.IFramework framework)
        : this(framework.Code, new OwnerCode(framework.Owner), framework.Release is null ? null : new ReleaseCode(framework.Release))
    {
    }

    public FrameworkCode(string businessCode, OwnerCode ownerCode) : this(businessCode, ownerCode, null)
    {
    }

    /// <summary>
    /// When the release is null, the text still shows "release: ()" with empty parentheses.
    /// </summary>
    public override string ToString() => $"framework: {BusinessCode}, owner: ({OwnerCode}), release: ({ReleaseCode?.ToString() ?? string.Empty})";
}
