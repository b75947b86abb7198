/*
 * Declares one method that turns a Context into a SplittedContext against a given DDS structure.
 */
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public interface IContextSplitter
    {
        SplittedContext Split(Context context, IDdsStructure ddsStructure);
    }
}
