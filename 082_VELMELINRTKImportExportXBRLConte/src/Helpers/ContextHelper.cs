/*
 * Expands a structure's context columns into all combinations of context elements by folding over
 * the columns in order. An open column adds one typed element with an empty value to every
 * context, or starts a single context if there is none yet. A semi-open column multiplies the
 * contexts by its non-default possible members. When its default member is also possible, it keeps
 * the contexts without an element for that dimension. Columns of neither kind leave the list
 * unchanged.
 */
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ImportExport.XBRL.ContextAddressMapping.Builder.Helpers
{
    internal class ContextHelper
    {
        public IEnumerable<Context> GetContexts(IEnumerable<IDDSContextColumn> contextColumns)
        {
            IEnumerable<Context> list = new List<Context>();

            foreach (IDDSContextColumn contextColumn in contextColumns)
            {
                // A column matching both interfaces is handled as semi-open, because that test
                // runs first.
                if ((contextColumn as IDDSSemiOpenContextColumn) != null)
                    list = GetContextCombination(list, contextColumn as IDDSSemiOpenContextColumn);
                else if ((contextColumn as IDDSOpenContextColumn) != null)
                    list = GetContextCombination(list, contextColumn as IDDSOpenContextColumn);
            }

            // No columns, or none of a handled kind, gives an empty list.
            return list.ToList();
        }

        private IEnumerable<Context> GetContextCombination(IEnumerable<Context> contexts, IDDSOpenContextColumn column)
        {
            ContextElement newContextElement = GetNewContextElement(column);

            // An empty list means this is the first handled column, so a new one-element context
            // is started instead of extending existing ones.
            if (contexts.Any())
            {
                List<Context> newContextList = new List<Context>();

                foreach (Context context in contexts)
                {
                    List<ContextElement> elementList = context.Elements.ToList();
                    elementList.Add(newContextElement);

                    newContextList.Add(new Context(elementList));
                }

                return newContextList;
            }
            else
            {
                IEnumerable<Context> newContextList = new List<Context>
                {
                    new Context(newContextElement)
                };
                return newContextList;
            }
        }

        private IEnumerable<Context> GetContextCombination(IEnumerable<Context> contexts, IDDSSemiOpenContextColumn column)
        {
            IEnumerable<ContextElement> newContextElements = GetNewContextElement(column);

            List<Context> newContextList = new List<Context>();

            // Example: contexts {A} and {B}, with possible members D (default), M1 and M2, give
            // {A}, {B}, {A,M1}, {B,M1}, {A,M2} and {B,M2}, six in all.
            if (contexts.Any())
            {
                if (ShouldEmptyContextElementBeAdded(column))
                    newContextList.AddRange(contexts);

                foreach (ContextElement contextElement in newContextElements)
                {
                    foreach (Context context in contexts)
                    {
                        List<ContextElement> elementList = context.Elements.ToList();
                        elementList.Add(contextElement);

                        newContextList.Add(new Context(elementList));
                    }
                }
            }
            else
            {
                // A context with no elements stands for this dimension taking its default member.
                if (ShouldEmptyContextElementBeAdded(column))
                    newContextList.Add(new Context(new List<ContextElement>()));

                foreach (ContextElement contextElement in newContextElements)
                    newContextList.Add(new Context(contextElement));
            }

            // An empty result, for instance when no member is possible, makes the next column
            // start over as if it were the first.
            return newContextList;
        }

        private bool ShouldEmptyContextElementBeAdded(IDDSSemiOpenContextColumn column)
        {
            // The default member is allowed only when it appears among the possible members.
            return column.PossibleMembers.Contains(column.DefaultMember);
        }

        private ContextElement GetNewContextElement(IDDSOpenContextColumn column)
        {
            return new TypedContext(column.DimensionCode.XBRL, string.Empty, false);
        }
        
        private IEnumerable<ContextElement> GetNewContextElement(IDDSSemiOpenContextColumn column)
        {
            // The default member is filtered out using ConceptCode.Equals.
            List<ConceptCode> filteredMemberList = column.PossibleMembers.Where(x => !x.Equals(column.DefaultMember)).ToList();
            List<ContextElement> newContextElements = new List<ContextElement>();
            foreach (ConceptCode possibleMember in filteredMemberList)
            {
                ExplicitContext newContext = new ExplicitContext(column.DimensionCode.XBRL, possibleMember.XBRL);
                newContextElements.Add(newContext);
            }

            return newContextElements;
        }
    }
}
