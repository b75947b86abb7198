/*
 * Reads validation results for one Result value from the vValidationRuleResults view and returns
 * them one page at a time, either unfiltered or narrowed by a search text. Whether any results
 * exist and the unfiltered page count are each queried once, on first use, and then kept for the
 * life of the object. Filtering rebuilds a temporary FILTER table on every call, then counts and
 * pages from that table. Every page turns its reader rows into result objects through one shared
 * row mapper, which numbers repeated validation codes within the page.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Implementation.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace VELMELIN.RTK.Validation.Implementation.Repositories.ResultRepositories
{
    /// <summary>
    /// Pages through validation results that have one result value: 0 fail, 1 pass, anything else
    /// error.
    /// </summary>
    public class BaseResultRepository : IResultRepository
    {
        /// <summary>
        /// Rows per page; used both as the LIMIT and as the divisor for page counts, so a zero
        /// makes the Convert.ToInt32 of an infinite or NaN quotient throw OverflowException.
        /// </summary>
        private readonly int _pageSize;
        private readonly int _resultValue;
        /// <summary>
        /// Not used in any query; it is only copied into each result object built from a row.
        /// </summary>
        private readonly int _instanceID;
        private readonly IDatabase _database;
        private readonly IReadOnlyDictionary<string, IValidationRule> _validationRules;
        /// <summary>
        /// Lazy caches the first answer, so rows written to the view after the first access do not
        /// change HasResults or the unfiltered page count.
        /// </summary>
        private readonly Lazy<bool> _hasResults;
        private readonly Lazy<int> _pagesCount;

        public BaseResultRepository(int pageSize, int resultValue, int instanceID, IReadOnlyDictionary<string, IValidationRule> validationRules, IDatabase database)
        {
            _pageSize = pageSize;
            _resultValue = resultValue;
            _instanceID = instanceID;
            _validationRules = validationRules;
            _database = database;

            _hasResults = new Lazy<bool>(() => GetHasValidationResults());
            _pagesCount = new Lazy<int>(() => GetPagesCount());
        }

        public bool HasResults => _hasResults.Value;
        private int PagesCount => _pagesCount.Value;

        private bool GetHasValidationResults()
        {
            // LIMIT 1 makes this an existence check: Read returns true as soon as one matching row
            // is present.
            using (var reader = _database.ExecuteReader("SELECT * FROM vValidationRuleResults WHERE Result = ? LIMIT 1;", _resultValue))
            {
                return reader.Read();
            }
        }

        private int GetPagesCount()
        {
            using (var reader = _database.ExecuteReader("SELECT count(1) AS [COUNT] FROM (SELECT * FROM vValidationRuleResults WHERE Result = ?);", _resultValue))
            {
                if (reader.Read())
                {
                    // Rounds up partial pages, e.g. 45 rows with a page size of 20 gives 45 / 20 =
                    // 2.25, ceiling 3 pages; 0 rows gives 0 pages.
                    return Convert.ToInt32(Math.Ceiling(Convert.ToDouble(reader[0]) / Convert.ToDouble(_pageSize)));
                }
                else
                {
                    return 0;
                }
            }
        }

        public ResultType ResultType
        {
            get
            {
                switch (_resultValue)
                {
                    case 0:
                        return ResultType.Fail;
                    case 1:
                        return ResultType.Pass;
                    default:
                        return ResultType.Error;
                }
            }
        }

        public IValidationResultsPage GetResults(int page)
        {
            // Pages are zero-based: page 2 with a page size of 20 skips 40 rows and returns rows
            // 41 to 60.
            using (var reader = _database.ExecuteReader("SELECT * FROM vValidationRuleResults WHERE Result = ? LIMIT ? OFFSET ?;", _resultValue, _pageSize, page * _pageSize))
            {
                // The row mapper returns a filled list, so the rows are read before the reader is
                // disposed at the end of this block.
                return new ValidationResultsPage(GetValidationResultFromReader(reader), page, PagesCount);
            }
        }

        public IValidationResultsPage FilterResults(string filteringValue, int page)
        {
            // Counts rows in the FILTER table built below, so it must run after the CREATE
            // statement; COUNT always yields one row, so the ignored Read result still leaves a
            // value to read.
            int PageCount(IDatabase database)
            {
                using (var reader = database.ExecuteReader("SELECT COUNT() FROM FILTER;"))
                {
                    reader.Read();
                    return Convert.ToInt32(Math.Ceiling(Convert.ToDouble(reader[0]) / Convert.ToDouble(_pageSize)));
                }
            }
            using (var command = _database.CreateCommand())
            {
                // Dropping and recreating FILTER on each call means the count and the page below
                // always come from the latest search; the join to vValidationRuleExpressions
                // supplies ErrorMessage as a searchable column.
                command.CommandText = "DROP TABLE IF EXISTS FILTER; CREATE TEMPORARY TABLE FILTER AS SELECT * FROM vValidationRuleResults vrr JOIN vValidationRuleExpressions vre ON vrr.ValidationCode = vre.ValidationCode WHERE vrr.Result = @RESULT AND (vrr.ValidationCode LIKE @SEARCH OR vrr.Expression LIKE @SEARCH OR vrr.Formula LIKE @SEARCH OR vrr.Scope LIKE @SEARCH OR vrr.Context LIKE @SEARCH OR vre.ErrorMessage LIKE @SEARCH);";
                var search = command.CreateParameter();
                search.ParameterName = "SEARCH";
                // Wrapping in % makes this a substring match; an empty filteringValue becomes %%
                // and matches any non-null value, and any % or _ typed by the user act as
                // wildcards.
                search.Value = "%" + filteringValue + "%";
                command.Parameters.Add(search);

                var result = command.CreateParameter();
                result.ParameterName = "RESULT";
                result.Value = _resultValue;
                command.Parameters.Add(result);
                command.ExecuteNonQuery();
            }
            // Unlike PagesCount, this count is recomputed on every call because the FILTER table
            // changes with each search.
            var pageCount = PageCount(_database);
            using (var reader = _database.ExecuteReader("SELECT * FROM FILTER LIMIT ? OFFSET ?", _pageSize, _pageSize * page))
            {
                return new ValidationResultsPage(GetValidationResultFromReader(reader), page, pageCount);
            }
        }

        /// <summary>
        /// Reads every remaining row into a list. codeOccurrence gives each row with a repeated
        /// ValidationCode a running number within this page: three rows of code X get 1, 2 and 3.
        /// The counter starts afresh on each call, so numbering restarts on every page.
        /// </summary>
        private IEnumerable<IValidationResult> GetValidationResultFromReader(IDataReader reader)
        {
            string GetString(string columnName)
            {
                var result = reader[columnName];
                // Database nulls become empty strings, never null.
                return (result is DBNull ? string.Empty : result.ToString());
            }

            double? GetDouble(string columnName)
            {
                var result = reader[columnName];
                // Gives null for a database null, the parsed number when the text parses, and 0
                // otherwise; a value whose text is "abc" becomes 0.
                return result is DBNull ? (double?)null : (double.TryParse(result?.ToString(), out var value) ? value : 0);
            }

            var results = new List<IValidationResult>();

            Dictionary<string, int> codeOccurrence = new Dictionary<string, int>();

            while (reader.Read())
            {
                var code = GetString("ValidationCode");
                if (!codeOccurrence.ContainsKey(code))
                {
                    codeOccurrence.Add(code, 1);
                }

                var expression = GetString("Expression");
                var formula = GetString("Formula");
                var left = GetDouble("Left");
                var right = GetDouble("Right");
                var scope = GetString("Scope");
                var context = GetString("Context");

                // The raw column values are passed on beside the parsed doubles, with DBNull
                // turned into null, so the result keeps the stored value even when it did not
                // parse.
                var rawLeft = reader["Left"];
                var rawRight = reader["Right"];

                // The post-increment passes the current occurrence number and then raises it for
                // the next row with the same code; the _validationRules indexer throws
                // KeyNotFoundException for a code not in the dictionary.
                results.Add(new ValidationResult(formula, expression, _instanceID, left, right, codeOccurrence[code]++, scope, context, _validationRules[code], (rawLeft is DBNull ? null : rawLeft), (rawRight is DBNull ? null : rawRight)));
            }

            return results;
        }
    }

}
