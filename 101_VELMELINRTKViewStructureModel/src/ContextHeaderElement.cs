/*
 * Adds editing state to a header element: in-edit, marked-to-remove and value-incorrect flags,
 * plus the database IDs of the rows bound to it. The two flag setters raise PropertyChanged, which
 * the base class also listens to so that it can drop its cached hash.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.Utilities.Enums;
using log4net;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Model
{
    [System.Serializable]
    public abstract class ContextHeaderElement : HeaderElement
    {
        [System.NonSerialized]
        private ILog logger;

        private bool markedToRemove = false;
        private bool valueIncorrect = false;

        /// <summary>
        /// The logger field is not serialized, so after deserialization it is null and is fetched
        /// again here on first use.
        /// </summary>
        protected ILog Logger => logger ?? (logger = LogManager.GetLogger(typeof(ContextHeaderElement)));

        public ContextHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress, DataType? factDataType,
                Address children, HeaderOrientation orientation, int dbID) :
            base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, dbID)
        {
        }

        public bool InEdit { get; set; } = false;

        public bool IsMarkedToRemove
        {
            get
            {
                return markedToRemove;
            }
            set
            {
                markedToRemove = value;
                InvokePropertyChanged("IsMarkedToRemove");
            }
        }

        public bool ValueIncorrect
        {
            get { return valueIncorrect; }
            set
            {
                valueIncorrect = value;
                InvokePropertyChanged("valueIncorrect");
            }
        }

        /// <summary>
        /// Yields the ID of each bound row, or an empty list when no rows are bound; DDSRows never
        /// returns null, so no null check is needed.
        /// </summary>
        public IEnumerable<int> PK_ID
        {
            get
            {
                if (DDSRows.Any())
                {
                    return DDSRows.Select(r => r.ID);
                }

                return new List<int>();
            }
        }
    }
}
