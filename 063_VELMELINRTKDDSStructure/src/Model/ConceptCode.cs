using System;

namespace VELMELIN.RTK.DDS.Structure.Model
{
    /// <summary>
    /// Holds the ConceptCode object
    /// </summary>
    /// <remarks>
    /// Holds the Concept code bound to each of the keys listed .
    /// </remarks>
    [Serializable]
    public sealed class ConceptCode
    {
        /// <summary>
        /// Hash code constant
        /// </summary>
        private const int ID_HASH_CODE = 383083;

        /// <summary>
        /// Hash code constant
        /// </summary>
        private const int XBRL_HASH_CODE = 292265;

        /// <summary>
        /// Hash code constant
        /// </summary>
        private const int CODE_HASH_CODE = 159749;

        /// <summary>
        /// Hash code constant
        /// </summary>
        private const int OWNER_HASH_CODE = 862243;

        /// <summary>
        /// Hash code constant
        /// </summary>
        private const int HASH_CODE = 366065;

        /// <summary>
        /// Hash code constant
        /// </summary>
        private const int HASH_CODE_CONSTANT = 2202391;
        /// <summary>
        /// If null, the GetHashCode isn't completely assigned else it leaves the previous assigment intact
        /// </summary>
        private int? _hashcode;
        /// <summary>
        /// Initializes a new instance of the ConceptCode class
        /// </summary>
        private ConceptCode()
        {
            // A null cache marks the hash as not yet computed. Every public constructor chains to
            // this one.
            _hashcode = null;
        }
        /// <summary>
        /// Initializes a new instance of the ConceptCode class
        /// </summary>
        /// <param name="ID">The Id value to store</param>
        /// <param name="xbrl">The xbrl value to store</param>
        /// <param name="code">The code value to store</param>
        /// <param name="owner">The owner value to store</param>
        public ConceptCode(int ID, string xbrl, string code, string owner)
            : this()
        {
            this.ID = ID;
            this.XBRL = xbrl;
            this.Code = code;
            this.Owner = owner;
        }
        /// <summary>
        /// Initializes a new instance of the ConceptCode class
        /// </summary>
        /// <param name="code">The ConceptCode to copy values from</param>
        public ConceptCode(ConceptCode code)
            : this(code.ID, code.XBRL, code.Code, code.Owner)
        {
        }
        /// <summary>
        /// Gets the ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// Gets the XBRL
        /// </summary>
        public string XBRL { get; }
        /// <summary>
        /// Gets the Code
        /// </summary>
        public string Code { get; }
        /// <summary>
        /// Gets the Owner
        /// </summary>
        public string Owner { get; }
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            // All four properties are get-only, so the hash cannot change after construction and
            // is computed once, then cached.
            if (_hashcode.HasValue)
            {
                return _hashcode.Value;
            }
            // A field hash of zero is swapped for a fixed constant, because a zero factor would
            // wipe out the running value in the multiply-xor steps below and later fields would
            // stop counting.
            int idHashCode = (ID.GetHashCode() == 0) ? ID_HASH_CODE : ID.GetHashCode();
            // XBRL, Code and Owner are read without null checks, so a null in any of them throws
            // NullReferenceException here on the first hash request, not at construction.
            int xbrlHashCode = (XBRL.GetHashCode() == 0) ? XBRL_HASH_CODE : XBRL.GetHashCode();
            int codeHashCode = (Code.GetHashCode() == 0) ? CODE_HASH_CODE : Code.GetHashCode();
            int ownerHashCode = (Owner.GetHashCode() == 0) ? OWNER_HASH_CODE : Owner.GetHashCode();
            int hashCode = HASH_CODE;
            // The steps run in a fixed order (ID, XBRL, Code, Owner), and each one computes h ^
            // (fieldHash * h), since multiplication binds tighter than xor. Unchecked overflow
            // wraps silently.
            hashCode = hashCode ^ idHashCode * hashCode;
            hashCode = hashCode ^ xbrlHashCode * hashCode;
            hashCode = hashCode ^ codeHashCode * hashCode;
            hashCode = hashCode ^ ownerHashCode * hashCode;
            // A final xor-and-multiply by the constant further mixes the result.
            hashCode = (hashCode ^ HASH_CODE_CONSTANT) * HASH_CODE_CONSTANT;
            _hashcode = hashCode;
            return _hashcode.Value;
        }
        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any non-ConceptCode, including a null, compares unequal.
            if (obj == null || !(obj is ConceptCode))
            {
                return false;
            }
            else
            {
                // Equality compares every field, so two ConceptCodes whose fields differ are
                // unequal even when their combined hashes collide.
                ConceptCode other = (ConceptCode)obj;
                return ID == other.ID && string.Equals(XBRL, other.XBRL)
                    && string.Equals(Code, other.Code) && string.Equals(Owner, other.Owner);
            }
        }
    }
}
