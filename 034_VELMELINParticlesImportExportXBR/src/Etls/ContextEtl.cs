/*
 * Fills the context columns of a repository row from the open-axes part of a split XBRL context,
 * doing the work only once per row. For each column it resolves the dimension QName and looks for
 * a matching element in the context. A typed element stores its raw value, and an explicit element
 * stores the member resolved from its QName. When the dimension is missing and the column's axis
 * is semi-open, the dimension's default member is stored instead. Rows are remembered for the
 * lifetime of the instance, so a later call with an already imported row changes nothing.
 */
using VELMELIN.DPM.DTO.Model.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Model.Reporting.Tables;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    public sealed class ContextEtl : IContextEtl
    {
        private readonly IDdsContextColumnQnameResolver _columnQnameResolver;
        private readonly IDtoQnameMapper<IMember> _memberDtoQnameMapper;

        private readonly IDimensionRepository _dimensionRepository;
        private readonly IMemberRepository _memberRepository;
        
        /// <summary>
        /// Compares rows by their own equality and only grows; nothing is removed from it while the
        /// instance lives.
        /// </summary>
        private readonly HashSet<IDdsRepositoryRow> _alreadyImportedRows;

        public ContextEtl(IDdsContextColumnQnameResolver columnQnameResolver, IDtoQnameMapper<IMember> memberDtoQnameMapper, IDimensionRepository dimensionRepository, IMemberRepository memberRepository)
        {
            _columnQnameResolver = columnQnameResolver;
            _memberDtoQnameMapper = memberDtoQnameMapper;
            _dimensionRepository = dimensionRepository;
            _memberRepository = memberRepository;
            _alreadyImportedRows = new HashSet<IDdsRepositoryRow>();
        }

        public void ImportContext(IDdsRepositoryRow ddsRepositoryRow, IEnumerable<IDdsContextColumn> contextColumns, SplittedContext splitedContext)
        {
            // Add returns false for a row already seen, so the column loop runs at most once per
            // row even when many facts share that row.
            if (_alreadyImportedRows.Add(ddsRepositoryRow))
            {
                foreach (var contextColumn in contextColumns)
                {
                    var qname = _columnQnameResolver.ResolveQName(contextColumn);

                    // Try to resolve the value from the context, otherwise get the default member.
                    var contextElement = splitedContext.OpenAxesContext.Elements.SingleOrDefault(x => x.DimensionQName.Equals(qname));
                    // SingleOrDefault throws if the context holds two elements for the same
                    // dimension QName; null here means the dimension is absent from the context.
                    if (contextElement is not null)
                    {
                        // An element of any other kind leaves the cell untouched; the member
                        // mapper throws ArgumentOutOfRangeException for an unknown member QName.
                        if(contextElement is TypedContext typedContext)
                            ddsRepositoryRow[contextColumn] = typedContext.ValueObject;
                        else if(contextElement is ExplicitContext explicitContext)
                            ddsRepositoryRow[contextColumn] = _memberDtoQnameMapper.Resolve(explicitContext.MemberQName);
                    }
                    else if (contextColumn.Axis is ISemiOpenAxis semiOpenAxis)
                    {
                        var explicitDimension = _dimensionRepository.GetByCode(semiOpenAxis.SemiOpenCategorisation.ExplicitDimensionCode) as IExplicitDimension;
                        // A dimension without a default member code leaves the cell as it was.
                        if(explicitDimension!.DefaultMemberCode is not null)
                        {
                            var defaultMember = _memberRepository.GetByCode(explicitDimension.DefaultMemberCode.Value);
                            ddsRepositoryRow[contextColumn] = defaultMember;
                        }
                    }
                }
            }
        }
    }
}
