/*
 * Returns the explicit dimensions whose codes appear in the database's Dimension table, matching
 * each code to a repository dimension by prefix:localName. The repository read and the query run
 * once, on the first call, and that result is then reused.
 */
using System.Data;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls.V2.Mapping
{
    public sealed class SpecialDimensionsProvider : ISpecialDimensionsProvider
    {
        public const string SelectDimensionsQuery = @"SELECT Dimension_Code FROM Dimension;";

        private readonly Lazy<IEnumerable<IExplicitDimension>> _explicitDimensions;

        public SpecialDimensionsProvider(IDbConnection dbConnection, IDimensionRepository dimensionRepository)
        {
            _explicitDimensions = new Lazy<IEnumerable<IExplicitDimension>>(() =>
            {
                // ToDictionary throws if two explicit dimensions share the same prefix:localName.
                var dtoByQnameDictionary = dimensionRepository.GetAll()
                                                              .OfType<IExplicitDimension>()
                                                              .ToDictionary(x => $"{x.QName.Prefix}:{x.QName.LocalName}", x => x);
                // With no explicit dimensions in the repository the query is skipped and the
                // result is empty.
                if (dtoByQnameDictionary.Any())
                {
                    var dimensions = new List<IExplicitDimension>();
                    // The connection is not opened here, so it must already be open when the value
                    // is first read.
                    using (var command = dbConnection.CreateCommand())
                    {
                        command.CommandText = SelectDimensionsQuery;
                        using (var dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // Each code must match a key exactly, or the lookup throws; a NULL
                                // code makes GetString throw.
                                dimensions.Add(dtoByQnameDictionary[dataReader.GetString(0)]);
                            }
                        }
                    }

                    return dimensions;
                }

                return Enumerable.Empty<IExplicitDimension>();
            });
        }

        public IEnumerable<IExplicitDimension> GetSpecialDimensions() => _explicitDimensions.Value;
    }
}
