/*
 * Placeholder stored when a context cell's value converts to null.
 */
namespace VELMELIN.Particles.ImportExport.VisualExcel.Import
{
    public class NullContextValue
    {
        public override int GetHashCode()
        {
            return -384639487;
        }
    }
}
