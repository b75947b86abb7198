using VELMELIN.OLDDPM.Model.Interfaces;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class implementing the ExplicitMember concept. It inherits its abstract classes and properties from the Concepts class and it implements the IDomainMember interface. 
    /// </summary>
    [System.Serializable]
    public class ExplicitMember : Concept, IDomainMember
    {
        /// <summary>
        /// Property that returns a boolean indicating whether the ExplicitMember can be used to report data.
        /// </summary>
        public bool isUsable { get; set; }

        /// <summary>
        /// Property that returns a reference to the ExplicitDomain to which the ExplicitMemeber belongs.
        /// </summary>
        public ExplicitDomain Domain { get; set; }

        /// <summary>
        /// Property that returns the string of the code used to reference the ExplicitMember in data points and as a dimension member in XBRL reports.
        /// </summary>
        public string XbrlCode { get => Domain.Owner?.Prefix == Owner?.Prefix ? Owner?.Prefix + "_" + Domain.Code + ":" + Code : Owner?.Prefix + "_" + Domain.Owner?.Prefix + "_" + Domain.Code + ":" + Code; }


        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public ExplicitMember() { }

    }
}
