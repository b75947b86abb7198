/*
 * Represents a Filter call that pairs a table string node with a boolean filter condition. Both
 * are parent-linked to this node and listed as children, table first.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class FilterNode : FunctionNode, IBooleanNode
    {
        public FilterNode(IStringNode table, IBooleanNode filter)
        {
            (table as Node).Parent = this;
            (filter as Node).Parent = this;
            Table = table;
            Filter = filter;
        }

        public IStringNode Table { get; }

        public IBooleanNode Filter { get; }

        /// <summary>
        /// Recreated on each access, and the order table then filter matches the printed form
        /// Filter(table, filter).
        /// </summary>
        public override IEnumerable<INode> Children => new List<INode> {Table, Filter};

        public override Definition Definition => Definition.Filter;

        public override string ToString()
        {
            return "Filter(" + Table.ToString() + ", " + Filter.ToString() + ")";
        }
    }
}
