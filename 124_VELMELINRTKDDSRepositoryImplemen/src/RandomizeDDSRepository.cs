/*
 * Wraps another DDS repository and forwards code, column lists, commits and row changes to it,
 * while the rows it hands out through Rows or CreateNewRow are RandomizeDDSRow objects bound back
 * to this instance. When those rows read a column they call ShouldRandomizeData, so one countdown
 * shared by all rows and columns decides which reads get a value from GetRandomValue instead of
 * the stored one. Rows passed back in are unwrapped before they reach the inner repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Repository.Implementation.Randomize
{
    public class RandomizeDDSRepository : IDDSRepository
    {
        private readonly IDDSRepository _ddsRepository;
        private readonly int _frequency;
        /// <summary>
        /// Countdown shared by every row of this repository; it starts at _frequency and
        /// ShouldRandomizeData resets it when it reaches zero.
        /// </summary>
        private int _currentFrequency;
        private Random _random;
        public readonly IDDSStructure DDSStructure;

        public RandomizeDDSRepository(IDDSRepository ddsRepository, int frequency, IDDSStructure ddsStructure)
        {
            _ddsRepository = ddsRepository;
            _frequency = frequency;
            _currentFrequency = frequency;
            DDSStructure = ddsStructure;
            _random = new Random(Guid.NewGuid().GetHashCode());
        }

        public IDDSRepositoryCode Code => _ddsRepository.Code;

        /// <summary>
        /// Builds a new list of fresh wrappers on each read, so values cached in rows from an
        /// earlier read are not reused.
        /// </summary>
        public IEnumerable<IDDSRow> Rows => _ddsRepository.Rows.Select(x => new RandomizeDDSRow(x, this)).ToList();

        public void AddRow(IDDSRow row)
        {
            // Unwraps rows created by this class so the inner repository receives its own row
            // object.
            if (row is RandomizeDDSRow)
            {
                _ddsRepository.AddRow((row as RandomizeDDSRow).UnderlayingDDSRow);
            }
            else
            {
                _ddsRepository.AddRow(row);
            }
        }

        public void CommitChanges()
        {
            _ddsRepository.CommitChanges();
        }

        public IDDSRow CreateNewRow()
        {
            return new RandomizeDDSRow(_ddsRepository.CreateNewRow(), this);
        }

        public void DeleteRow(IDDSRow row)
        {
            if (row is RandomizeDDSRow)
            {
                _ddsRepository.DeleteRow((row as RandomizeDDSRow).UnderlayingDDSRow);
            }
            else
            {
                _ddsRepository.DeleteRow(row);
            }
        }

        public IEnumerable<string> GetColums()
        {
            return _ddsRepository.GetColums();
        }

        public IEnumerable<string> GetContextColumns()
        {
            return _ddsRepository.GetContextColumns();
        }

        public IEnumerable<string> GetFactColumns()
        {
            return _ddsRepository.GetFactColumns();
        }

        /// <summary>
        /// Context columns are never randomized. For other columns, the first call after a reset
        /// returns true and the next _frequency - 1 calls return false; with frequency 3 the calls
        /// give true, false, false, true. Every call counts, whichever row or column it comes from.
        /// </summary>
        public bool ShouldRandomizeData(string index)
        {
            if (GetContextColumns().Contains(index))
            {
                return false;
            }

            if (_currentFrequency == 0)
            {
                _currentFrequency = _frequency;
            }

            if (_currentFrequency == _frequency)
            {
                _currentFrequency--;

                return true;
            }
            _currentFrequency--;

            return false;
        }

        public decimal GetRandomValue()
        {
            // NextDouble is in [0, 1), so the result lies in [0, 1000000).
            return Convert.ToDecimal(_random.NextDouble() * 1000000);
        }

        public IEnumerable<string> GetMultiCurrencyColumns()
        {
            return _ddsRepository.GetMultiCurrencyColumns();
        }
    }
}
