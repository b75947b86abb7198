using VELMELIN.DAL.Connector;
using Microsoft.Data.Sqlite;

namespace VELMELIN.RTP.WPF.Components.DatabaseOpening.EventBus.Events.Outputs
{
	/// <summary>
	/// Shared result of opening a container, handed by reference from one orchestration step to the
	/// next.
	/// </summary>
	public class DatabaseOutput
	{
		/// <summary>
		/// Consumer container database
		/// </summary>
		public IDatabase Database { get; set; }

		/// <summary>
		/// Consumer container net core database.
		/// </summary>
		public SqliteConnection Net6Database { get; set; }

		/// <summary>
		/// Name of the validation container
		/// </summary>
		public string? ValidationDatabaseName { get; set; }
	}
}
