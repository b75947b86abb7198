using System.Collections.Immutable;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Reporting;
using VELMELIN.DPM.Model.Reporting.Tables;

namespace VELMELIN.DPM.DTO.Model.Reporting.Tables
{
    /// <summary>
    /// DTO object that represents a table group.
    /// </summary>
    public sealed class TableGroup
        : CodedConcept<TableGroupCode>, ITableGroup
    {
        /// <summary>
        /// Initializes a new instance of the TableGroup class with a concept to copy.
        /// </summary>
        /// <param name="tableGroup">Table group to copy.</param>
        /// <param name="taxonomy">The taxonomy component.</param>
        /// <param name="framework">The framework component.</param>
        public TableGroup(VELMELIN.DPM.Model.Reporting.Tables.ITableGroup tableGroup, VELMELIN.DPM.Model.Reporting.ITaxonomy taxonomy, VELMELIN.DPM.Model.Reporting.IFramework framework)
            : this(
                new TableGroupCode(tableGroup, taxonomy, framework),
                tableGroup.RootTables.Select(x => new TableCode(x, taxonomy, framework)),
                tableGroup.RootTableGroups.Select(x => new TableGroupCode(x, taxonomy, framework)),
                tableGroup
            )
        {
        }

        /// <summary>
        /// Initializes a new instance of the TableGroup class.
        /// </summary>
        /// <param name="tableGroupCode">Table group code.</param>
        /// <param name="rootTableCodes">Root table children codes.</param>
        /// <param name="rootTableGroupCodes">Root table group children codes.</param>
        /// <param name="tableGroup">Table group to copy.</param>
        public TableGroup(
            TableGroupCode tableGroupCode,
            IEnumerable<TableCode> rootTableCodes,
            IEnumerable<TableGroupCode> rootTableGroupCodes,
            VELMELIN.DPM.Model.Reporting.Tables.ITableGroup tableGroup
        ) : base(tableGroupCode, tableGroup)
        {
            // The sets are built here, so the lazy Select sequences from the copying constructor
            // are enumerated exactly once, while the source group is at hand. Duplicate codes
            // collapse into one entry.
            RootTableCodes = rootTableCodes.ToImmutableHashSet();
            // Root tables and root groups are held as separate sets. The order of the source
            // sequence is not kept, so callers must not rely on it.
            RootTableGroupCodes = rootTableGroupCodes.ToImmutableHashSet();
        }

        /// <summary>
        /// The code of this table group.
        /// </summary>
        public TableGroupCode TableGroupCode => StronglyTypedCode;

        /// <summary>
        /// The collection of root table codes of this group.
        /// </summary>
        public IEnumerable<TableCode> RootTableCodes { get; }

        /// <summary>
        /// The collection of root table group codes of this group.
        /// </summary>
        public IEnumerable<TableGroupCode> RootTableGroupCodes { get; }
    }
}
