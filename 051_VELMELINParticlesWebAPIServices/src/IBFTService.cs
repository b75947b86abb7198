/*
 * Builds the row-based report for a report, given the database it belongs to.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTModels;
using VELMELIN.RTK.ReportRepository;
using System.Threading.Tasks;

namespace VELMELIN.Particles.WebAPI.Services
{
    public interface IBFTService
    {
        Task<IBFTReport> CreateBFT(IDatabase database, IReport report);
    }
}
