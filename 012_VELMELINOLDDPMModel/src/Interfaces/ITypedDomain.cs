namespace VELMELIN.OLDDPM.Model.Interfaces
{
    /// <summary>
    /// A domain whose values are typed (string, date, number...) rather than enumerated members.
    /// </summary>
    public interface ITypedDomain : IDomain
    {
        int dbID { get; set; }
    }
}
