using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Enums;

namespace VELMELIN.DPM.Model.Reporting.Tables;

/// <summary>
/// Corresponds to an axis.
/// </summary>
public abstract class Axis : Concept<string>, IAxis
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Axis" /> class from a copy of an existing instance.
    /// </summary>
    protected Axis(IAxis axis) : this(axis.Orientation, axis.Order, axis)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Axis" /> class using the specified parameters.
    /// </summary>
    protected Axis(Orientation orientation, int order, IConcept<string> concept) : base(concept)
    {
        // The copy constructor routes through this constructor, so a copied axis keeps the
        // source's orientation and order; any new state must be set here to survive copying.
        Orientation = orientation;
        Order = order;
    }

    /// <inheritdoc />
    public Orientation Orientation { get; }

    /// <inheritdoc />
    public int Order { get; }
}
