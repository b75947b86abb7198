/*
 * Tells typed dimension values apart from explicit member values.
 */
#nullable enable

namespace VELMELIN.Particles.ImportExport.XBRL.Model.Context
{
	public enum ContextType
	{
		Typed,
		Explicit
	}
}
