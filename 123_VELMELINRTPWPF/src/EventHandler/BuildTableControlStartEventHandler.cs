/*
 * Opens a requested table. It shows a loading window and checks that the table belongs to the
 * report's module. If it does, it builds the view structure, DDS structure and CRT repository and
 * fills the cells into a SharedTableControlManager. It then registers that manager under its key
 * as both ITableManager and IControlManager and hands it on through BuildTableControlProcessEvent.
 * A table that is not in the module only closes the loading window again.
 */
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTP.CRT.Implementation;
using VELMELIN.RTP.EventBusRepository.EventBus.Abstract;
using VELMELIN.RTP.EventBusRepository.EventHandler.Abstract;
using VELMELIN.RTP.WPF.Controls.ViewModels;
using VELMELIN.RTP.WPF.Event;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;
using CommonServiceLocator;

namespace VELMELIN.RTP.WPF.EventHandler;

/// <summary>
/// Handler for BuildTableControlStartEvent.
/// </summary>
public class BuildTableControlStartEventHandler : EventHandlerBase, IEventHandler<BuildTableControlStartEvent>
{
    private string initialWarning;
    /// <summary>
    /// Used to resolve services, read loading messages and register the finished manager under its
    /// key.
    /// </summary>
    private readonly ServiceLocatorHelper _serviceLocatorHelper;

    /// <summary>
    /// Initializes a new instance of the <see cref="BuildTableControlStartEventHandler"/> class.
    /// </summary>
    /// <param name="eventBus">Event bus.</param>
    public BuildTableControlStartEventHandler(IEventBus eventBus) : base(eventBus)
    {
        _serviceLocatorHelper = new ServiceLocatorHelper();
    }

    /// <inheritdoc/>
    public void Handle(BuildTableControlStartEvent _event)
    {
        // Shown before the module check. This handler closes it again only in the rejection
        // branch; in the open branch it is left to whatever handles the published process event.
        Helpers.LoadingWindowHelper.LoadingWindowHelper.DisplayLoadingWindow(_event, _serviceLocatorHelper.MessageProvider.GetMessageStructure("BuildTableControlStartEventHandler_Loading").Message);
        if (ShouldTableBeOpened(_event.InstanceID, _event.TableCode))
        {
            var tableStructure = _serviceLocatorHelper.GetInstance<TableStructureBuilder>().Build(_event.TableCode, _event.InstanceID);
            var ddsStructure = this.GetDDSStructure(tableStructure.TableCode);
            // Single throws unless exactly one report in the repository has the event's
            // InstanceID; ShouldTableBeOpened has already run the same lookup.
            var crtRepository = this.GetCRTRepository(
                _serviceLocatorHelper.GetInstance<IReportRepository>().GetAllReports().Single(x => x.InstanceID == _event.InstanceID),
                ddsStructure);
            var tableManager = new SharedTableControlManager(ddsStructure, crtRepository, tableStructure)
            {
                TableStructure = tableStructure,
                TabColor = _event.TabColor,
            };
            // Cells are filled before registration and publishing, so every consumer of the
            // manager receives it already populated.
            this.GetCells(tableManager, crtRepository);
            tableManager.TableCode = _event.TableCode;
            // Both registrations return the same instance under the same key, so a lookup of
            // either interface by that key yields this one manager.
            _serviceLocatorHelper.Register<ITableManager>(() => tableManager, tableManager.Key);
            _serviceLocatorHelper.Register<IControlManager>(() => tableManager, tableManager.Key);
            this.eventBus.PublishEvent(new BuildTableControlProcessEvent(tableManager, tableManager, _event.OnFinishEventHandlers, string.Empty));
        }
        else
        {
            Helpers.LoadingWindowHelper.LoadingWindowHelper.CloseLoadingWindow(_event);
        }
    }

    /// <summary>
    /// True only when the report's module lists a table whose code equals a FraTaxCode built from
    /// the ten parts of the view code. The match depends on the equality defined for that DTO code
    /// type.
    /// </summary>
    private bool ShouldTableBeOpened(int instanceID, RTK.ViewStructure.ICode tableCode)
    {
        // Single throws if no report, or more than one, has this instance ID.
        var report = _serviceLocatorHelper.GetInstance<IReportRepository>().GetAllReports().Single(x => x.InstanceID == instanceID);
        var tables = _serviceLocatorHelper.GetInstance<RTK.DPM.DTO.Repository.ITableRepository>().GetModuleTables(report.Module.Code);
        var dtoTableCode = new RTK.DPM.DTO.Codes.FraTaxCode(
            tableCode.FrameworkOwner,
            tableCode.FrameworkCode,
            tableCode.FrameworkRelease,
            tableCode.TaxonomyOwner,
            tableCode.TaxonomyCode,
            tableCode.TaxonomyVersion,
            tableCode.TaxonomyRelease,
            tableCode.TableOwner,
            tableCode.TableCode,
            tableCode.TableRelease);
        return tables.Any(x => x.Code == dtoTableCode);
    }

