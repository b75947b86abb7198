using VELMELIN.DPM.Model.DataStructures.StructuresClasses;
using System.Collections.Generic;
using static VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.EbaCsvConst;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA
{
    /// <summary>
    /// Collections compare by reference, so equal contents in separate instances make tables
    /// unequal.
    /// </summary>
    public record TableJson(
        string Name,
        IReadOnlyDictionary<string, DataPointJson> DataPoints,
        FactValueJson FactValue,
        IEnumerable<string> OtherColumnsNames,
        IReadOnlyDictionary<string, string> Namespaces);
}
