namespace VELMELIN.Particles.WebAPI.Services.BFTService
{
    using System.Threading.Tasks;
    using VELMELIN.DAL.Connector;
    using VELMELIN.Particles.WebAPI.Services.BFTModels;
    using VELMELIN.RTK.ReportRepository;

    /// <summary>
    /// This service allows to map a report to a Bft model.
    /// </summary>
    public class BFTService : IBFTService
    {
        /// <summary>
        /// Creates a report.
        /// </summary>
        /// <param name="database">Database with the report's data.</param>
        /// <param name="report">Report with all the needed concepts.</param>
        /// <returns>A Bft model.</returns>
        public Task<IBFTReport> CreateBFT(IDatabase database, IReport report)
        {
            // Runs the extraction on a thread-pool thread so the caller is not blocked.
            return Task.Run(() =>
                {
                    var extractor = new BFTReportExtractor(database);
                    return extractor.GetBFTReport(report);
                });
        }
    }
}
