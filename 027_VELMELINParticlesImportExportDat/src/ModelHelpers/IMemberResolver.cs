/*
 * Declares a contract that turns a text value, with an optional column, into a domain member.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import.ModelHelpers
{
    public interface IMemberResolver
    {
        IMember Resolve(string value, IDdsColumn column = null);
    }
}
