/*
 * Builds a taxonomy record from a row by column position, including optional publication, start
 * and end dates. Its parent key is the framework id, so CreateDictOfSets groups taxonomies per
 * framework.
 */
using System;
using System.Data;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model
{
    /// <summary>
    /// DPM DB taxonomy
    /// </summary>
    internal class mTaxonomy : IDataReaderBuildable<mTaxonomy>, IChildConcept
    {
        internal string Code { get; private set; }
        internal int ConceptID { get; private set; }
        internal int FrameworkID { get; private set; }
        internal DateTime? FromDate { get; private set; }
        internal int ID { get; private set; }
        internal string Version { get; private set; }
        internal string Label { get; private set; }
        internal DateTime? PublicationDate { get; private set; }
        internal string TechnicalStandard { get; private set; }
        internal DateTime? ToDate { get; private set; }
        internal string Release { get; private set; }

        public mTaxonomy Build(IDataReader row)
        {
            ID = row.GetInt32(0);
            FrameworkID = row.GetInt32(1);
            Code = row.IsDBNull(2) ? null : row.GetString(2);
            Label = row.IsDBNull(3) ? null : row.GetString(3);
            // Unlike the other text columns, a null version becomes an empty string rather than
            // null, so Version is never null after Build.
            Version = row.IsDBNull(4) ? string.Empty : row.GetString(4);
            // The publication date, start date and end date each map a null column to a null
            // DateTime.
            PublicationDate = row.IsDBNull(5) ? (DateTime?)null : row.GetDateTime(5);
            TechnicalStandard = row.IsDBNull(6) ? null : row.GetString(6);
            ConceptID = row.GetInt32(7);
            FromDate = row.IsDBNull(8) ? (DateTime?)null : row.GetDateTime(8);
            ToDate = row.IsDBNull(9) ? (DateTime?)null : row.GetDateTime(9);
            Release = row.IsDBNull(10) ? null : row.GetString(10);

            return this;
        }

        /// <summary>
        /// Taxonomies of framework 4, for example, are collected in the set under key 4.
        /// </summary>
        public int GetParentHashCode()
        {
            return FrameworkID;
        }
    }
}
