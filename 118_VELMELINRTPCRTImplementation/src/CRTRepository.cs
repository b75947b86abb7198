/*
 * Wraps a DDS row repository so callers read and write rows by column name, translating
 * enumeration columns between the integer member IDs stored in DDS rows and the members' XBRL
 * strings. CrtRepositoryFactory builds the DDS repository from a database, report and structure.
 * CRTRepository then derives a name-to-column map of enumeration columns from the structure. That
 * one map is handed to CRTTable and to each CRTRow the repository or table creates, so rows
 * translate values the same way. Row additions, deletions and value writes go straight to the DDS
 * repository, and SaveChanges forwards to its CommitChanges.
 */
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Repository.Implementation.Database;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;
using System;
using VELMELIN.RTK.ReportRepository;
using VELMELIN.DAL.Connector;
using System.Linq;
using System.Collections.Generic;
using VELMELIN.RTP.CRT.Interface;

namespace VELMELIN.RTP.CRT.Implementation
{
    #region CRT repository and table

    internal class CRTRepository : ICRTRepository
    {
        readonly IDDSRepository _ddsRepository;
        readonly IDDSStructure _ddsStructure;

        readonly CRTTable _crtTable;
        readonly IReadOnlyDictionary<string, IDDSColumn> _enumerationKeyColumnMapping;

        public IDDSRepository UnderlyingRepository => _ddsRepository;

        public CRTRepository(IDDSRepository ddsRepository, IDDSStructure ddsStructure)
        {
            _ddsRepository = ddsRepository;
            _ddsStructure = ddsStructure;

            // Keyed by column name: ToDictionary throws ArgumentException if two enumeration
            // columns share a name.
            _enumerationKeyColumnMapping = ddsStructure.Columns.Where(x => x.DataType == DataType.ENUMERATION).ToDictionary(x => x.ColumnName, x => x);
            // The context and fact name sequences are lazy Select projections, so the table reads
            // the structure's columns again each time they are enumerated.
            _crtTable = new CRTTable(_ddsRepository,  _enumerationKeyColumnMapping, _ddsStructure.ContextColumns.Select(x => x.ColumnName), _ddsStructure.FactColumns.Select(x => x.ColumnName));

        }

        public void AddRow(ICRTRow row)
        {
            // The row must be a CRTRow, such as one from GetTable().GetEmptyRow(); the DDS row it
            // wraps is what the repository receives.
            _ddsRepository.AddRow((row as CRTRow).DDSRow);
        }

        public IEnumerable<ICRTRow> GetAllReadonlyRows()
        {
            // Deferred: each enumeration builds fresh wrappers, which still compare equal to
            // earlier wrappers of the same DDS row through CRTRow.Equals.
            return _ddsRepository.Rows.Select(r => new CRTRow(r, _enumerationKeyColumnMapping));
        }

        public ICRTTable GetTable()
        {
            return _crtTable;
        }

        public void RemoveRow(ICRTRow row)
        {
            _ddsRepository.DeleteRow((row as CRTRow).DDSRow);
        }

        public void SaveChanges()
        {
            _ddsRepository.CommitChanges();
        }

        public void SetValue(ICRTRow row, string key, dynamic value)
        {
            (row as CRTRow).SetValue(key, value);
        }
    }
    #endregion

    public class CrtRepositoryFactory
    {
        public ICRTRepository GetRepository(IDatabase database, IDDSStructure ddsStructure, IReport report)
        {
            return new CRTRepository(new DatabaseDDSRepositoryFabric(database).GetRepository(report, ddsStructure), ddsStructure);
        }
    }

    #region Row

    internal class CRTRow : ICRTRow
    {
        readonly IReadOnlyDictionary<string, IDDSColumn> _enumerationKeyColumnMapping;
        internal IDDSRow DDSRow { get; }

        public int? PK_ID => DDSRow.ID;

        public IDDSRow UnderlyingDDSRow => DDSRow;

        public CRTRow(IDDSRow ddsRow, IReadOnlyDictionary<string, IDDSColumn> enumerationKeyColumnMapping)
        {
            DDSRow = ddsRow;
            _enumerationKeyColumnMapping = enumerationKeyColumnMapping;
        }

        public object GetValue(string key)
        {
            var adjustedKey = ResolveColumnName(key);
            var value = DDSRow[adjustedKey];

