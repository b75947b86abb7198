/*
 * Loads, at construction, the lookup data that model extraction reads from a DPM database: concept
 * translations, concepts, hierarchies with their nodes, and the metric domain and dimension codes.
 * The version helper is stored before InitDependencies runs because that method asks it whether
 * the database has releases, which picks extended or plain queries. Results are published through
 * properties keyed by int that only this class sets.
 */
using VELMELIN.DAL.Connector;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Model;
using System.Collections.Generic;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Interfaces;
using VELMELIN.OLDDPM.Model;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers
{
  public class ModelDependencies
  {
    #region Private Members
    private IDatabaseVersionHelper _dataBaseVersionHelper;
    #endregion

    #region Private Helpers Members
    /// <summary>
    /// Converts each query's data reader into the dictionaries below.
    /// </summary>
    private DataReaderHelper _dataReaderHelper = new DataReaderHelper();
    #endregion

    #region Internal Constructors
    internal ModelDependencies(IDatabase dbConnection, IQuerySet querySet, IDatabaseVersionHelper dataBaseVersionHelper)
    {
      _dataBaseVersionHelper = dataBaseVersionHelper;
      InitDependencies(dbConnection, querySet);
    }
    #endregion

    #region Internal Properties
    internal Dictionary<int, HashSet<mHierarchy>> HierarchyDict { get; private set; }
    internal Dictionary<int, HashSet<mHierarchyNode>> HierarchyNodesDict { get; private set; }
    internal string MetricDomainCode { get; private set; }
    internal string MetricDimensionCode { get; private set; }
    internal Dictionary<int, HashSet<mConceptTranslation>> TranslationsDict { get; private set; }
    internal Dictionary<int, mConcept> ConceptsDict { get; private set; }
    internal Dictionary<int, Ordinate> ShadedPositions { get; private set; }
    #endregion

    #region Private Methods
    private void InitDependencies(IDatabase dbConnection, IQuerySet querySet)
    {
      try
      {
        // If the current translations query fails for any reason, the older query is tried
        // instead; a failure there escapes the constructor.
        TranslationsDict = _dataReaderHelper.CreateDictOfSets<mConceptTranslation>(dbConnection.ExecuteReader(querySet.TranslationsQuery));
      }
      catch
      {
        TranslationsDict = _dataReaderHelper.CreateDictOfSets<mConceptTranslation>(dbConnection.ExecuteReader(querySet.OldTranslationsQuery));
      }


      // One check switches concepts, hierarchies and hierarchy nodes together, so all three always
      // come from the same query family.
      if (_dataBaseVersionHelper.ContainsReleases(dbConnection, querySet))
      {
        ConceptsDict = _dataReaderHelper.CreateDictOfObjects<mConcept>(dbConnection.ExecuteReader(querySet.ExtendedConceptsQuery));
        HierarchyDict = _dataReaderHelper.CreateDictOfSets<mHierarchy>(dbConnection.ExecuteReader(querySet.ExtendedHierarchiesQuery));
        HierarchyNodesDict = _dataReaderHelper.CreateDictOfSets<mHierarchyNode>(dbConnection.ExecuteReader(querySet.ExtendedHierarchyNodesQuery));
      }
      else
      {
        ConceptsDict = _dataReaderHelper.CreateDictOfObjects<mConcept>(dbConnection.ExecuteReader(querySet.ConceptsQuery));
        HierarchyDict = _dataReaderHelper.CreateDictOfSets<mHierarchy>(dbConnection.ExecuteReader(querySet.HierarchiesQuery));
        HierarchyNodesDict = _dataReaderHelper.CreateDictOfSets<mHierarchyNode>(dbConnection.ExecuteReader(querySet.HierarchyNodesQuery));
      }

      // Created empty here; this method adds no entries.
      ShadedPositions = new Dictionary<int, Ordinate>();

      // The using block disposes each reader as soon as its single value is read.
      using (var dataReader = dbConnection.ExecuteReader(querySet.MetricDomainsQuery))
      {
        // Only the first column of the first row is kept; any further rows are ignored.
        dataReader.Read();
        MetricDomainCode = dataReader.GetString(0);
      }

      using (var dataReader = dbConnection.ExecuteReader(querySet.MetricDimensionsQuery))
      {
        dataReader.Read();
        MetricDimensionCode = dataReader.GetString(0);
      }
    }
    #endregion
  }
}
