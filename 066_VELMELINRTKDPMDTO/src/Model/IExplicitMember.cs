namespace VELMELIN.RTK.DPM.DTO.Model
{
    /// <summary>
    /// Interface for interrogating Explicit Domain Member details.
    /// </summary>
    public interface IExplicitMember : IDomainMember
    {
    }
}
