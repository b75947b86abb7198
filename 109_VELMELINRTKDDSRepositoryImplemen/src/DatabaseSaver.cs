/*
 * Writes the pending changes of an in-memory DDS repository to the database inside one
 * read-committed transaction. Rows without an InternalID are inserted and receive their new
 * database ID, dirty rows that have an ID are updated, and deleted rows that had been stored are
 * removed, each through commands from the query builder. On any failure the transaction is rolled
 * back, the IDs assigned during insert are reset and the exception is rethrown. SaveChanges
 * therefore either returns true or throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DDS.Repository.Implementation.Database.Query;
using VELMELIN.RTK.DDS.Repository.Implementation.InMemory;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Database
{
    public class DatabaseSaver
    {
        private IDatabase _database;
        private IQueryBuilder _queryBuilder;

        public DatabaseSaver(IDatabase database, IQueryBuilder queryBuilder)
        {
            _database = database;
            _queryBuilder = queryBuilder;
        }

        public bool SaveChanges(InMemoryDDSRepository repository)
        {
            // Holds each inserted row's ID from before the insert, so a rollback can undo the
            // InternalID assigned here.
            Dictionary<IDDSRow, int?> rowsIDBackup = new Dictionary<IDDSRow, int?>();

            using (IDbTransaction transaction = _database.CreateTransaction(IsolationLevel.ReadCommitted))
            {
                try
                {
                    IEnumerable<DDSRow> repositoryRows = repository.Rows.Cast<DDSRow>();

                    // Both lists are materialised before any insert. Insert sets InternalID, so a
                    // lazy query would otherwise move new rows into the changed set.
                    var newRows = repositoryRows.Where(x => !x.InternalID.HasValue).ToList();
                    var changedRows = repositoryRows.Where(x => x.InternalID.HasValue && x.IsDirty).ToList();

                    Insert(_database, transaction, newRows, repository.Code, repository.GetColums(), _queryBuilder, rowsIDBackup);
                    Update(_database, transaction, changedRows, repository.Code, repository.GetColums(), _queryBuilder);
                    Delete(_database, transaction, repository.DeletedRows, _queryBuilder);
                    transaction.Commit();
                    return true;
                }
                catch (System.Exception)
                {
                    transaction.Rollback();
                    // Rows inserted before the failure get back their earlier ID value, since
                    // their database records vanished with the rollback.
                    foreach (KeyValuePair<IDDSRow, int?> idBackup in rowsIDBackup)
                        ((DDSRow)idBackup.Key).InternalID = idBackup.Value;
                    throw;
                }                
            }
        }

        private void Insert(IDatabase database, IDbTransaction transaction, IEnumerable<IDDSRow> rows, IDDSRepositoryCode code, IEnumerable<string> columns, IQueryBuilder queryBuilder,
            Dictionary<IDDSRow, int?> rowsIDBackup)
        {
            foreach (IDDSRow row in rows)
            {
                // Recorded before the insert, so even the row whose insert fails is restored.
                rowsIDBackup.Add(row, row.ID);

                using (IDbCommand command = queryBuilder.InsertRow(row))
                {
                    command.Transaction = transaction;
                    command.Prepare();

                    using (IDataReader reader = command.ExecuteReader())
                    {
                        // The command's final SELECT returns the new PK_ID as the first column of
                        // the first record.
                        reader.Read();
                        DDSRow ddsRow = row as DDSRow;
                        ddsRow.InternalID = Convert.ToInt32(reader[0]);
                    }
                }
            }
        }

        private void Update(IDatabase database, IDbTransaction transaction, IEnumerable<IDDSRow> rows, IDDSRepositoryCode code, IEnumerable<string> columns, IQueryBuilder queryBuilder)
        {
            foreach (IDDSRow row in rows)
            {
                using (IDbCommand command = queryBuilder.UpdateRow(row))
                {
                    command.Transaction = transaction;
                    command.ExecuteNonQuery();
                }
            }
        }

        private void Delete(IDatabase database, IDbTransaction transaction, IEnumerable<IDDSRow> rows, IQueryBuilder queryBuilder)
        {
            // Deleted rows never given an InternalID were never stored, so they are skipped.
            IEnumerable<IDDSRow> rowsToDelete = rows.Where(r => ((DDSRow)r).InternalID.HasValue);
            
            foreach (IDDSRow row in rowsToDelete)
            {
                using (IDbCommand command = queryBuilder.DeleteRow(row))
                {
                    command.Transaction = transaction;
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
