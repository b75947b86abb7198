using System; 

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Abstract class from which all model concepts used when mapping the XBRL and DPM concept ultimately derive. This class contains a MappedOn property which is populated automatically.
    /// </summary>
    [System.Serializable]
    public abstract class ModelObject
    {
        /// <summary>
        /// DateTime value that is loaded by the classes automatically when the object is populated.
        /// </summary>
        public DateTime? MappedOn { get; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public ModelObject()
        {
            // Set once at construction from local time; the property is get-only, so it records
            // when the object was created.
            MappedOn = DateTime.Now;
        }
    }
}
