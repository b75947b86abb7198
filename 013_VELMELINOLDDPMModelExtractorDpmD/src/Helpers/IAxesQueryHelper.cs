/*
 * Supplies the SQL text for reading axes as a single string.
 */
namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
    public interface IAxesQueryHelper
    {
        string GetAxesQuery();
    }
}
