/*
 * Holds a CreateDate call with year, month and day argument nodes. It links each argument back to
 * this node as its parent and exposes the arguments both by name and as an ordered child list.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Model;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class CreateDateNode : FunctionNode, IStringNode
    {
        public CreateDateNode(IValueNode year, IValueNode month, IValueNode day)
        {
            Year = year;
            Month = month;
            Day = day;

            (year as Node).Parent = (month as Node).Parent = (day as Node).Parent = this;
            // Built once here, so the child order is fixed as year, month, day.
            Children = new List<INode> { Year, Month, Day };
        }

        public IValueNode Year { get; }

        public IValueNode Month { get; }

        public IValueNode Day { get; }

        public override IEnumerable<INode> Children { get; }

        public override Definition Definition => Definition.CreateDate;

        public override string ToString()
        {
            return $"CreateDate({Year},{Month},{Day})";
        }
    }
}
