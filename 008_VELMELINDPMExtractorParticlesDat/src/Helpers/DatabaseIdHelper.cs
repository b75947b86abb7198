/*
 * Stores the given id under the external property key "DatabaseID" and returns the same instance,
 * so calls can be chained.
 */
namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

internal static class DatabaseIdHelper
{
    public static T WithDatabaseId<T>(this T externalPropertiesProvider, object id) where T : Model.Interfaces.IExternalPropertiesProvider
    {
        externalPropertiesProvider.SetExternalProperty("DatabaseID", id);
        return externalPropertiesProvider;
    }
}
