/*
 * Builds a fresh Autofac container on each call around the given database, adding database,
 * extractor, DTO object model and SQLite report repository integrations; the caller owns and
 * disposes the container.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportDTOs;

#region Usings

using Autofac;
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.AutofacIntegration;

#endregion

public class AutofacRepositoryConfiguration : IReportRepositoryConfiguration
{
    public IContainer GetContainer(IDatabase database)
    {
        return new ContainerBuilder()
            .AddDatabaseIntegration(database)
            .AddDpmDbExtractorIntegration()
            .AddDTOObjectModelIntegration()
            .AddSQLiteReportRepositoryIntegration()
            .Build();
    }
}
