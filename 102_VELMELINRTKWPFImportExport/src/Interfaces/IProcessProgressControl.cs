/*
 * Progress of a multi-step process: its steps, the current one, the output folder and whether it
 * has finished.
 */
using System.Collections.Generic;

namespace VELMELIN.RTK.WPF.ImportExport.Interfaces;

public interface IProcessProgressControl
{
    IEnumerable<IProgressStep> Steps { get; }
    IProgressStep CurrentStep { get; }
    string FolderLocation { get; }
    bool ProcessFinished { get; }
}
