/*
 * Row wrapper that reads through to an inner row but may put a random value of the column's data
 * type in place of the stored one. The owning repository's ShouldRandomizeData decides this on the
 * first read of each column, and the result is then cached, so later reads of that column on the
 * same wrapper return the same value. Writes, ID and IsDirty go straight to the inner row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Repository.Exception;
using VELMELIN.RTK.DDS.Repository.Implementation.InMemory;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Randomize
{
    public class RandomizeDDSRow : DDSRow, IDDSRow
    {
        private readonly RandomizeDDSRepository _repository;
        public IDDSRow UnderlayingDDSRow { get; }
        private Dictionary<string, dynamic> _cachedValues;

        public RandomizeDDSRow(IDDSRow ddsRow, RandomizeDDSRepository repository) : base(repository.GetColums(), repository.GetMultiCurrencyColumns())
        {
            _repository = repository;
            UnderlayingDDSRow = ddsRow;
            _cachedValues = new Dictionary<string, dynamic>();
        }

        public new object this[string index] {
            get {
                // Cached columns return without consulting the repository, so each column advances
                // the shared countdown at most once per wrapper.
                if (_cachedValues.Keys.Contains(index))
                {
                    return _cachedValues[index];
                }

                if (_repository.ShouldRandomizeData(index))
                {
                    _cachedValues.Add(index, GetRandomData(index));
                    return _cachedValues[index];
                }
                _cachedValues.Add(index, UnderlayingDDSRow[index]);

                return _cachedValues[index];
            }
            set {
                UnderlayingDDSRow[index] = value;
            }
        }
        public int ID => UnderlayingDDSRow.ID;
        public IEnumerable<object> Values => GetRandomValues();

        public bool IsDirty => UnderlayingDDSRow.IsDirty;

        private object GetRandomData(string index)
        {
            try
            {
                // Single throws InvalidOperationException when the name matches no column or
                // several columns, and the catch below turns that into ColumnNotFoundException;
                // Single and First in the enumeration branch are handled the same way.
                switch (_repository.DDSStructure.Columns.Single(x => x.ColumnName == index).DataType)
                {
                    case DataType.BOOLEAN:
                        return true;
                    case DataType.DATE:
                        return DateTime.Now;
                    case DataType.ENUMERATION:
                        return (_repository.DDSStructure.FactColumns.Single(x => x.ColumnName == index) as IDDSEnumerationFactColumn).PossibleMembers.First().ID;
                    case DataType.INTEGER:
                        // The cast truncates, so 123456.78 becomes 123456.
                        return (int) _repository.GetRandomValue();
                    case DataType.DECIMAL:
                    case DataType.MixedMeasureDataType:
                    case DataType.MultiCurrencyIndicatorDataType:
                        return _repository.GetRandomValue();
                    case DataType.STRING:
                        return "XY-ZQ";
                    case DataType.TRUE:
                        return true;
                    default:
                        throw new NotImplementedException();
                }
            }
            catch(InvalidOperationException)
            {
                throw new ColumnNotFoundException(index);
            }
        }

        private IEnumerable<object> GetRandomValues()
        {
            // Reads every column through the indexer in GetColums order, so building Values fills
            // the cache and advances the repository countdown for columns not yet read.
            return _repository.GetColums().Select(x => this[x]).ToList();
        }
    }
}
