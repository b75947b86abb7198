/*
 * Builds a ContextSet from a DDS repository whose context columns all vary along one orientation.
 * Each repository row becomes a combination of its context column values. For X or Y, these are
 * appended under one shared empty sheet context with rising column or row indexes; for Z, each row
 * becomes its own sheet context. Each record is wrapped with its indexes and filed under its sheet
 * context.
 */
using VELMELIN.DPM.Model.Enums;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Export.Helpers;

public class SingleOrientationContextExtractor : ISingleOrientationContextExtractor
{
    public ContextSet ExtractContextForOneOrientationOnly(IDdsStructure structure, IDdsRepository repository, Orientation orientation)
    {
        var context = new ContextSet();

        var sheetContext = new ContextCombination();

        var rowIndex = 0;
        var colIndex = 0;

        // For X and Y, both lists under the shared sheet context are created up front, so the
        // orientation not being filled still has an entry.
        if(orientation != Orientation.Z)
        {
            context.OrientationContext[Orientation.Y][sheetContext] = [];
            context.OrientationContext[Orientation.X][sheetContext] = [];
        }

        foreach(var row in repository.Rows)
        {
            var ddsRowContext = new ContextCombination();

            foreach(var contextColumn in structure.ContextColumns)
            {
                var value = row[contextColumn];
                ddsRowContext.Values.Add(contextColumn, value);
            }

            if(orientation != Orientation.Z)
            {
                context.OrientationContext[orientation][sheetContext].Add(ddsRowContext);
            }
            else
            {
                // For Z, each row is its own sheet, with a single empty row context and a single
                // empty column context.
                context.OrientationContext[Orientation.Y][ddsRowContext] = [new()];
                context.OrientationContext[Orientation.X][ddsRowContext] = [new()];
            }


            DdsRowContext? rowWrapper = null;

            switch(orientation)
            {
                case Orientation.Y:
                    // Only the active orientation's index grows and the other stays 0, so
                    // PerSheetExporter offsets records in one direction only.
                    rowWrapper = new DdsRowContext(row, ddsRowContext, rowIndex, new ContextCombination(), colIndex, sheetContext);
                    rowIndex++;
                    break;
                case Orientation.X:
                    rowWrapper = new DdsRowContext(row, new ContextCombination(), rowIndex, ddsRowContext, colIndex, sheetContext);
                    colIndex++;
                    break;
                case Orientation.Z:
                    rowWrapper = new DdsRowContext(row, new ContextCombination(), rowIndex, new ContextCombination(), colIndex, ddsRowContext);
                    break;
                default:
                    break;
            }

            if(!context.DdsWithContext.ContainsKey(rowWrapper.SheetContext))
                context.DdsWithContext[rowWrapper.SheetContext] = [];

            context.DdsWithContext[rowWrapper.SheetContext].Add(rowWrapper);
        }

        // Empty lists, such as the unused orientation's list or both lists when the repository has
        // no rows, get one empty combination, so each sheet context keeps at least one entry.
        foreach(var (_, orientationContext) in context.OrientationContext)
        {
            foreach(var ddsRowContexts in orientationContext.Values)
            {
                if(!ddsRowContexts.Any())
                    ddsRowContexts.Add(new());
            }
        }

        return context;
    }
}
