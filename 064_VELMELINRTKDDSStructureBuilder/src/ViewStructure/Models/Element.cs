/*
 * Root of the view-structure model, holding a database ID, a release, string-keyed label and
 * description dictionaries, and a Parent link that only derived types can set.
 */
using VELMELIN.RTK.Utilities.Enums;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models
{
    public abstract class Element
    {
        public Element(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string release, int dbID)
        {
            DatabaseID = dbID;
            // Null label or description inputs become empty read-only dictionaries, so readers
            // such as PresentationLabel never meet a null dictionary.
            Label = labels ?? new System.Collections.ObjectModel.ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            Description = descriptions ?? new System.Collections.ObjectModel.ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            Release = release;
        }

        public int DatabaseID
        {
            get;
        }
        public IReadOnlyDictionary<string, string> Label
        {
            get;
        }
        public IReadOnlyDictionary<string, string> Description
        {
            get;
        }
        public Element Parent
        {
            get;
            protected set;
        }
        public string Release
        {
            get;
        }

        /// <summary>
        /// Get the text in the Header drawn on screen as text.
        /// </summary>
        public virtual string PresentationLabel
        {
            // Takes the value of the first entry the dictionary enumerates; with no labels it
            // returns null.
            get => Label.FirstOrDefault().Value;
        }
    }
}
