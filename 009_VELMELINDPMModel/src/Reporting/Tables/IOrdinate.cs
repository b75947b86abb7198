/*
 * Models a node in a tree of ordinates keyed by cell code. Each ordinate lists its child ordinates
 * and its explicit and metric categorisations, and carries an abstract flag, an order and a level.
 */
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions.Categorisations;
using System.Collections.Generic;

namespace VELMELIN.DPM.Model.Reporting.Tables
{
    public interface IOrdinate : IConcept<CellCode>
    {
        IEnumerable<IOrdinate> ChildOrdinates { get; }

        IEnumerable<IExplicitCategorisation> DimensionalCategorizations { get; }

        IMetricCategorisation MetricCategorisation { get; }

        bool IsAbstract { get; }

        int Order { get; }

        int Level { get; }
    }
}
