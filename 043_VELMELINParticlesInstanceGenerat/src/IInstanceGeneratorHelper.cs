/*
 * Declares the steps for filling and storing instance data that is keyed by
 * structure-to-repository mappings. The table sequence that CreateTableMultiplicator returns has
 * exactly the type that GenerateInstanceData accepts.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using System.Collections.Generic;
using VELMELIN.Particles.InstanceGenerator.Models;

namespace VELMELIN.Particles.InstanceGenerator
{
    public interface IInstanceGeneratorHelper
    {
        /// <summary>
        /// SaveInstance takes the same mapping type, so one mapping can be generated into and then
        /// saved.
        /// </summary>
        public void GenerateInstanceData(IReadOnlyDictionary<IDdsStructure, IDdsRepository> mapping, double emptinessProbability, IEnumerable<KeyValuePair<TableCode, int>> tableMultiplicator, IRangesConfiguration factRangeConfiguration);

        public IEnumerable<KeyValuePair<TableCode, int>> CreateTableMultiplicator(ModuleCode moduleCode, int openTableRows);

        public void SaveInstance(IReadOnlyDictionary<IDdsStructure, IDdsRepository> ddsMapping);
    }
}
