/*
 * Holds the dates and external codes shared by DTO concepts. The DPM-based constructor first runs
 * the date constructor, which sets an empty ExternalCodes, and then replaces it with the values
 * the source concept has for keys found in both constant classes.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace VELMELIN.DPM.DTO.Model.Concepts
{
    public abstract class Concept : IConcept, IDTOObject
    {
        /// <summary>
        /// String values of public fields present in both the DTO and DPM Constants classes,
        /// computed once per type and made distinct by Intersect, so no key is added twice below.
        /// </summary>
        private static readonly IEnumerable<string> COMMON_CONSTANTS = typeof(Constants).GetFields().Select(x => x.GetValue(null)).OfType<string>()
                                                          .Intersect(typeof(VELMELIN.DPM.Model.Constants).GetFields().Select(x => x.GetValue(null)).OfType<string>()).ToList();

        public abstract IDTOCode Code { get; }

        /// <summary>
        /// Constructor of the concept based on the DPM one.
        /// <param name="concept">The DPM concept from which to build the DTO concept</param>
        /// </summary>
        protected Concept(VELMELIN.DPM.Model.Concepts.IConcept concept) : this(concept.CreationDate, concept.ModifiedOn, concept.ValidFrom, concept.ValidTo)
        {
            var externalCodes = new Dictionary<string, object>();

            // Only keys the source reports through ContainsProperty are copied, with values
            // exactly as GetExternalProperty returns them.
            foreach (var key in COMMON_CONSTANTS)
                if (concept.ContainsProperty(key))
                    externalCodes.Add(key, concept.GetExternalProperty(key));

            ExternalCodes = externalCodes;
        }

        protected Concept(DateTime? creationDate, DateTime? modifiedOn, DateTime? validFrom, DateTime? validTo)
        {
            CreationDate = creationDate;
            ModifiedOn = modifiedOn;
            ValidFrom = validFrom;
            ValidTo = validTo;
            ExternalCodes = new Dictionary<string, object>();
        }

        public DateTime? CreationDate { get; }

        public DateTime? ModifiedOn { get; }

        public DateTime? ValidFrom { get; }

        public DateTime? ValidTo { get; }

        public IReadOnlyDictionary<string, object> ExternalCodes { get; }

        /// <summary>
        /// Invariant culture keeps the output independent of locale, and a null date leaves its
        /// label followed by nothing.
        /// </summary>
        public override string ToString() => $"created: {CreationDate?.ToString(CultureInfo.InvariantCulture)}, modified: {ModifiedOn?.ToString(CultureInfo.InvariantCulture)}, from: {ValidFrom?.ToString(CultureInfo.InvariantCulture)}, to: {ValidTo?.ToString(CultureInfo.InvariantCulture)}";
    }
}
