/*
 * Folds ids into one int: each step XORs an id in and multiplies by the previous hash, so the
 * order of ids changes the result.
 */
namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
  public class HashCodeHelper
  {
    internal int GetHashCode(params int[] ids)
    {
      int hash = 3524549;

      foreach (int id in ids)
      {
        hash = (hash ^ id) * hash;
      }

      return hash;
    }
  }
}
