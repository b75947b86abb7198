/*
 * Represents a substring function with a value, a start index and an optional end index, linking
 * each argument back to this node as parent.
 */
using System.Collections.Generic;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class SubstringNode : FunctionNode, IStringNode
    {
        public SubstringNode(IValueNode value, INumericNode startNode, INumericNode endNode = null)
        {
            // Children keeps argument order: value, then start, then end when present.
            var children = new List<INode>();
            Value = value;
            children.Add(Value);
            StartIndex = startNode;
            children.Add(StartIndex);
            (value as Abstract.Node).Parent = (startNode as Abstract.Node).Parent = this;
            // When no end node is given, EndIndex stays null and ToString prints the two-argument
            // form.
            if (endNode != null)
            {
                EndIndex = endNode;
                (endNode as Abstract.Node).Parent = this;
                children.Add(EndIndex);
            }

            Children = children;
        }

        public IValueNode Value { get; }
        public INumericNode StartIndex { get; }

        public INumericNode EndIndex { get; }

        public override IEnumerable<INode> Children { get; }

        public override Definition Definition => Definition.Substring;

        public override string ToString()
        {
            // With an end node the output is like substring("abc",1,2); without it,
            // substring("abc",1).
            if (EndIndex != null) return $"substring({Value},{StartIndex},{EndIndex})";
            return $"substring({Value},{StartIndex})";
        }
    }
}
