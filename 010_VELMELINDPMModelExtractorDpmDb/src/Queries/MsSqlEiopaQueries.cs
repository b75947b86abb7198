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
        /// The groups of the SQLite query; T-SQL cannot filter on a column alias, so the group test
        /// is in the WHERE clause.
        /// </summary>
        public override string TableGroupsLeafQuery =>
            @"SELECT tt.TaxonomyID,
       tt.TemplateOrTableID AS ID,
       isnull(tt.ParentTemplateOrTableID, -1) AS Parent,
       tt.TemplateOrTableCode,
       tt.TemplateOrTableLabel,
       tt.TemplateOrTableType,
       tt.ConceptID,
       'group' AS Type
  FROM mTemplateOrTable tt
 WHERE EXISTS (
           SELECT 1
             FROM mTemplateOrTable innerTT
            WHERE innerTT.ParentTemplateOrTableID = tt.TemplateOrTableID
       )
 ORDER BY tt.[Order]";
    }
}