    /// <summary>
    /// Asks the resolved DDS structure factory for the structure of one table, identified by the
    /// ten framework, taxonomy and table parts of the code.
    /// </summary>
    internal RTK.DDS.Structure.Model.IDDSStructure GetDDSStructure(RTK.ViewStructure.ICode code)
    {
        var ddsStructureFabric = new ServiceLocatorHelper().GetInstance<IDDSStructureFabric>();
        return ddsStructureFabric.GetIDDSStructureForTable(
            code.FrameworkOwner,
            code.FrameworkCode,
            code.FrameworkRelease,
            code.TaxonomyOwner,
            code.TaxonomyCode,
            code.TaxonomyVersion,
            code.TaxonomyRelease,
            code.TableOwner,
            code.TableCode,
            code.TableRelease);
    }

    /// <summary>
    /// Combines the resolved database connector, the DDS structure and the report through
    /// CrtRepositoryFactory.
    /// </summary>
    internal CRT.Interface.ICRTRepository GetCRTRepository(IReport report, RTK.DDS.Structure.Model.IDDSStructure ddsStructure)
    {
        var database = ServiceLocator.Current.GetInstance<DAL.Connector.IDatabase>();
        var factory = new CrtRepositoryFactory();
        return factory.GetRepository(database, ddsStructure, report);
    }

    /// <summary>
    /// Fills the manager's cells in one of three ways: context tables are mapped per sheet context,
    /// open tables only up to one page of rows, and all other tables from the whole repository.
    /// </summary>
    internal void GetCells(ITableManager tableManager, CRT.Interface.ICRTRepository crtRepository)
    {
        RTK.DDS.Repository.IDDSRow? initialRow = null;
        // An empty repository gets one new row so the mapping has something to work on. Only the
        // context branch removes this row again.
        if (!crtRepository.UnderlyingRepository.Rows.Any())
        {
            initialRow = crtRepository.UnderlyingRepository.CreateNewRow();
            crtRepository.UnderlyingRepository.AddRow(initialRow);
        }

        var ddsToViewStructureMapper = new ViewStructure.DDSRepositoryToViewStructureMapper.DDSRepositoryToViewStructureMapper();

        if (tableManager.IsContextTable)
        {
            // Maps the untouched initial structure copy into cells wrapped as ShadeableCell, which
            // serve as the cells if the later mapping yields no entries.
            var mappedCells = new ViewStructure.DDSRepositoryToViewStructureMapper.Helper.CellMapper()
                                            .MapCells(tableManager.InitialTableStructureCopy, tableManager.DDSStructure)
                                            .Select(c => new ShadeableCell(c));
            tableManager.Cells = mappedCells;

            if (initialRow != null)
            {
                // Removed before the per-context mapping, so that mapping sees only rows that
                // really exist.
                crtRepository.UnderlyingRepository.DeleteRow(initialRow);
            }

            // Each entry overwrites the sheet context, structure and cells. After the loop the
            // manager holds the last entry, or keeps the shaded cells if there were no entries.
            foreach (var item in ddsToViewStructureMapper.Map(tableManager.TableStructure, tableManager.CRTRepository.UnderlyingRepository, tableManager.DDSStructure))
            {
                tableManager.SheetContextHelper = new SheetContextHelper(item.Key);
                tableManager.TableStructure = item.Value.TableStructure;
                tableManager.Cells = item.Value.Cells;
            }

            return;
        }
        else if (tableManager.IsOpenTable)
        {
            // Only the first MaxNumberOfRowsPerPage rows are mapped. If that constant were 50 and
            // the repository held 120 rows, rows 51 to 120 would stay unmapped here.
            var rows = crtRepository.UnderlyingRepository.Rows.Take(TableViewModel.MaxNumberOfRowsPerPage).ToList();
            var mappedStructures = ddsToViewStructureMapper.Map(tableManager.TableStructure, rows, tableManager.DDSStructure);
            // Single throws unless the mapping returns exactly one entry.
            tableManager.TableStructure = mappedStructures.Single().Value.TableStructure;
            tableManager.Cells = mappedStructures.Single().Value.Cells;
            return;
        }


        // Tables that are neither context nor open tables map every row. Only the cells are
        // replaced; the table structure stays as built.
        var cells = ddsToViewStructureMapper.Map(tableManager.TableStructure, tableManager.CRTRepository.UnderlyingRepository, tableManager.DDSStructure);
        tableManager.Cells = cells.Single().Value.Cells;
    }
}
