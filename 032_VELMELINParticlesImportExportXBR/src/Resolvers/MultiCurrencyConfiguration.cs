/*
 * Immutable record holding a currency dimension, a currency-approach dimension and a member of
 * that approach. The parameterless primary constructor leaves all three null. The three-argument
 * constructor chains to it and sets them.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers;

public record MultiCurrencyConfiguration()
{
    public MultiCurrencyConfiguration(
        IExplicitDimension currencyDimension,
        IExplicitDimension currencyApproachDimension,
        IMember currencyApproachMember) : this()
    {
        CurrencyDimension = currencyDimension;
        CurrencyApproachDimension = currencyApproachDimension;
        CurrencyApproachMember = currencyApproachMember;
    }

    /// <summary>
    /// Get-only, so these values are set only through the constructor. Record equality compares all
    /// three.
    /// </summary>
    public IExplicitDimension CurrencyDimension { get; }
    public IExplicitDimension CurrencyApproachDimension { get; }
    public IMember CurrencyApproachMember { get; }
}
