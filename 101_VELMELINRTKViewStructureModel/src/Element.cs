/*
 * Base for labelled model elements: keeps a database ID and per-language label and description
 * maps, and picks the label for the language list taken from the service locator.
 */
using CommonServiceLocator;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [System.Serializable]
    public abstract class Element : IElement
    {
        public Element(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, int dbID)
        {
            DatabaseID = dbID;
            Label = labels ?? new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
            Description = descriptions ?? new ReadOnlyDictionary<string, string>(new Dictionary<string, string>());
        }

        public int DatabaseID { get; }
        public IReadOnlyDictionary<string, string> Label { get; }
        public IReadOnlyDictionary<string, string> Description { get; }
        public IElement Parent { get; protected set; }
        public virtual string PresentationLabel => CurrentLanguageLabel;

        public string CurrentLanguageLabel
        {
            get
            {
                // Languages are tried in list order and the first with a label wins; with
                // languages de then en and only an en label, the en label is returned.
                foreach (var lang in CurrentLanguage)
                {
                    if (Label.ContainsKey(lang))
                    {
                        return Label[lang];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Resolved on every access, so the locator must have a List&lt;string&gt; registered under
        /// the name Languages before any label is read.
        /// </summary>
        public IEnumerable<string> CurrentLanguage => ServiceLocator.Current.GetInstance<List<string>>("Languages");
    }
}
