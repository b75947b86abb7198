using VELMELIN.RTK.Validation.Abstraction.Models;

namespace VELMELIN.RTK.Validation.Implementation.Models
{
    /// <summary>
    /// This class represents a validation reference indicator, i.e. A column that references other reports.
    /// </summary>
    public class ValidationReferenceIndicator : IValidationReferenceIndicator
    {
        /// <summary>
        /// The constructor that creates a validation reference indicator (column).
        /// </summary>
        /// <param name="id">The unique ID of this referenceIndicator (column).</param>
        /// <param name="key">The unique string key of this reference indicator.</param>
        public ValidationReferenceIndicator(int id, string key)
        {
            // Neither value is checked for uniqueness here.
            ID = id;
            Key = key;
        }

        /// <summary>
        /// The ID of this referenceIndicator.
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// The key of this referenceIndicator.
        /// </summary>
        public string Key { get; }

        public override string ToString()
        {
            // This key is what the report link classes print between the two instance IDs. A null
            // key prints as nothing there.
            return Key;
        }
    }
}
