/*
 * Exposes one ModuleModel through a get-only property.
 */
using VELMELIN.RTK.ImportExport.XBRL.Model;

namespace VELMELIN.RTK.ImportExport.XBRL.Interfaces.Provider
{
    public interface IModuleProvider
    {
        ModuleModel Module { get; }
    }
}
