/*
 * Declares conversions from XBRL qualified names to DPM dimension, member and metric codes, plus a
 * check for member names.
 */
using VELMELIN.DPM.Model.Codes;    
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Domains.Members;    
using VELMELIN.DPM.DTO.Model.Codes.Dictionary.Dimensions;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers;

public interface IQNameMappingHelper
{
    DimensionCode GetDimensionCode(QName qname);
    MemberCode GetMemberCode(QName qname);
    bool IsMemberQname(QName qname);
    MemberCode GetMetricCode(QName qname);
}
