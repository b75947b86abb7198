/*
 * Kinds of fact value; the name is part of each fact's UID key.
 */
namespace VELMELIN.RTK.ImportExport.XBRL.Model.Facts {
  public enum FactType {
    Number,
    QName,
    Date,
    String,
    Boolean
  }
}
