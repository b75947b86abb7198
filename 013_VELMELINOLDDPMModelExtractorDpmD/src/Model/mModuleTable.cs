/*
 * Turns one row of ModuleTableGroupsQuery into a link from a module to a template. Column 3 is the
 * template ID, and column 4 is the table ID, which is null when the LEFT JOIN finds no table. The
 * parent key depends on both the module and the taxonomy.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using System.Data;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    internal class mModuleTable : IDataReaderBuildable<mModuleTable>, IChildConcept
    {
        private HashCodeHelper _hashCodeHelper = new HashCodeHelper();
        private int parentHashCode;

        public mModuleTable Build(IDataReader row)
        {
            ModuleID = row.GetInt32(0);
            TaxonomyID = row.GetInt32(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            TemplateID = row.GetInt32(3);
            TableID = row.IsDBNull(4) ? null : (int?)row.GetInt32(4);
            // The parent key is computed only here, so GetParentHashCode returns the field's
            // default of 0 until Build has run for the row.
            parentHashCode = _hashCodeHelper.GetHashCode(ModuleID, TaxonomyID);

            return this;
        }
        public int GetParentHashCode() => parentHashCode;
        internal int TemplateID { get; private set; }
        internal int ModuleID { get; private set; }
        internal int TaxonomyID { get; private set; }
        internal string Code { get; private set; }
        internal int? TableID { get; private set; }
    }
}
