/*
 * Creates the import, export and sample-instance commands as classes of their own, built without
 * the bus.
 */
using VELMELIN.RTP.WPF.Commands;

namespace VELMELIN.RTP.WPF.ViewModels
{
    public partial class MainViewModel
    {
        partial void CreateImportExportCommands()
        {
            ImportReportsCommand = new ImportReportsCommand();
            ExportReportsCommand = new ExportReportsCommand();
            CreateSampleInstanceCommand = new CreateSampleInstanceCommand();
        }
    }
}
