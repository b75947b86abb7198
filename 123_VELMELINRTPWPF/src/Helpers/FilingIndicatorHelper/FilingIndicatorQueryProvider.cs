/*
 * SQL text for keeping filing indicators in dFilingIndicator. '?' marks positional parameters that
 * the caller binds, while '{0}'-style placeholders must be filled with string.Format before the
 * query runs.
 */
namespace VELMELIN.RTP.WPF.Helpers.FilingIndicatorHelper
{
    static class FilingIndicatorQueryProvider
    {
        public const string DELETE_OLD_FILING_INDICATORS_FOR_INSTANCE = "DELETE FROM dFilingIndicator WHERE InstanceID = ?";
        /// <summary>
        /// Inserts two bound values with a constant 1 in the third column.
        /// </summary>
        public const string ADD_NEW_FILING_INDICATOR = "INSERT INTO dFilingIndicator VALUES (?, ?, 1)";
        /// <summary>
        /// Resolves a table ID from table code, owner prefix and taxonomy code. '{3}' follows
        /// tax.Version directly, so it must supply the whole comparison, operator included.
        /// </summary>
        public const string GET_TABLE_ID = @"SELECT tab.TableID
  FROM mTable tab
       JOIN
       mConcept tabc ON tabc.ConceptID == tab.ConceptID
       JOIN
       mOwner tabo ON tabo.OwnerID = tabc.OwnerID
       JOIN
       mTaxonomyTable tt ON tt.TableID = tab.TableID
       JOIN
       mTaxonomy tax ON tax.TaxonomyID = tt.TaxonomyID
 WHERE tab.TableCode = '{0}' AND 
       tabo.OwnerPrefix = '{1}' AND 
       tax.TaxonomyCode = '{2}' AND 
       tax.Version {3};
";
        /// <summary>
        /// '{0}' is the table name. The query returns one count for the bound instance, or no row
        /// at all when the instance is absent.
        /// </summary>
        public const string COUNT_INSTANCE_IN_CRT = @"SELECT count(1) FROM {0} GROUP BY INSTANCE HAVING INSTANCE = ?";
        public const string DELETE_OLD_FILING_INDICATORS_FOR_INSTANCE_AND_TABLE = "DELETE FROM dFilingIndicator WHERE InstanceID = ? AND TableID = ?";
    }
}
