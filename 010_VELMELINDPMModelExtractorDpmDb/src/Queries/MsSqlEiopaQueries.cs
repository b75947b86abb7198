namespace VELMELIN.DPM.Model.Extractor.DpmDb.Queries
{
    /// <summary>
    /// SQL Server variant; only the two group queries differ, and every other query is inherited.
    /// </summary>
    internal class MsSqlEiopaQueries : SQLiteEiopaQueries
    {
        public override string TableGroupsBusinessQuery =>
            @"SELECT tt.TaxonomyID,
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
        /// Unlike the SQLite version this returns table rows (seven columns, no group filter), and
        /// the template join does not match on TaxonomyID.
        /// </summary>
        public override string TableGroupsLeafQuery =>
            @"SELECT tt.TaxonomyID,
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
