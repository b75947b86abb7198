namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the ExplicitDimension concept. It is inherited from the Dimension abstract class.
    /// </summary>
    [System.Serializable]
    public class ExplicitDimension : Dimension
    {
        /// <summary>
        /// Method that implements the constructor of the class.
        /// </summary>
        public ExplicitDimension() { }
    }
}
