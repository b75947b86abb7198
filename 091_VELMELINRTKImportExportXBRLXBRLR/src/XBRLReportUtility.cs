using System;
using System.Threading.Tasks;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Commands;
using VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Models;
using System.Xml;

namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility
{
    using System;
    using System.Threading.Tasks;
    using System.Xml;

    /// <summary>
    /// Utilizes module repository and database connection to get report schemaRef and the module to it,
    /// report date from xbrl instant element, reporting currency from xbrl measure element and entity identifier.
    /// </summary>
    public sealed class XBRLReportUtility
    {
        private readonly string _xbrlReportFilePath;
        private readonly IModuleRepository _moduleRepository;
        private readonly IDatabase _database;

        /// <summary>
        /// Initializes new instance of <see cref="XBRLReportUtility"/>.
        /// </summary>
        /// <param name="xbrlReportFilePath">Path to report in system.</param>
        /// <param name="moduleRepository">Module repository instance, used to retrieve module.</param>
        /// <param name="database">Database instance.</param>
        public XBRLReportUtility(string xbrlReportFilePath, IModuleRepository moduleRepository, IDatabase database)
        {
            XmlReaderSettings settings = new XmlReaderSettings() { DtdProcessing = DtdProcessing.Parse };

            _xbrlReportFilePath = xbrlReportFilePath;
            _moduleRepository = moduleRepository;
            _database = database;
        }

        /// <summary>
        /// Gets module for XBRL report.
        /// </summary>
        /// <returns>Instance of <see cref="IModule"/>.</returns>
        public IModule GetModule()
        {
            using XmlReader xmlReader = XmlReader.Create(_xbrlReportFilePath);
            var command = new GetModuleCommand(xmlReader, _moduleRepository, _database);

            return command.GetModule();
        }

        /// <summary>
        /// Gets module for XBRL report.
        /// </summary>
        /// <returns>Instance of <see cref="IModule"/>.</returns>
        public Task<IModule> GetModuleAsync() => Task.Run(() => GetModule());

        /// <summary>
        /// Gets entity identifier for XBRL report.
        /// </summary>
        /// <returns>Instance of <see cref="EntityIdentifier"/>.</returns>
        public EntityIdentifier GetEntityIdentifier()
        {
            using XmlReader xmlReader = XmlReader.Create(_xbrlReportFilePath);
            var command = new GetEntityIdentiferCommand(xmlReader);

            return command.GetEntityIdentifier();
        }

        /// <summary>
        /// Gets entity identifier for XBRL report.
        /// </summary>
        /// <returns>Instance of <see cref="EntityIdentifier"/>.</returns>
        public Task<EntityIdentifier> GetEntityIdentifierAsync() => Task.Run(() => GetEntityIdentifier());

        /// <summary>
        /// Gets report date for XBRL report.
        /// </summary>
        /// <returns>Instance of <see cref="DateTime"/>.</returns>
        public DateTime GetReportDate()
        {
            using XmlReader xmlReader = XmlReader.Create(_xbrlReportFilePath);
            var command = new GetReportDateCommand(xmlReader);

            return command.GetReportDate();
        }

        /// <summary>
        /// Gets report date for XBRL report.
        /// </summary>
        /// <returns>Instance of <see cref="DateTime"/>.</returns>
        public Task<DateTime> GetReportDateAsync() => Task.Run(() => GetReportDate());

        /// <summary>
        /// Gets report currency for XBRL report.
        /// </summary>
        /// <returns>Report currency.</returns>
        public string GetReportCurrency()
        {
            using XmlReader xmlReader = XmlReader.Create(_xbrlReportFilePath);
            var command = new GetReportCurrencyCommand(xmlReader);

            return command.GetReportCurrency();
        }

        /// <summary>
        /// Gets report currency for XBRL report.
        /// </summary>
        /// <returns>Report currency.</returns>
        public Task<string> GetReportCurrencyAsync() => Task.Run(() => GetReportCurrency());
    }
}
