/*
 * Forms a string-keyed tree in which each group holds indexed lists of root tables and nested root
 * groups.
 */
using VELMELIN.DPM.Model.Concepts;
using System.Collections.Generic;

namespace VELMELIN.DPM.Model.Reporting.Tables
{
    public interface ITableGroup : IConcept<string>
    {
        IReadOnlyList<ITable> RootTables { get; }

        IReadOnlyList<ITableGroup> RootTableGroups { get; }
    }
}
