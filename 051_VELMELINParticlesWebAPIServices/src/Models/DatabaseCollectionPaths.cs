 /*
  * Immutable holder of the data, mapping and validation container paths, set once in the
  * constructor, produced by ILicensingService.ResolveDatabaseCollectionPath and consumed by the
  * import services.
  */
 namespace VELMELIN.Particles.WebAPI.Services.Models
{
    public class DatabaseCollectionPaths
    {
        public DatabaseCollectionPaths(string dataContainerPath, string mappingContainerPath, string validationContainerPath)
        {
            DataContainerPath = dataContainerPath;
            MappingContainerPath = mappingContainerPath;
            ValidationContainerPath = validationContainerPath;
        }

        public string DataContainerPath { get; }

        public string MappingContainerPath { get; }

        public string ValidationContainerPath { get;  }
    }
}
