namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Abstract base class from which the axis class inherits.
    /// </summary>
    [System.Serializable]
    public abstract class Axis : Concept
    {
        /// <summary>
        /// Property that can contain the type of the axis.
        /// </summary>
        public Enums.Axes AxisType { get; set; }

        /// <summary>
        /// Property that can contain the number specifying the order in which the axis has to be presented.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Property that can contain a boolean indicating that the axis is a natural key.
        /// </summary>
        public bool IsNaturalKey { get; set; }

        /// <summary>
        /// Property that can contain a boolean indicating that the axis is an artificial key.
        /// </summary>
        public bool IsArtificialKey { get; set; }

        /// <summary>
        /// Property that can contain a list of dimension codes.
        /// </summary>
        public string[] ForeignKeys { get; set; }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public Axis() { }

        /// <summary>
        /// Property defined for convenience which contains the Remittance Code of the axis. This code is also available in the ExternalCodes dictionary for the RC key.
        /// </summary>
        public string rcCode => ExternalCodes.ContainsKey("RC") ? ExternalCodes["RC"] : null;

    }
}
