/*
 * Supplies a dependency container built around a given database connection.
 */
using Autofac;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.VisualExcelExportService
{
  public interface IImporterConfiguration
  {
    IContainer GetContainer(IDatabase database);
  }
}
