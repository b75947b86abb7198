/*
 * Chooses the decimals rule for a report from its module's owner and framework business codes,
 * both compared in lower case.
 */
using VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers.Decimals;
using VELMELIN.Particles.ReportRepository;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers
{
    public sealed class DecimalResolverFactory : IDecimalResolverFactory
    {
        public IDecimalResolver GetDecimalResolver(IReport report)
        {
            var owner = report.Module.ModuleCode.OwnerCode.BusinessCode.ToLower();
            var framework = report.Module.ModuleCode.TaxonomyCode.FrameworkCode.BusinessCode.ToLower();
            // The boe plus insurance test must come before the generic boe test: boe with
            // insurance gets the solvency rule, boe with any other framework the EBA rule, cbi
            // gets the EBA rule except under nst, and any other owner gets the solvency rule.
            if (owner == "boe" && framework == "insurance")
                return new SolvencyDecimalResolver();
            else if(owner == "eba" || owner == "srb" || owner == "boe" || (owner == "cbi" && framework != "nst")) return new EbaDecimalResolver();
            else return new SolvencyDecimalResolver();
        }
    }
}
