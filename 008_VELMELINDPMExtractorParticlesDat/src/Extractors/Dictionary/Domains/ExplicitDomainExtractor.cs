/*
 * Maps explicit domains, meaning rows of mDomain that are not typed and have a ConceptID, into
 * ExplicitDomain objects. GetChildrenIDsQuery lists the distinct IDs of those domains;
 * GetAllObjects asks for the children of -1 with empty child parameters, so every such domain is
 * returned, collected into a list. For one domain, GetQuery is filtered on mDomain.DomainID and
 * left-joins the member flagged IsDefaultMember. On SQLite it also derives DomainPrefix as the
 * text before the first ':' of DomainXBRLCode; for example, "ab:XY" gives "ab". GetMappedObject
 * then puts together the domain's hierarchies and members, looked up by domain ID, with its
 * default member and a concept keyed by the prefix and code QName.
 */
using System.Data;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Hierarchies;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains.Members;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;
using VELMELIN.DPM.Extractor.ParticlesDatabase.Proxies;
using VELMELIN.DPM.Model.Codes;
using VELMELIN.DPM.Model.Dictionary.Domains;
using VELMELIN.DPM.Model.Dictionary.Domains.Members;
using Microsoft.Extensions.Logging;
using SqlKata;
using SqlKata.Compilers;
using SqlKata.Extensions;

namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Extractors.Dictionary.Domains;

/// <summary>
/// Represents an extractor for explicit domain.
/// </summary>
public sealed class ExplicitDomainExtractor : ParentBasedExtractorBase<int, int, IExplicitDomain>, IAllObjectExtractor<IExplicitDomain>
{
    /// <summary>
    /// Supplies the hierarchies that belong to a domain, keyed by domain ID.
    /// </summary>
    private readonly IDomainBasedHierarchyExtractor _hierarchyExtractor;
    /// <summary>
    /// Builds the domain's concept from a QName together with the current row.
    /// </summary>
    private readonly IConceptProxyFactory<QName> _conceptProxyFactory;
    /// <summary>
    /// Combines the DomainPrefix and DomainCode columns into a QName.
    /// </summary>
    private readonly IQNameHelper _qnameHelper;
    /// <summary>
    /// Used only to read DomainID when listing child IDs.
    /// </summary>
    private readonly IDataReaderHelper _dataReaderHelper;
    /// <summary>
    /// Serves both the full member list of a domain (by domain ID) and a single member (by member
    /// ID) for the default.
    /// </summary>
    private readonly IMemberResolver _memberResolver;

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetMappedObject"/>
    public override IExplicitDomain GetMappedObject(int id, IDataReader dataReader) =>
        new ExplicitDomain(_hierarchyExtractor.GetMappedChildren(id),
            _memberResolver.GetMappedChildren(id),
            GetDefaultMember(dataReader),
            _conceptProxyFactory.GetConcept(_qnameHelper.GetQName(dataReader, "DomainPrefix", "DomainCode"), dataReader));

    /// <summary>
    /// Returns the member found by the left join on IsDefaultMember, or null when the domain has no
    /// default member and the joined column is NULL.
    /// </summary>
    private IMember? GetDefaultMember(IDataReader dataReader)
    {
        // The DefaultMemberID alias comes from GetQuery's select of mMember.MemberID; the two
        // names must stay in step.
        var ordinal = dataReader.GetOrdinal("DefaultMemberID");
        // A left join with no match yields DBNull, and IDataReader.GetInt32 would throw on it, so
        // the null case is handled first.
        if (dataReader.IsDBNull(ordinal))
            return null;

        // Resolves the default member through the same resolver that provides the domain's member
        // list.
        return _memberResolver.GetMappedObject(dataReader.GetInt32(ordinal));
    }

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQuery"/>
    public override Query GetQuery() => new Query().From("mDomain")
        .LeftJoin("mMember", j => j.On("mDomain.DomainID", "mMember.DomainID")
            .Where("IsDefaultMember", "=", true))
        .Select("DomainCode")
        .ForSqlite(q => q.SelectRaw("SUBSTR([mDomain].[DomainXBRLCode], 1, INSTR([mDomain].[DomainXBRLCode], ':') - 1) AS [DomainPrefix]"))
        .Select("mMember.MemberID AS DefaultMemberID")
        .AddConceptQuery("mDomain", "ConceptID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildID"/>
    public override int GetChildID(IDataReader reader) => _dataReaderHelper.GetInt32(reader, "DomainID");

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenIDsQuery"/>
    public override Query GetChildrenIDsQuery() => new Query().From("mDomain")
        .Where("mDomain.IsTypedDomain", false)
        .WhereNotNull("mDomain.ConceptID")
        .Select("mDomain.DomainID")
        .Distinct();

    /// <inheritdoc cref="IAllObjectExtractor{TModel}.GetAllObjects"/>
    public IEnumerable<IExplicitDomain> GetAllObjects() => GetMappedChildren(-1).ToList();

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetQueryParameters"/>
    public override IReadOnlyDictionary<string, object?> GetQueryParameters(int id) => new Dictionary<string, object?>
    {
        { "mDomain.DomainID", id },
    };

    /// <inheritdoc cref="ParentBasedExtractorBase{TID,TParentID,TModel}.GetChildrenQueryParameters"/>
    public override IReadOnlyDictionary<string, object?> GetChildrenQueryParameters(int parentID) => new Dictionary<string, object?>();

    /// <summary>
    /// Stores the collaborators; the compiler, connection and logger go to the base.
    /// </summary>
    public ExplicitDomainExtractor(
        Compiler compiler,
        IDbConnection dbConnection,
        ILogger<ExplicitDomainExtractor> logger,
        IDomainBasedHierarchyExtractor hierarchyExtractor,
        IMemberResolver memberResolver,
        IConceptProxyFactory<QName> conceptProxyFactory,
        IQNameHelper qnameHelper,
        IDataReaderHelper dataReaderHelper) : base(compiler, dbConnection, logger)
    {
        // The hierarchy extractor is indexed by domain ID in GetMappedObject.
        _hierarchyExtractor = hierarchyExtractor;
        _conceptProxyFactory = conceptProxyFactory;
        _qnameHelper = qnameHelper;
        _dataReaderHelper = dataReaderHelper;
        // The member resolver serves both the member list and the default member lookup.
        _memberResolver = memberResolver;
    }
}
