namespace VELMELIN.RTK.ImportExport.DatapointList.Export.ModelHelpers
{
    using VELMELIN.RTK.DPM.DTO.Codes;
    using  VELMELIN.RTK.DPM.DTO.Model;
    using VELMELIN.RTK.DPM.DTO.Repository;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Builds an ID-to-label cache (database ID, first label) from the whole repository when
    /// constructed; duplicate IDs make ToDictionary throw.
    /// </summary>
    public abstract class DTOHelperBase<T,S> where T : IConcept<S> where S : Code
    {
        public DTOHelperBase(IRepository<T,S> repository)
        {
            Cache = repository.GetAll().ToDictionary(x => System.Convert.ToInt32(x.ExternalCodes["DB"]), x => x.Label.Values.First());
        }

        public IReadOnlyDictionary<int, string> Cache { get; }
    }
}
