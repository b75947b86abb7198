/*
 * Base for the generators, holding the table and axis repositories and finding a module's open
 * tables: those whose axes, looked up by table code, include at least one open axis. The filter is
 * deferred, so the axis lookups run when the result is enumerated.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.InstanceGenerator;

public abstract class GeneratorBase
{
    private readonly ITableRepository _tableRepository;
    private readonly IAxisRepository _axisRepository;

    protected GeneratorBase(ITableRepository tableRepository, IAxisRepository axisRepository)
    {
        _tableRepository = tableRepository;
        _axisRepository = axisRepository;
    }

    protected IEnumerable<ITable> GetOpenTables(ModuleCode moduleCode)
    {
        return _tableRepository.GetByParent(moduleCode)
           .Where(table => _axisRepository.GetByParent(table.TableCode).Any(x => x is IOpenAxis));
    }
}
