/*
 * Bundles the parsed parts of one validation rule (formula, filter, prerequisites, scope, join and
 * an optional custom margin) as read-only expression-tree nodes.
 */
using System;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;

namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class ValidationRule : IValidationRule
    {
        /// <summary>
        /// Every part is stored as given; customMargin stays null when omitted.
        /// </summary>
        public ValidationRule(INode formula, INode filter, INode prerequisites, INode scope, INode join, INode customMargin = null)
        {
            Formula = formula;
            Filter = filter;
            Prerequisites = prerequisites;
            Scope = scope;
            Join = join;
            CustomMargin = customMargin;
        }
        public INode Filter { get; }

        public INode Prerequisites { get; }

        public INode Formula { get; }

        public INode Scope { get; }

        public INode Join { get; }

        public INode CustomMargin { get; }

        public bool Evaluate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only the formula is printed; the filter, prerequisites, scope, join and margin are left
        /// out of the text.
        /// </summary>
        public override string ToString()
        {
            return Formula.ToString();
        }
    }
}
