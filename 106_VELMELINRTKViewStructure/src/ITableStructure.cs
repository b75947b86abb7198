/*
 * Describes a table's layout through column, row and sheet addresses, greyed-out addresses and a
 * flattened header list, with its identifying code, key and instance ID.
 */
using System.Collections.Generic;


using VELMELIN.RTK.Utilities.Enums;


namespace VELMELIN.RTK.ViewStructure
{
	public interface ITableStructure
	{
		IAddress Columns { get; }
		IAddress Rows { get; }
		IAddress Sheets { get; }
		IReadOnlyCollection<IAddress> Greyouts { get; }
		ICode TableCode { get; }
		string Key { get; }
		int InstanceID { get; }
		IReadOnlyCollection<IHeaderElement> FlatHeaderList { get; }
		TableType GetTableType();
		/// <summary>
		/// Returns another ITableStructure.
		/// </summary>
		ITableStructure Copy();
	}
}
