/*
 * Distinguishes typed from explicit context elements; the name enters element identity keys.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Model.Context {
  public enum ContextType {
    Typed,
    Explicit
  }
}
