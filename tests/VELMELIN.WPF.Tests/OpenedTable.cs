using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure;
using VELMELIN.RTK.ViewStructure.Builder.TableBuilder;
using VELMELIN.RTP.CRT.Interface;
using VELMELIN.RTP.WPF.EventHandler;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;

namespace VELMELIN.WPF.Tests
{
    /// <summary>
    /// A table of a report opened as BuildTableControlStartEventHandler opens it (its view structure,
    /// DDS structure, CRT repository and cells, through the handler's own steps), held as the table
    /// manager the save and validation handlers read. The program's own table manager
    /// (SharedTableControlManager) also holds the table's WPF controls, which cannot load here.
    /// </summary>
    internal sealed class OpenedTable : ITableManager
    {
        public OpenedTable(ProgramFixture fixture, IReport report, string tableCode)
        {
            var handler = new BuildTableControlStartEventHandler(fixture.EventBus);
            TableCode = new Code(fixture.Resolve<ITableRepository>().GetAll().Single(x => x.Code.ConceptCode == tableCode).Code);
            TableStructure = fixture.Resolve<TableStructureBuilder>().Build(TableCode, report.InstanceID);
            DDSStructure = handler.GetDDSStructure(TableStructure.TableCode);
            CRTRepository = handler.GetCRTRepository(report, DDSStructure);
            handler.GetCells(this, CRTRepository);
        }

        public ICode TableCode { get; }

        public bool IsContextTable => TableStructure.GetTableType().HasFlag(TableType.OpenSheets);

        public bool IsOpenRowTable => TableStructure.GetTableType().HasFlag(TableType.OpenRows);

        public bool IsOpenColumnTable => TableStructure.GetTableType().HasFlag(TableType.OpenColumns);

        public bool IsOpenTable => IsOpenRowTable || IsOpenColumnTable;

        public string Key => TableStructure.Key;

        public event OnSheetContextChangedDelegate OnSheetContextChangedEvent;

        public ITableStructure TableStructure { get; set; }

        public ITableStructure InitialTableStructureCopy => TableStructure.Copy();

        public IEnumerable<ICell> AllCells => Cells;

        public IEnumerable<ICell> Cells { get; set; }

        public IEnumerable<ICell> CellsWithContext => Cells;

        public ICRTRepository CRTRepository { get; }

        public IDDSStructure DDSStructure { get; }

        public SheetContextHelper SheetContextHelper { get; set; }

        public List<IHeaderElement> HeadersToRemove { get; set; } = [];

        public IEnumerable<IAddress> GetAllSheetContext() => [];

        public void RemoveSheet(SheetContextHelper sheet) => throw new NotSupportedException();

        /// <summary>
        /// The cell whose address holds all the header codes given.
        /// </summary>
        public ICell Cell(params string[] codes) => Cells.Single(x => codes.All(code => x.address.Any(h => h.Code == code)));
    }
}
