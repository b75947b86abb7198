/*
 * Finds elements of a reporting model by matching code, owner code and release inside a parent
 * object. Callers step down the model by passing one lookup's result into the next, such as
 * framework to taxonomy to table to axis. Flat collections are searched with SingleOrDefault,
 * while table groups, ordinates and hierarchy nodes are searched depth first through their nested
 * children by private recursive overloads. GetExplicitDomain returns null on no match; the other
 * internal lookups throw a dedicated not-found exception. The class holds no state.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Helper
{
    internal class DPMModelHelper
    {
        #region [GetXXX]

        internal Framework GetFramework(string code, string owner, string release, ReportingRequirements reportingRequirements) 
        {
            // SingleOrDefault throws InvalidOperationException when two frameworks share the same
            // code, owner and release, so duplicates surface as that exception rather than
            // FrameworkNotFoundException; the other SingleOrDefault lookups below follow the same
            // rule.
            Framework framework = reportingRequirements.Frameworks.SingleOrDefault(x => x.Code == code
                                                                                     && x.Owner.Code == owner
                                                                                     && x.Release == release);
            if (framework == null) throw new FrameworkNotFoundException();

            return framework;
        }

        /// <summary>
        /// Unlike its sibling lookups, this returns null when no explicit domain matches, so
        /// callers must check the result themselves.
        /// </summary>
        internal ExplicitDomain GetExplicitDomain(string code, string owner, string release, Dictionary dictionary)
        {
            ExplicitDomain explicitDomain = dictionary.ExplicitDomains.SingleOrDefault(x => x.Code == code
                                                                                        && x.Owner.Code == owner
                                                                                        && x.Release == release);

            return explicitDomain;
        }

        internal IMetric GetMetric(string code, string owner, string release, MetricDomain metricDomain)
        {
            // Metric members are read through their Concept view to get code, owner and release.
            IMetric metric = metricDomain.Members.SingleOrDefault(x => (x as Concept).Code == code
                                                                    && (x as Concept).Owner.Code == owner
                                                                    && (x as Concept).Release == release);
            if (metric == null) throw new MetricNotFoundException();

            return metric;
        }

        internal Taxonomy GetTaxonomy(string code, string owner, string release, Framework framework) 
        {
            Taxonomy taxonomy = framework.Taxonomies.SingleOrDefault(tax => tax.Code == code
                                                                         && tax.Owner.Code == owner
                                                                         && tax.Release == release);
            if (taxonomy == null) throw new TaxonomyNotFoundException();

            return taxonomy;
        }

        internal Table GetTable(string code, string owner, string release, Taxonomy taxonomy) 
        {
            Table table = taxonomy.Tables.SingleOrDefault(tab => tab.Code == code
                                                              && tab.Owner.Code == owner
                                                              && tab.Release == release);
            if (table == null) throw new TableNotFoundException();

            return table;
        }

        internal Module GetModule(string code, string owner, string release, Taxonomy taxonomy)
        {
            Module module = taxonomy.Modules.SingleOrDefault(x => x.Code == code
                                                               && x.Owner.Code == owner
                                                               && x.Release == release);
            if (module == null) throw new ModuleNotFoundException();

            return module;
        }

        internal TableGroup GetTableGroup(string code, string owner, string release, Taxonomy taxonomy)
        {
            TableGroup tg = GetTableGroup(code, owner, release, taxonomy.TableGroups);
            if (tg == null) throw new TableGroupNotFoundException();

            return tg;
        }

        /// <summary>
        /// Recursive search that walks a group before its children and finishes an earlier
        /// sibling's whole subtree before the next sibling. For groups [A containing B, C], a
        /// search for C checks A, then B, then C. The first match wins, so a later duplicate is
        /// never seen, unlike the SingleOrDefault lookups.
        /// </summary>
        private TableGroup GetTableGroup(string code, string owner, string release, IEnumerable<TableGroup> tableGroups)
        {
            // An empty collection returns null straight away; this is how the recursion ends at
            // groups without nested groups.
            if (tableGroups.Count() == 0) return null;

            foreach (TableGroup tg in tableGroups)
            {
                // A group matches only when its code, owner and release all match.
                if (tg.Code == code && tg.Owner.Code == owner && tg.Release == release) return tg;

                // A null result from the nested search means nothing matched in this subtree, so
                // the loop moves on to the next sibling.
                TableGroup nestedMatch = GetTableGroup(code, owner, release, tg.TableGroups);
                if (nestedMatch != null) return nestedMatch;
            }

            return null;
        }

        internal Axis GetAxis(string code, string owner, string release, Table table)
        {
            Axis axis = table.TableComponents.SingleOrDefault(x => x.Code == code
                                                                && x.Owner.Code == owner
                                                                && x.Release == release);
            if (axis == null) throw new AxisNotFoundException();

            return axis;
        }

        internal Ordinate GetOrdinate(string code, string rowColumnCode, string owner, string release, ClosedAxis axis)
        {
            Ordinate ordinate = GetOrdinate(code, rowColumnCode, owner, release, axis.Ordinates);
            if (ordinate == null) throw new OrdinateNotFoundException();

            return ordinate;
        }

        private Ordinate GetOrdinate(string code, string rowColumnCode, string owner, string release, IEnumerable<Ordinate> ordinates)
        {
            foreach (Ordinate o in ordinates)
            {
                // A supplied rowColumnCode is matched against rcCode and Code is ignored; only
                // when rowColumnCode is null does the search match on Code. For example,
                // rowColumnCode "010" matches an ordinate whose rcCode is "010" whatever its Code.
                // An ordinate with a null rcCode can therefore match only when rowColumnCode is
                // null.
                if (
                      (o.rcCode != null && o.rcCode == rowColumnCode && o.Release == release)
                   || (rowColumnCode == null && o.Code == code && o.Release == release)
                   )
                    if (o.Owner.Code == owner && o.Release == release)
                        return o;

                // Children are searched right after their parent and before the next sibling, so
                // the first match in depth-first order is returned.
                Ordinate childMatch = GetOrdinate(code, rowColumnCode, owner, release, o.ChildOrdinates);
                if (childMatch != null) return childMatch;
            }

            return null;
        }

        internal Hierarchy GetHierarchy(string code, string owner, string release, IEnumerable<Hierarchy> hierarchies)
        {
            Hierarchy hierarchy = hierarchies.SingleOrDefault(x => x.Code == code
                                                                && x.Owner.Code == owner
                                                                && x.Release == release);
            if (hierarchy == null) throw new HierarchyNotFoundException();

            return hierarchy;
        }

        /// <summary>
        /// Delegates to the collection overload, so a missing hierarchy raises
        /// HierarchyNodeNotFoundException's sibling HierarchyNotFoundException, as in the
        /// metric-domain overload below.
        /// </summary>
        internal Hierarchy GetHierarchy(string code, string owner, string release, ExplicitDomain explicitDomain)
        {
            return GetHierarchy(code, owner, release, explicitDomain.Hierarchies);
        }

        internal Hierarchy GetHierarchy(string code, string owner, string release, MetricDomain metricDomain)
        {
            return GetHierarchy(code, owner, release, metricDomain.Hierarchies);
        }

        internal HierarchyNode GetHierarchyNode(string code, string owner, string release, Hierarchy hierarchy)
        {
            // The recursive search covers the root nodes and all their descendants; only a miss
            // across the whole tree throws.
            HierarchyNode hierarchyNode = GetHierarchyNode(code, owner, release, hierarchy.HierarchyNodes);
            if (hierarchyNode == null) throw new HierarchyNodeNotFoundException();

            return hierarchyNode;
        }

        private HierarchyNode GetHierarchyNode(string code, string owner, string release, IEnumerable<HierarchyNode> hierarchyNodes)
        {
            foreach (HierarchyNode hn in hierarchyNodes)
            {
                // The owner is taken from the node's Member viewed as a Concept, while code and
                // release come from the node itself.
                if (hn.Code == code && (hn.Member as Concept).Owner.Code == owner && hn.Release == release) return hn;

                // The child search runs only after the node itself fails to match, giving the same
                // parent-first order as the table group and ordinate searches.
                HierarchyNode childMatch = GetHierarchyNode(code, owner, release, hn.ChildHierarchyNodes);
                if (childMatch != null) return childMatch;
            }

            return null;
        }

        #endregion [GetXXX]
    }
}
