/*
 * Contract for building database commands that insert, update or delete a row, and that read
 * context, fact and multi-currency data.
 */
using System.Collections.Generic;
using System.Data;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database.Query
{
    public interface IQueryBuilder
    {
        IDbCommand InsertRow(IDDSRow row);
        
        IDbCommand UpdateRow(IDDSRow row);
        
        IDbCommand DeleteRow(IDDSRow row);

        IDbCommand GetContextData();

        IEnumerable<IDbCommand> GetFactData();

        IDbCommand GetMultiCurrencyData();
    }
}
