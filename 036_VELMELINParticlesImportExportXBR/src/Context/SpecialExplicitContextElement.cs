namespace VELMELIN.Particles.ImportExport.XBRL.Model.Context;

using System.Collections.Generic;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

/// <summary>
/// A special type of <see cref="ExplicitContext"/> whose address mapping value chain
/// holds only the dimension
/// </summary>
/// <seealso cref="ExplicitContext" />
public sealed class SpecialExplicitContextElement : ExplicitContext
{
    public SpecialExplicitContextElement(QName dimension, IHashCodeUtility hashCodeUtility)
        : base(dimension, hashCodeUtility)
    {
    }

    /// <summary>
    /// The member still goes to the base class, but the overridden value chain leaves it out, so
    /// elements differing only by member give the same one-item address mapping chain.
    /// </summary>
    public SpecialExplicitContextElement(QName dimension, QName member, IHashCodeUtility hashCodeUtility)
        : base(dimension, member, hashCodeUtility)
    {
    }

    /// <summary>
    /// Gets the context address mapping value chain, which consists of the dimension only
    /// </summary>
    /// <returns>An enumerable of values</returns>
    public override IEnumerable<string> GetContextAddressMappingValueChain()
        => new[] { this.Dimension };
}
