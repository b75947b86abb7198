/*
 * Picks the mapping type from the module's owner code and framework code, both compared in lower
 * case.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class TableMappingTypeResolver : ITableMappingTypeResolver
{
    public TableMappingType Resolve(ModuleCode moduleCode)
    {
        var sourceCode = moduleCode.OwnerCode.BusinessCode.ToLower();
        var taxonomyCode = moduleCode.TaxonomyCode.FrameworkCode.BusinessCode.ToLower();
        // Order matters: eba with dora is checked before the general eba rule, and boe with
        // insurance before boe. For example, cbi with nst and any unlisted owner fall through to
        // RcBased.
        return ((sourceCode == "eba") && (taxonomyCode == "dora")) ? TableMappingType.DoraRcBased //early exit
             : ((sourceCode == "boe") && (taxonomyCode == "insurance")) ? TableMappingType.RcBased //rc based exception.
             : ((sourceCode is "eba" or "srb" or "boe") || ((sourceCode == "cbi") && (taxonomyCode != "nst"))) ? TableMappingType.DimensionsBased //with exception of nst.
             : TableMappingType.RcBased; //default for all other cases.
    }
}
