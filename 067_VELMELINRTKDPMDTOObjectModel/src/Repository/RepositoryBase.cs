/*
 * Holds the data model container that derived repositories read through ModelContainer, together
 * with a helper instance created separately for each repository.
 */
using VELMELIN.OLDDPM.Model;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Helper;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Repository
{
    public class RepositoryBase
    {
        internal DPMModelHelper dpmHelper = new DPMModelHelper();
        public DataModelContainer _dataModelContainer;
        public RepositoryBase(DataModelContainer dataModelContainer)
        {
            _dataModelContainer = dataModelContainer;
        }
        protected DataModelContainer ModelContainer {
            get { return _dataModelContainer; }
        }
    }
}
