/*
 * Contract for generating a sample instance from a configuration into a database.
 */
using VELMELIN.DAL.Connector;

namespace VELMELIN.RTK.DDSInstanceGenerator.Interfaces
{
	public interface IInstanceGenerator
	{
		void GenerateSampleInstance(IReportGenerationConfiguration instanceConfiguration, IDatabase database);
	}
}
