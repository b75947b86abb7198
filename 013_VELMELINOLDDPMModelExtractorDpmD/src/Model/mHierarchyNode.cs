using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB hierarchy node
    /// </summary>
    internal class mHierarchyNode : IDataReaderBuildable<mHierarchyNode>, IChildConcept
    {
        /// <summary>
        /// Comparison operator
        /// </summary>
        public string ComparisonOperator { get; private set; }

        /// <summary>
        /// Concept identifier
        /// </summary>
        public int? ConceptID { get; private set; }

        /// <summary>
        /// Hierarchy identifier
        /// </summary>
        public int HierarchyID { get; private set; }

        /// <summary>
        /// Is abstract = represents a node?
        /// </summary>
        public bool IsAbstract { get; private set; }

        /// <summary>
        /// Represented member id
        /// </summary>
        public int MemberID { get; private set; }

        /// <summary>
        /// Parent member id
        /// </summary>
        public int? ParentMemberID { get; private set; }

        /// <summary>
        /// Unary operator
        /// </summary>
        public string UnaryOperator { get; private set; }

        /// <summary>
        /// Represented member label
        /// </summary>
        public string Label { get; private set; }

        /// <summary>
        /// Application sorting order
        /// </summary>
        public int Order { get; private set; }

        /// <summary>
        /// Hierarchical level
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// Release
        /// </summary>
        public string Release { get; private set; }

        /// <summary>
        /// Column order is HierarchyID, MemberID, IsAbstract, ComparisonOperator, UnaryOperator,
        /// Order, Level, ParentMemberID, Label, ConceptID, Release.
        /// </summary>
        public mHierarchyNode Build(IDataReader row)
        {
            HierarchyID = row.GetInt32(0);
            MemberID = row.GetInt32(1);
            // A null abstract flag is taken as false, so the node counts as a concrete member.
            IsAbstract = row.IsDBNull(2) ? false : row.GetBoolean(2);
            ComparisonOperator = row.IsDBNull(3) ? null : row.GetString(3);
            UnaryOperator = row.IsDBNull(4) ? null : row.GetString(4);
            // Order and Level are read without a null check, so the query must supply values for
            // every node.
            Order = row.GetInt32(5);
            Level = row.GetInt32(6);
            // A null parent member marks a node with no parent in the hierarchy.
            ParentMemberID = row.IsDBNull(7) ? (int?)null : row.GetInt32(7);
            Label = row.IsDBNull(8) ? null : row.GetString(8);
            // ConceptID is optional for nodes, unlike most other types where it is required.
            ConceptID = row.IsDBNull(9) ? (int?)null : row.GetInt32(9);
            Release = row.IsDBNull(10) ? null : row.GetString(10);

            return this;
        }

        /// <summary>
        /// Nodes are grouped by hierarchy so every node of one hierarchy lands in the same set.
        /// </summary>
        public int GetParentHashCode()
        {
            return HierarchyID;
        }
    }
}
