using VELMELIN.OLDDPM.Model.MetaModel;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class containing a Dictionary and a ReportingRequirments instances.
    /// </summary>
    [System.Serializable]
    public class DataModelContainer : ModelObject
    {
        /// <summary>
        /// Dictionary instance.
        /// </summary>
        public Dictionary Dictionary { get; set; }
        /// <summary>
        /// ReportingRequirements instance.
        /// </summary>
        public ReportingRequirements ReportingRequirements { get; set; }
        /// <summary>
        /// TaxonomyPackage instance.
        /// </summary>
        public TaxonomyPackage MetaInfo { get; set; }
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public DataModelContainer()
        {
            // The dictionary and reporting requirements start as empty instances so callers can
            // fill them without null checks.
            Dictionary = new Dictionary();
            // MetaInfo is not created here and stays null until assigned.
            ReportingRequirements = new ReportingRequirements();
        }
    }
}
