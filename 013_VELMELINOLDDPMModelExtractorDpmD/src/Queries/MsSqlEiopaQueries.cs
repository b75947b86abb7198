using System.Diagnostics.CodeAnalysis;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Queries
{
    /// <summary>
    /// SQL Server variant; T-SQL has isnull instead of IFNULL, so only the queries using it are
    /// overridden.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class MsSqlEiopaQueries : SQLiteEiopaQueries
    {
        public override string TableGroupsBusinessQuery => @"SELECT tt.TaxonomyID,
       tt.TemplateOrTableID AS ID,
       isnull(tt.ParentTemplateOrTableID, -1) AS Parent,
       tt.TemplateOrTableCode,
       tt.TemplateOrTableLabel,
       tt.TemplateOrTableType,
       tt.ConceptID
FROM mTemplateOrTable tt
WHERE tt.TemplateOrTableType NOT IN ('AnnotatedTable', 'BusinessTable') 
ORDER BY tt.[Order]";

        /// <summary>
        /// This returns template and table rows with a filing indicator code, not the group-only
        /// rows of the SQLite query, and the columns differ from it.
        /// </summary>
        public override string TableGroupsLeafQuery => @"SELECT tt.TaxonomyID,
       tem.TemplateOrTableID AS ID,
       tem.TemplateOrTableCode,
       tem.TemplateOrTableLabel,
       isnull(tem.ParentTemplateOrTableID, -1),
       tem.ConceptID,
       t.XbrlFilingIndicatorCode
  FROM mTable t
       JOIN
       mTaxonomyTable tt ON t.TableID = tt.TableID
       JOIN
       mTemplateOrTable tem ON tem.TemplateOrTableID = tt.AnnotatedTableID
 ORDER BY tem.[Order]";
    }
}
