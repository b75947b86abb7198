/*
 * Represents a variable reference as a table name, an address list tagged by orientation, an
 * optional reference indicator, a default value and an optional sequence flag. Two cached strings
 * derive from these fields. ToString gives the full text form, and a shorter key without default
 * value or sequence flag drives hashing and equality. Every mutator clears both caches so the next
 * call rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.Validation.RuleParser.Irony.Helpers;
using VELMELIN.RTK.Validation.RuleParser.Irony.Model.Abstract;
using VELMELIN.RTK.Validation.RuleParser.Model;


namespace VELMELIN.RTK.Validation.RuleParser.Irony.Model
{
    public class VariableNode : Node, IVariableNode
    {
        private List<IVariableAddress> _address;

        /// <summary>
        /// An empty string marks a cache as not yet built. Each mutator resets both caches to empty
        /// to force a rebuild.
        /// </summary>
        private string _hashCodeToString = string.Empty;
        private string _toString = string.Empty;

        public VariableNode(string table, string referenceIndicator, string defaultValue, bool? isSequence)
        {
            this.Table = table;
            _address = new List<IVariableAddress>();
            this.ReferenceIndicator = referenceIndicator;
            this.IsSequence = isSequence;
            // Routing through UpdateDefaultValue applies the null-or-empty-to-NULL rule and sets
            // HasCustomDefaultValue.
            UpdateDefaultValue(defaultValue);
        }

        /// <summary>
        /// Chains to the first constructor, then replaces its empty address list with a list built
        /// from the given addresses and sets Parent directly.
        /// </summary>
        public VariableNode(string table, INode parent, IEnumerable<IVariableAddress> address, string referenceIndicator, string defaultValue, bool? isSequence)
            : this(table, referenceIndicator, defaultValue, isSequence)
        {
            Parent = parent;
            _address = address.ToList();
        }

        public string Table { get; }

        public IEnumerable<IVariableAddress> Address => _address;

        public string ReferenceIndicator { get; private set; }

        public string DefaultValue { get; private set; }

        public override Definition Definition => Definition.VariableNode;

        /// <summary>
        /// This is true only when a non-empty default was given. DefaultValue alone cannot tell a
        /// missing default from the literal text NULL.
        /// </summary>
        public bool HasCustomDefaultValue { get; private set; }

        public bool? IsSequence { get; }

        public void AddAddress(IVariableAddress va)
        {
            _address.Add(va);

            _toString = string.Empty;
            _hashCodeToString = string.Empty;
        }

        public void UpdateReferenceIndicator(string ri)
        {
            ReferenceIndicator = ri;

            _toString = string.Empty;
            _hashCodeToString = string.Empty;
        }

        public void UpdateDefaultValue(string defaultValue)
        {
            // Null or empty becomes the text NULL, so ToString always prints a dv part, such as
            // ",dv:NULL".
            DefaultValue = string.IsNullOrEmpty(defaultValue) ? "NULL" : defaultValue;
            HasCustomDefaultValue = !string.IsNullOrEmpty(defaultValue);

            _toString = string.Empty;
            _hashCodeToString = string.Empty;
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(_toString))
            {
                // The comma after the table is added only when addresses follow, because
                // string.Join puts no separator before its first item.
                var table = Address.Any() ? Table + "," : Table;
                // Null parts add nothing when concatenated, so a missing reference indicator or
                // sequence flag leaves no trace.
                var refIndicator = !string.IsNullOrEmpty(ReferenceIndicator) ? ",ri:" + ReferenceIndicator : null;
                var defaultValue = ",dv:" + DefaultValue;
                // bool.ToString gives True or False, which is lowered to true or false.
                var seq = IsSequence != null ? ",seq:" + IsSequence.ToString().ToLower() : null;

                var addList = new List<IVariableAddress>();
                // Addresses are grouped as rows, then columns, then sheets, each group sorted by
                // its text. This keeps the output independent of insertion order. Addresses of any
                // other orientation are left out.
                addList.AddRange(_address.Where(a => a.Orientation == Utilities.Enums.HeaderOrientation.ROWS).OrderBy(a => a.ToString()));
                addList.AddRange(_address.Where(a => a.Orientation == Utilities.Enums.HeaderOrientation.COLUMNS).OrderBy(a => a.ToString()));
                addList.AddRange(_address.Where(a => a.Orientation == Utilities.Enums.HeaderOrientation.SHEETS).OrderBy(a => a.ToString()));

                // For example, table T with row address r1 and column range c1 to c3, ri R, no
                // default and seq false gives {t:T,y:r1,x:c1-c3,ri:R,dv:NULL,seq:false}.
                _toString = "{t:" + table +
                            string.Join(",", addList.Select(a => MapPrefix(a.Orientation) + a.ToString())) +
                            refIndicator + defaultValue + seq + "}";
            }

            return _toString;
        }

        /// <summary>
        /// Maps orientation to a one-letter prefix: columns x, rows y, sheets z. Any other value
        /// throws, but both callers filter to these three orientations first.
        /// </summary>
        private string MapPrefix(Utilities.Enums.HeaderOrientation orientation)
        {
            switch (orientation)
            {
                case Utilities.Enums.HeaderOrientation.COLUMNS:
                    return "x:";
                case Utilities.Enums.HeaderOrientation.ROWS:
                    return "y:";
                case Utilities.Enums.HeaderOrientation.SHEETS:
                    return "z:";
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Uses the same layout as ToString minus the default value and sequence flag. Two
        /// variables differing only in those parts produce the same key.
        /// </summary>
        private string GetHashCodeString()
        {
            if (string.IsNullOrEmpty(_hashCodeToString))
            {
                var table = Address.Any() ? Table + "," : Table;
                var refIndicator = !string.IsNullOrEmpty(ReferenceIndicator) ? ",ri:" + ReferenceIndicator : null;

                var addList = new List<IVariableAddress>();
                addList.AddRange(_address.Where(a => a.Orientation == Utilities.Enums.HeaderOrientation.ROWS).OrderBy(a => a.ToString()));
                addList.AddRange(_address.Where(a => a.Orientation == Utilities.Enums.HeaderOrientation.COLUMNS).OrderBy(a => a.ToString()));
                addList.AddRange(_address.Where(a => a.Orientation == Utilities.Enums.HeaderOrientation.SHEETS).OrderBy(a => a.ToString()));

                _hashCodeToString = "{t:" +
                    table +
                    string.Join(",", addList.Select(a => MapPrefix(a.Orientation) + a.ToString())) +
                    refIndicator + "}";
            }

            return _hashCodeToString;
        }

        public override int GetHashCode()
        {
            // Lower-casing makes the hash case-insensitive, so tables t and T with otherwise equal
            // parts hash alike.
            return GetHashCodeString().ToLower().GetHashCode();
        }

        /// <summary>
        /// Equality requires the same runtime type and then compares only hash codes. It therefore
        /// ignores case, default value and sequence flag, which also governs IndexOf lookups in
        /// argument lists.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType()) return false;
            else
                return GetHashCode() == (obj as VariableNode).GetHashCode();
        }
    }
}
