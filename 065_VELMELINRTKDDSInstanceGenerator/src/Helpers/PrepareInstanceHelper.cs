/*
 * Prepares a report for sample-instance generation, resolving each service from the Autofac
 * container passed in: it finds a module by its "DB" external code, creates a report for it,
 * writes back the filing indicators the repository lists for that report, and fetches the report's
 * DDS mapping. The class keeps no state beyond its logger, so callers must carry the returned
 * module and report from one call to the next.
 */
using System;
using System.Linq;
using Autofac;
using VELMELIN.RTK.FilingIndicatorRepository.SQLite.Models;
using VELMELIN.RTK.DDS.MappingUtility;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.FilingIndicatorRepository;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.RTP.Settings.Models;
using log4net;
using VELMELIN.RTK.ReportRepository.SQLite.Models;

namespace VELMELIN.RTK.DDSInstanceGenerator.Helpers
{
	internal class PrepareInstanceHelper
	{
		private readonly ILog _logger;

		public PrepareInstanceHelper()
		{
			_logger = LogManager.GetLogger(typeof(PrepareInstanceHelper));
		}

		public IModule GetModule(int moduleID, IContainer container)
		{
			//Get the module by module id
			return container.Resolve<IModuleRepository>().GetAll().Single(x => Convert.ToInt32(x.ExternalCodes["DB"])==moduleID);
		}

		public IReport CreateReport(string currency, IContainer container, IModule module, string reportName, IEntityIdentifier entityIdentifier)
		{
		    // For example, a module whose concept code is "C_01" gives "instance_test_C_01".
		    if (string.IsNullOrEmpty(reportName))
		    {
                //Set report name
		        reportName = "instance_test_" + module.Code.ConceptCode; 
            }

            _logger.Info("Create instance " + reportName + " with currency " + currency);

            //Create a new report in the report repository
            return container.Resolve<IReportRepository>().CreateNewReport(new Report(-1, module,
                reportName, entityIdentifier.Scheme, entityIdentifier.Identifier,
                DateTime.Now, currency));
        }

        public void CreateFilingIndicators(IContainer container, IReport report)
		{
			_logger.Info("Create filing indicators for report.");

			IFilingIndicatorRepository filingIndicatorRepository = container.Resolve<IFilingIndicatorRepository>();

			// Select is deferred, so the repository is queried and each indicator wrapped while
			// the loop below runs SetFilingIndicator.
			var filingIndicators = filingIndicatorRepository.GetFilingIndicatorsForReport(report).Select(x => new FilingIndicator(x));

			//Set all filings regardless
			foreach (var fi in filingIndicators)
			{
				filingIndicatorRepository.SetFilingIndicator(report, fi);
			}
		}

		public DDSMapping GetDDSMapping(IContainer container, IReport report)
		{
			var mappingUtility = container.Resolve<IDDSMappingUtility>();

			return mappingUtility.GetMapping(report);
        }
	}
}
