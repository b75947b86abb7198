/*
 * Supplies a dependency container built around a given open database.
 */
namespace VELMELIN.Particles.WebAPI.Services.ContainerManagementService.ReportDTOs;

#region Usings

using Autofac;
using VELMELIN.DAL.Connector;

#endregion

public interface IReportRepositoryConfiguration
{
    IContainer GetContainer(IDatabase database);
}
