using VELMELIN.DAL.Connector;
using System;
namespace VELMELIN.RTP.WPF.Components.ContainerManagement.Helpers
{
	/// <summary>
	/// Taxonomy name and container version read from the container, used to match a licensed
	/// taxonomy.
	/// </summary>
	public class ContainerInfo
	{
		public string TaxonomyName { get; }

		public int ContainerVersion { get; }

		public ContainerInfo(string taxonomyName, int containerVersion)
		{
			TaxonomyName = taxonomyName;
			ContainerVersion = containerVersion;
		}
	}

	public class ContainerInfoHelper
	{
		/// <summary>
		/// Get the container information from the container, including the taxonomy name and container version.
		/// If the container is not an ATOME: Particles container it will throw an exception.
		/// </summary>
		public ContainerInfo GetContainerInfo(IDatabase database)
		{
			// Only the first row counts: the method returns on it, and a row with the wrong column
			// types ends the loop.
			using (var reader = database.ExecuteReader("SELECT * FROM aContainerInfo;"))
				while (reader.Read())
				{
					try
					{
						// Column 0 must be a string and column 1 an integer; any other layout
						// lands in the catch.
						return new ContainerInfo(reader.GetString(0), reader.GetInt32(1));
					}
					catch (Exception) // Not an ATOME: Particles container exception.
					{
						break;
					}
				}
			// Reached when the table has no rows or the first row could not be read.
			throw new InvalidOperationException("Provider container is not an ATOME: Particles container");
		}
	}
}
