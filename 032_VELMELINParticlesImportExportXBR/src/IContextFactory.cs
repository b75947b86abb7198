/*
 * Declares the contract for registering Context objects, each call returning a string, and for
 * exposing the resulting IContextProvider.
 */
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Model;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;

namespace VELMELIN.Particles.ImportExport.XBRL.Export
{
    public interface IContextFactory
    {
        IContextProvider ContextProvider { get; }

        string AddContext(Context context);
        string AddContextDryRun(Context context);
    }
}
