/*
 * Row/column datapoint mapper for DORA tables that differs from its base only by matching codes
 * with DoraCodesComparer, which ignores r/c prefixes.
 */
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.RowColumnBasedMapping;

public class DoraRCDatapointMapper : RCDatapointMapper
{
    public DoraRCDatapointMapper(IOrdinateRepository ordinateRepository) 
        : base(ordinateRepository)
    {

    }
    
    public override IEqualityComparer<string> EqualityComparer { get; } = new DoraCodesComparer();
}
