/*
 * Marker stored for enumeration context cells that fail to convert; instances share one hash code.
 */
namespace VELMELIN.Particles.ImportExport.VisualExcel.Import
{
    public class EmptyRowColumnSemiOpenContextException
    {
        public override int GetHashCode()
        {
            return -384639487;
        }
    }
}
