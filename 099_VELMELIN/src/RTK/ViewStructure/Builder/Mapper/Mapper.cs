using System;
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    /// <summary>
    /// Maps view property values from main structure to ViewStructure.
    /// </summary>
    /// <typeparam name="El">The target type</typeparam>
    /// <typeparam name="Con">The source type</typeparam>
    class Mapper<El, Con> where El : Element where Con : IConceptBase
    {
       /// <summary>
       /// Returns copies of the concept's label and description dictionaries as Item1 and Item2,
       /// for the derived mappers to pass into element constructors.
       /// </summary>
       protected Tuple<Dictionary<string, string>, Dictionary<string, string>> MapCommon(Con concept)
        {
            return new Tuple<Dictionary<string, string>, Dictionary<string, string>>(new Dictionary<string, string>(concept.Label), new Dictionary<string, string>(concept.Description));
        }
    }
}
