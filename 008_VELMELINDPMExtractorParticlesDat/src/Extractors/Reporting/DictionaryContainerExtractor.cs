using System.Collections.Generic;
using System.Linq;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains;
using VELMELIN.DPM.Model;
using VELMELIN.DPM.Model.Concepts;
using VELMELIN.DPM.Model.Dictionary.Dimensions;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Interfaces;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Reporting;

/// <summary>
///     Extracts the dictionary container of the database.
/// </summary>
public sealed class DictionaryContainerExtractor : IDictionaryContainerExtractor
{
    /// <summary>
    ///     The extractor of all owners.
    /// </summary>
    private readonly IAllObjectExtractor<IOwner> _ownerExtractor;

    /// <summary>
    ///     The explicit domain extractor.
    /// </summary>
    private readonly IAllObjectExtractor<IExplicitDomain> _explicitDomainExtractor;

    /// <summary>
    ///     The typed domain extractor.
    /// </summary>
    private readonly IAllObjectExtractor<ITypedDomain> _typedDomainExtractor;

    /// <summary>
    ///     The dimension extractor.
    /// </summary>
    private readonly IAllObjectExtractor<IDimension> _dimensionExtractor;

    /// <summary>
    ///     The default metric domain extractor.
    /// </summary>
    private readonly IDefaultMetricDomainExtractor _defaultMetricDomainExtractor;

    /// <summary>
    ///     Initializes a new instance of the <see cref="DictionaryContainerExtractor" /> class.
    /// </summary>
    /// <param name="ownerExtractor">The extractor of all owners.</param>
    /// <param name="explicitDomainExtractor">The explicit domain extractor.</param>
    /// <param name="typedDomainExtractor">The typed domain extractor.</param>
    /// <param name="defaultMetricDomainExtractor">The defaut metric domain extractor.</param>
    /// <param name="dimensionExtractor">The dimension extractor.</param>
    public DictionaryContainerExtractor(
        IAllObjectExtractor<IOwner> ownerExtractor,
        IAllObjectExtractor<IExplicitDomain> explicitDomainExtractor,
        IAllObjectExtractor<ITypedDomain> typedDomainExtractor,
        IDefaultMetricDomainExtractor defaultMetricDomainExtractor,
        IAllObjectExtractor<IDimension> dimensionExtractor)
    {
        _ownerExtractor = ownerExtractor;
        _explicitDomainExtractor = explicitDomainExtractor;
        _typedDomainExtractor = typedDomainExtractor;
        _dimensionExtractor = dimensionExtractor;
        _defaultMetricDomainExtractor = defaultMetricDomainExtractor;
    }

    /// <inheritdoc />
    public IDictionary GetDictionary()
    {
        /*
         * Hybrid loading. This means that the dictionary is not loaded atomically, so this could take data from different
         * snapshots.
         */
        var allDomains = _explicitDomainExtractor
            .GetAllObjects()
            .Concat<IDomain>(_typedDomainExtractor
                .GetAllObjects())
            .ToList();

        // Each part is read by a separate query, so the parts are not read as one consistent
        // snapshot.
        return new DictionaryContainer(
            _dimensionExtractor.GetAllObjects(),
            allDomains,
            _defaultMetricDomainExtractor
                .GetDefaultMetricDomain(),
            _ownerExtractor.GetAllObjects());
    }
}
