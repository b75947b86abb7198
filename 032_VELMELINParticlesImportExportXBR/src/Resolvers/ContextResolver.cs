/*
 * Turns the cells and context columns of a data set into XBRL dimension context elements, using
 * the injected repositories for every lookup. For a fact column, it reads the explicit
 * categorisations of the cell and emits one explicit context for each dimension whose member is
 * not a default. For a context column, it picks a path by axis kind. A semi-open axis gives an
 * explicit context built from the member in the row. Any other axis gives a typed context that
 * carries the row value as invariant-culture text. Each context built receives the shared hash
 * code utility.
 */
using System.Globalization;
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Utilities;

namespace VELMELIN.Particles.ImportExport.XBRL.Export.Resolvers;

public sealed class ContextResolver : IContextResolver
{
    /// <summary>
    /// Used only when a typed value is a DateTime, so only the date part is kept.
    /// </summary>
    private const string DATE_PATTERN = "yyyy-MM-dd";
    private readonly IDomainRepository _domainRepository;
    private readonly IDimensionRepository _dimensionRepository;
    private readonly IMemberRepository _memberRepository;
    private readonly ICategorisationRepository _categorisationRepository;
    private readonly IHashCodeUtility _hashCodeUtility;

    public ContextResolver(
        IDomainRepository domainRepository,
        IDimensionRepository dimensionRepository,
        IMemberRepository memberRepository,
        ICategorisationRepository categorisationRepository,
        IHashCodeUtility hashCodeUtility)
    {
        _domainRepository = domainRepository;
        _dimensionRepository = dimensionRepository;
        _memberRepository = memberRepository;
        _categorisationRepository = categorisationRepository;
        _hashCodeUtility = hashCodeUtility;
    }

    public IEnumerable<ContextElement> ResolveContext(IDdsFactColumn factColumn)
    {
        // Categorisations are found by the cell's table cell code, so every fact in the same cell
        // gets the same dimensions.
        var explicitCategorisations = _categorisationRepository.GetCategorisations(factColumn.Cell.TableCellCode);

        var contextElements = new List<ContextElement>();

        foreach (var explicitCategorisation in explicitCategorisations)
        {
            // The domain is found through the domain code inside the dimension code, not through
            // the member.
            var explicitDomain = _domainRepository.GetByCode(explicitCategorisation.ExplicitDimensionCode.DomainCode) as IExplicitDomain;
            var dimension = _dimensionRepository.GetByCode(explicitCategorisation.ExplicitDimensionCode) as IExplicitDimension;

            // A member equal to either the domain default or the dimension default is left out.
            // The list therefore holds only non-default dimensions and may be empty.
            if (explicitCategorisation.MemberCode.Equals(explicitDomain.DefaultMemberCode) || explicitCategorisation.MemberCode.Equals(dimension.DefaultMemberCode))
                continue;

            var member = _memberRepository.GetByCode(explicitCategorisation.MemberCode);

            contextElements.Add(new ExplicitContext(dimension.QName, member.QName, _hashCodeUtility));
        }

        // The list can be empty when every categorisation uses a default member, or when the cell
        // has none.
        return contextElements;
    }

    public ContextElement ResolveContext(IDdsContextColumn contextColumn, IDdsRepositoryRow row)
    {
        // Any axis that is not semi-open is handed to the typed path as an open axis.
        return contextColumn.Axis switch
        {
            ISemiOpenAxis semiOpenAxis => ResolveExplicitContext(contextColumn, row, semiOpenAxis),
            _ => ResolveTypedContext(contextColumn, row, contextColumn.Axis as IOpenAxis)
        };
    }

    private ExplicitContext ResolveExplicitContext(IDdsContextColumn contextColumn, IDdsRepositoryRow row, ISemiOpenAxis semiOpenAxis)
    {
        // A row value that is not a member, null included, gives no explicit context, and the
        // caller receives null.
        if (row[contextColumn] is not IMember member)
            return null;

        var domain = _domainRepository.GetByCode(member.MemberCode.DomainCode) as IExplicitDomain;

        // The `== true` test skips the member only when its domain was found and has a matching
        // default. A missing domain or default still emits the context.
        if (domain?.DefaultMemberCode?.Equals(member.MemberCode) == true)
            return null;

        // The dimension comes from the axis categorisation rather than from the member's domain.
        var dimension = _dimensionRepository.GetByCode(semiOpenAxis.SemiOpenCategorisation.ExplicitDimensionCode);

        return new ExplicitContext(dimension.QName, member.QName, _hashCodeUtility);
    }

    private TypedContext ResolveTypedContext(IDdsContextColumn contextColumn, IDdsRepositoryRow row, IOpenAxis openAxis)
    {
        var contextValue = row[contextColumn];

        var dimension = _dimensionRepository.GetByCode(openAxis.TypedCategorisation.TypedDimensionCode);
        var domain = _domainRepository.GetByCode(dimension.DimensionCode.DomainCode);

        // A null row value still gives a typed context, with no value object and empty text. The
        // last argument is true here and false in the normal path.
        if (contextValue is null)
            return new TypedContext(dimension.QName, domain.QName, null, string.Empty, _hashCodeUtility, true);

        var reportedDimensionQName = dimension.QName;
        var reportedDomainQname = domain.QName;
        var reportedTypedValueObject = contextValue;

        // Invariant culture makes the text the same on any machine. For example, a decimal 1.5
        // becomes "1.5", never "1,5". A null result from Convert becomes empty text.
        var reportedTypedValue = contextValue switch
        {
            DateTime d => d.ToString(DATE_PATTERN, CultureInfo.InvariantCulture),
            _ => Convert.ToString(contextValue, CultureInfo.InvariantCulture) ?? string.Empty
        };

        return new TypedContext(
            reportedDimensionQName,
            reportedDomainQname,
            reportedTypedValueObject,
            reportedTypedValue,
            _hashCodeUtility,
            false
        );
    }
}
