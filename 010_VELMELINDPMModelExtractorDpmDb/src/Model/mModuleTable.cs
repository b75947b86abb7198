/*
 * Builds one link between a module and a business template from a row of ModuleTableGroupsQuery.
 * It derives a parent key from the module and taxonomy IDs, so the links of one module in one
 * taxonomy share a key. Build must run before GetParentHashCode.
 */
using System.Data;
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.DPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.DPM.Model.Extractor.DpmDb.Model
{
    internal class mModuleTable : IDataReaderBuildable<mModuleTable>, IChildConcept
    {
        private readonly HashCodeHelper _hashCodeHelper = new HashCodeHelper();
        private int parentHashCode;

        public mModuleTable Build(IDataReader row)
        {
            ModuleID = row.GetInt32(0);
            TaxonomyID = row.GetInt32(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            // Column 3 is the template ID, aliased as ID in the query.
            TemplateID = row.GetInt32(3);
            // TableID comes from a left join and is null when the template has no annotated table
            // in that taxonomy.
            TableID = row.IsDBNull(4) ? default(int?) : row.GetInt32(4);

            parentHashCode = _hashCodeHelper.GetHashCode(ModuleID, TaxonomyID);

            return this;
        }

        public int GetParentHashCode()
        {
            return parentHashCode;
        }

        internal int TemplateID { get; private set; }
        internal int ModuleID { get; private set; }
        internal int TaxonomyID { get; private set; }
        internal string Code { get; private set; }
        internal int? TableID { get; private set; }
    }
}
