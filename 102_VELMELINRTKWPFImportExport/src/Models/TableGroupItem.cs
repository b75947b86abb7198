/*
 * Builds a selection tree node for a table group. The constructor reads the group's tables and
 * child groups from the repositories and builds a TableGroupItem for each child group, so the
 * whole subtree below the group is built when the node is created.
 */
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace VELMELIN.RTK.WPF.ImportExport.Models
{
    /// <summary>
    /// A table group in the selection tree, with its tables first and then its child groups.
    /// </summary>
    public class TableGroupItem : AbstractTableItem
    {
        private readonly ITableGroup _tableGroup;

        public TableGroupItem(ITableGroup tableGroup, ITableRepository tableRepository, ITableGroupRepository tableGroupRepository)
        {
            _tableGroup = tableGroup;
            AddChildren(tableRepository.GetTableGroupTables(tableGroup.Code).Select(table => new TableItem(table)));
            // Recursion follows the group hierarchy; a group with no children stops it.
            AddChildren(tableGroupRepository.GetChildTableGroups(tableGroup.Code).Select(group => new TableGroupItem(group, tableRepository, tableGroupRepository)));
        }

        /// <summary>
        /// Uses the first label value the dictionary yields; with no labels the text after " - " is
        /// empty.
        /// </summary>
        public override string Name => $"{_tableGroup.Code.ConceptCode} - {_tableGroup.Label.Values.FirstOrDefault()}";

        public override string FilterString => Name.ToLower();
    }
}