            // A null stored value is returned as null without a member lookup. For example, a
            // stored 7 in an enumeration column returns the XBRL text of the member whose ID is 7.
            if (_enumerationKeyColumnMapping.ContainsKey(key) && value != null)
            {
                int rowEnumerationValue = Convert.ToInt32(DDSRow[adjustedKey]);
                var column = _enumerationKeyColumnMapping[key];

                return GetMemberByID(rowEnumerationValue, column).XBRL;
            }

            return value;
        }

        internal void SetValue(string key, dynamic value)
        {
            var adjustedKey = ResolveColumnName(key);

            if (_enumerationKeyColumnMapping.ContainsKey(key) && value != null)
            {
                var column = _enumerationKeyColumnMapping[key];
                // Reverse of GetValue: the XBRL string is matched to a member and that member's ID
                // is written, so passing back the string GetValue returned stores the same ID
                // again; a string matching no member makes Single throw.
                var enumerationMember = GetMemberByQname(value, column);

                DDSRow[adjustedKey] = enumerationMember.ID;
            }
            else
                DDSRow[adjustedKey] = value;
        }

        #region Private methods

        /// <summary>
        /// Single throws InvalidOperationException when no member, or more than one, has the ID;
        /// column types other than these two throw NotImplementedException.
        /// </summary>
        ConceptCode GetMemberByID(int rowValue, IDDSColumn column)
        {
            if (column is IDDSSemiOpenContextColumn) return (column as IDDSSemiOpenContextColumn).PossibleMembers.Single(x => x.ID == rowValue);
            if (column is IDDSEnumerationFactColumn) return (column as IDDSEnumerationFactColumn).PossibleMembers.Single(x => x.ID == rowValue);
            throw new NotImplementedException();
        }

        ConceptCode GetMemberByQname(string qname, IDDSColumn column)
        {
            if (column is IDDSSemiOpenContextColumn) return (column as IDDSSemiOpenContextColumn).PossibleMembers.Single(x => x.XBRL == qname);
            if (column is IDDSEnumerationFactColumn) return (column as IDDSEnumerationFactColumn).PossibleMembers.Single(x => x.XBRL == qname);
            throw new NotImplementedException();
        }

        /// <summary>
        /// Column names pass through unchanged.
        /// </summary>
        string ResolveColumnName(string key) => key;
        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            // Two wrappers are equal when their DDS rows are equal, and GetHashCode uses the same
            // row, so wrappers behave consistently as set or dictionary keys.
            if(obj == null || GetType() != obj.GetType()) return false;
            return DDSRow.Equals((obj as CRTRow).DDSRow);
        }

        public override int GetHashCode()
        {
            return DDSRow.GetHashCode();
        }

        #endregion
    }
    #endregion

    #region Table

    internal class CRTTable : ICRTTable
    {
        readonly IDDSRepository _ddsRepository;
        readonly IReadOnlyDictionary<string, IDDSColumn> _enumerationKeyColumnMapping;
        readonly IEnumerable<string> _contextColumns;
        readonly IEnumerable<string> _factColumns;
        readonly IEnumerable<string> _columns;

        public CRTTable(IDDSRepository ddsRepository, IReadOnlyDictionary<string, IDDSColumn> enumerationKeyColumnMapping, IEnumerable<string> contextColumns, IEnumerable<string> factColumns)
        {
            _ddsRepository = ddsRepository;
            _enumerationKeyColumnMapping = enumerationKeyColumnMapping;

            _contextColumns = contextColumns;
            _factColumns = factColumns;

            // Concat is deferred: GetColumns yields context columns first, then fact columns, as
            // they stand at enumeration time.
            _columns = _contextColumns.Concat(_factColumns);
        }

        public IEnumerable<string> GetColumns()
        {
            return _columns;
        }

        public IEnumerable<string> GetContextColumns()
        {
            return _contextColumns;
        }

        public ICRTRow GetEmptyRow()
        {
            // The new row gets the shared enumeration map, so SetValue on it turns XBRL strings
            // into member IDs.
            return new CRTRow(_ddsRepository.CreateNewRow(), _enumerationKeyColumnMapping);
        }

        public IEnumerable<string> GetFactColumns()
        {
            return _factColumns;
        }

        public string GetTableCode()
        {
            // The table code comes from the repository's Code property rather than from the
            // structure.
            return _ddsRepository.Code.TableCode;
        }
    }
    #endregion
}
