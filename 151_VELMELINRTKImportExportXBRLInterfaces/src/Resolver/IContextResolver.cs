using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.XBRL.Model.Context;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Resolver
{
    /// <summary>
    /// The context element a context column gives for a row; null when the row holds the
    /// column's default member.
    /// </summary>
    public interface IContextResolver
    {
        ContextElement ResolvContext(IDDSContextColumn contextColumn, IDDSRow row);
    }
}
