/*
 * Hands out one row per distinct open-axes context within each repository, creating it through
 * CreateNewRow on the first request and returning the same row afterwards. The categorisation part
 * of the split context plays no part in the key. The two-level cache lives as long as the mapper.
 */
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public sealed class ContextRowMapper : IContextRowMapper
    {
        private readonly Dictionary<IDdsRepository, Dictionary<VELMELIN.Particles.ImportExport.XBRL.Model.Context.Context, IDdsRepositoryRow>> _cache;

        public ContextRowMapper()
        {
            _cache = new Dictionary<IDdsRepository, Dictionary<Model.Context.Context, IDdsRepositoryRow>>();
        }

        public IDdsRepositoryRow GetDdsRepositoryRow(SplittedContext splittedContext, IDdsRepository ddsRepository)
        {
            if (!_cache.ContainsKey(ddsRepository))
                _cache.Add(ddsRepository, new Dictionary<Model.Context.Context, IDdsRepositoryRow>());

            var innerCache = _cache[ddsRepository];
            // Two facts whose open-axes contexts are equal but whose categorisations differ get
            // the same row.
            if (!innerCache.ContainsKey(splittedContext.OpenAxesContext))
                innerCache.Add(splittedContext.OpenAxesContext, ddsRepository.CreateNewRow());

            return innerCache[splittedContext.OpenAxesContext];
        }
    }

    public sealed record SplittedContext(Model.Context.Context OpenAxesContext, Model.Context.Context CategorisationContext);
}
