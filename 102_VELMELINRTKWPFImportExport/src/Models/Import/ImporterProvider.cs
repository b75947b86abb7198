/*
 * Picks the importer that matches a file format and gives it an Autofac lifetime scope to resolve
 * services from. ImporterLifetimeScope opens a child scope of the container, which the caller owns
 * and disposes. ImporterForType switches on the format type and passes the DDS mapping only to the
 * DPL and visual Excel importers.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ImportExport.Import;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTK.WPF.ImportExport.Interfaces;
using VELMELIN.RTK.WPF.ImportExport.Models.Import.Net6;
using Autofac;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import
{
    public class ImporterProvider
    {
        public static ILifetimeScope ImporterLifetimeScope(IContainer container)
        {
            return container.BeginLifetimeScope();
        }

        public IImporter ImporterForType(IFileFormat fileFormat, 
                                                    IReport report, 
                                                    IReadOnlyDictionary<IDDSStructure, IDDSRepository> mapping, 
                                                    ILifetimeScope lifeTimeScope)
        {
            switch(fileFormat.Type)
            {
                case FormatType.XBRL:
                    return new XbrlImporter(report, lifeTimeScope);
                
                case FormatType.DPL:
                    return new DplImporter(report, mapping, lifeTimeScope);

                
                case FormatType.VisualExcel:
                    return new VisualExcelImporter(report, mapping, lifeTimeScope);

                case FormatType.XBRLCSV:
                    return new XbrlCsvImporter(report, lifeTimeScope);

                default:
                    // A FormatType value without a case here throws, so supporting another format
                    // needs its own case.
                    throw new NotImplementedException();
            }
        }
    }
}
