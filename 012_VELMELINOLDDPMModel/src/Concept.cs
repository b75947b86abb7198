using VELMELIN.OLDDPM.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Abstract base class from which all other classes that implement metadata concepts found in the reporting frameworks inherit, validFrom and validTo properties and the CreationDate, ModifiedOn and dbID properties.
    /// This class also implements the IConcept interface which allows the creation of labels and descriptions during mapping of concepts in language other than English.
    /// </summary>
    [System.Serializable]
    public abstract class Concept : ModelObject, IConcept
    {
        /// <summary>
        /// Dictionary containing any extra information parsed by the MapConcept class when parsing the concepts.
        /// </summary>
        public Dictionary<string, string> ExternalCodes;

        /// <summary>
        /// Constructor of the class which initializes all IEnumerables and the Dictionary in the class.
        /// </summary>
        public Concept()
        {
            // Every collection and dictionary starts empty, so Label, Description and rcCode
            // lookups never dereference null on a new concept.
            ExternalCodes = new Dictionary<string, string>();
            // OtherProperties holds version-specific values keyed by name; it starts empty rather
            // than null.
            OtherProperties = new Dictionary<string, object>();
            // Label picks the single English entry; two labels with Lang "en" make SingleOrDefault
            // throw, so at most one English label is allowed.
            Labels = new List<Label>();
            // Description follows the same rule as Label: at most one English entry, otherwise the
            // first entry, otherwise an empty string.
            Descriptions = new List<Label>();
        }

        /// <summary>
        /// Optional property containing the date from which the concept is valid.
        /// </summary>
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Optional property containing the date until which the concept is valid.
        /// </summary>
        public DateTime? ValidTo { get; set; }

        /// <summary>
        /// Property containing the date at which the concept was created by the authority. Equal to the date of publication of the framework.
        /// </summary>
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// Property containing the date at which the concept was last modified by the authority. Equal to the date of publication of the framework containing the last version of the concept.
        /// </summary>
        public DateTime? ModifiedOn { get; set; }

        /// <summary>
        /// Property containing the row ID of the concept in the database. Only used for convenience.
        /// </summary>
        public int dbID { get; set; }

        /// <summary>
        /// Property containing a reference to the core reference documents that contain for example the guidelines on the concept.
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Property containing the short label or abbreviated code of the concept.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Property containing the string id of the release (for e.g. Eurofiling releases) of the framework in which the concept is defined. This allows to create and identify concept versions within a framework version.
        /// </summary>
        public string Release { get; set; }

        /// <summary>
        /// Dictionary containing all versioning properties that are radically different among versions of concepts and that are related to that specific version of the concept. 
        /// </summary>
        public Dictionary<string, object> OtherProperties { get; set; }

        /// <summary>
        /// Property containing a reference to the Owner of the concept.
        /// </summary>
        public Owner Owner { get; set; }

        /// <summary>
        /// Property containing all labels associated to a concept. This property is set by the MapConcept class when parsing the concepts. The user can access the labels and descriptions by language using the Label and Description properties.
        /// </summary>
        public IEnumerable<Label> Labels { get; set; }

        /// <summary>
        /// Property containing all descriptions associated to a concept. This property is set by the MapConcept class when parsing the concepts. The user can access the labels and descriptions by language using the Label and Description properties.
        /// </summary>
        public IEnumerable<Label> Descriptions { get; set; }

        /// <summary>
        /// Pseudo-property which uses the Label string contained in the Labels IEnumerable<Label>. Returns the English label, or the first label if no English label exists, or an empty string.
        /// </summary>
        public string Label => Labels.SingleOrDefault(l => l.Lang == "en")?.Text ?? Labels.FirstOrDefault()?.Text ?? string.Empty;

        /// <summary>
        /// Pseudo-property which uses the Description string contained in the Descriptions IEnumerable<Label>. Returns the English description, or the first description if no English description exists, or an empty string.
        /// </summary>
        public string Description => Descriptions.SingleOrDefault(d => d.Lang == "en")?.Text ?? Descriptions.FirstOrDefault()?.Text ?? string.Empty;
    }
}
