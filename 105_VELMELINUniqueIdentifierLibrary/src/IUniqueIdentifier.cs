namespace VELMELIN.UniqueIdentifierLibrary
{
    /// <summary>
    /// A simple interface to represent anonymous unique ids.
    /// </summary>
    public interface IUniqueIdentifier
    {
        /// <summary>
        /// The unique id of any element that implements this interface
        /// </summary>
        System.Numerics.BigInteger UID { get; }
    }
}
