/*
 * Resolves QNames to dimension, member and metric codes through three in-memory dictionaries,
 * loaded from repositories once at construction or passed in directly. Members whose domain
 * business code is MET are left out of the member dictionary, so IsMemberQname returns false for
 * them and they must be resolved through the metric dictionary.
 */
using System.Linq;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;
using VELMELIN.DPM.DTO.Repository;
using VELMELIN.DPM.Model.Codes;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public class QNameMappingHelper : IQNameMappingHelper
{
    private readonly IDictionary<QName, DimensionCode> _dimensionCodeDictionary;
    private readonly IDictionary<QName, MemberCode> _memberCodeDictionary;
    private readonly IDictionary<QName, MemberCode> _metricCodeDictionary;

    /// <summary>
    /// ToDictionary throws on a duplicate QName, so each repository must return unique QNames, and
    /// all rows are read eagerly here.
    /// </summary>
    public QNameMappingHelper(IDimensionRepository dimensionRepository, IMemberRepository memberRepository,
        IMetricRepository metricRepository)
        : this(dimensionRepository.GetAll().ToDictionary(dim => dim.QName, dim => dim.DimensionCode),
            memberRepository.GetAll().Where(x => x.MemberCode.DomainCode.BusinessCode != "MET")
                .ToDictionary(member => member.QName, member => member.MemberCode),
            metricRepository.GetAll().ToDictionary(met => met.QName, met => met.MemberCode))
    {
    }

    public QNameMappingHelper(IDictionary<QName, DimensionCode> dimensionCodeDictionary,
        IDictionary<QName, MemberCode> memberCodeDictionary,
        IDictionary<QName, MemberCode> metricCodeDictionary)
    {
        _dimensionCodeDictionary = dimensionCodeDictionary;
        _memberCodeDictionary = memberCodeDictionary;
        _metricCodeDictionary = metricCodeDictionary;
    }

    /// <summary>
    /// Lookups use the indexer, so an unknown QName throws KeyNotFoundException; IsMemberQname can
    /// be checked first.
    /// </summary>
    public DimensionCode GetDimensionCode(QName qname) => _dimensionCodeDictionary[qname];
    public MemberCode GetMemberCode(QName qname) => _memberCodeDictionary[qname];
    public MemberCode GetMetricCode(QName qname) => _metricCodeDictionary[qname];
    public bool IsMemberQname(QName qname) => _memberCodeDictionary.ContainsKey(qname);
}
