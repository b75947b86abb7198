/*
 * Declares a contract that turns a text value, optionally read under a column, into a currency
 * member.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface ICurrencyResolver
    {
        ICurrencyMember Resolve(string value, IDdsColumn column = null);
    }
}
