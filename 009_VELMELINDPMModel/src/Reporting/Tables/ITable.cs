/*
 * Describes a string-keyed table through its axes, a filing indicator code and its cells.
 */
using VELMELIN.DPM.Model.Concepts;
using System.Collections.Generic;

namespace VELMELIN.DPM.Model.Reporting.Tables
{
    public interface ITable : IConcept<string>
    {
        IEnumerable<IAxis> TableComponents { get; }

        string FilingIndicatorCode { get; }

        IEnumerable<ICell> Cells { get; }
    }
}
