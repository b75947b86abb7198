/*
 * Domain members expose a settable isUsable flag, and IMetric extends this contract.
 */
namespace VELMELIN.OLDDPM.Model.Interfaces
{
    public interface IDomainMember
    {
        bool isUsable { get; set; }
    }
}
