/*
 * Turns source dimensional categorisations into DTO ones. Explicit categorisations, either
 * dimension members or metrics, go through a type dispatch that builds codes and copies database
 * ids. Typed and semi-open categorisations each arrive as a sequence that must hold a single entry
 * and yield one DTO object. Codes pair a domain triple with a member triple, and ids come from the
 * source concepts' dbID values.
 */
using System.Collections.Generic;
using System.Linq;
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Exceptions;
using VELMELIN.RTK.DPM.DTO.Model;
using IExplicitDimensionalCategorisation = VELMELIN.RTK.DPM.DTO.Model.IExplicitDimensionalCategorisation;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class DimensionalCategorisationMapper
    {
        /// <summary>
        /// Maps each entry in input order into a new list, so an empty input gives an empty list.
        /// </summary>
        public IEnumerable<IExplicitDimensionalCategorisation> Map(IEnumerable<VELMELIN.OLDDPM.Model.Interfaces.IExplicitDimensionalCategorisation> dimensionalCategorisation)
        {
            var res = new List<IExplicitDimensionalCategorisation>();

            foreach (var edc in dimensionalCategorisation)
                res.Add(Map(edc));

            return res;
        }

        public IExplicitDimensionalCategorisation Map(VELMELIN.OLDDPM.Model.Interfaces.IExplicitDimensionalCategorisation srcEDC)
        {
            // Dispatch is by runtime type; a categorisation that is neither a metric nor a
            // dimension member raises UnknownCategorisationException.
            if (srcEDC is VELMELIN.OLDDPM.Model.MetricCategorisation)
                return Map(srcEDC as VELMELIN.OLDDPM.Model.MetricCategorisation);
            else if (srcEDC is VELMELIN.OLDDPM.Model.DimensionMember)
                return Map(srcEDC as VELMELIN.OLDDPM.Model.DimensionMember);
            else
                throw new UnknownCategorisationException();
        }

        private Model.DimensionMember Map(VELMELIN.OLDDPM.Model.DimensionMember srcDM)
        {
            // The member list must hold exactly one entry, since SingleOrDefault throws on more
            // than one. The member code joins the dimension's domain triple to the member's
            // triple.
            var dm = new Model.DimensionMember
                         {
                             DimensionCode = new Code(srcDM.Dimension.Owner.Code, srcDM.Dimension.Code, srcDM.Dimension.Release),
                             MemberCode = new DomCode(((Concept)srcDM.Dimension.Domain).Owner.Code, ((Concept)srcDM.Dimension.Domain).Code, ((Concept)srcDM.Dimension.Domain).Release, ((Concept)srcDM.Members.SingleOrDefault()).Owner.Code, ((Concept)srcDM.Members.SingleOrDefault()).Code, ((Concept)srcDM.Members.SingleOrDefault()).Release),
                             DimensionID = srcDM.Dimension.dbID,
                             DomainID = ((Concept)srcDM.Dimension.Domain).dbID,
                             MemberID = ((Concept)srcDM.Members.SingleOrDefault()).dbID
                         };
            return dm;
        }

        private Model.MetricCategorisation Map(VELMELIN.OLDDPM.Model.MetricCategorisation srcMC)
        {
            // A metric has no domain here, so the domain part of its code is three nulls and only
            // the metric's owner, code and release are set.
            var mc = new Model.MetricCategorisation
                         {
                             MemberCode = new DomCode(null, null, null, ((Concept)srcMC.Metric).Owner.Code, ((Concept)srcMC.Metric).Code, ((Concept)srcMC.Metric).Release),
                             MemberID = ((Concept)srcMC.Metric).dbID
                         };

            return mc;
        }


        public ITypedCategorisation Map(IEnumerable<VELMELIN.OLDDPM.Model.TypedCategorisation> dimensionalCategorisation)
        {
            // Only one typed categorisation is expected; SingleOrDefault throws
            // InvalidOperationException when the sequence holds more.
            var srcTC = dimensionalCategorisation.SingleOrDefault();
            var srcTD = srcTC.Dimension;
            var tdDomain = srcTC.Dimension.Domain as VELMELIN.OLDDPM.Model.Concept;
            
            var tc = new Model.TypedCategorisation
                         {
                             TypedDimensionCode = new Code(srcTD.Owner.Code, srcTD.Code, srcTD.Release),
                             TypedDomainCode = new Code(tdDomain.Owner.Code, tdDomain.Code, tdDomain.Release),
                             DimensionID = srcTC.Dimension.dbID,
                             DomainID = tdDomain.dbID
                         };

            return tc;
        }

        public ISemiOpenCategorisation Map(IEnumerable<VELMELIN.OLDDPM.Model.SemiOpenCategorisation> dimensionalCategorisation)
        {
            var soc = new Model.SemiOpenCategorisation();
            // As with typed categorisations, the sequence must hold at most one entry.
            var srcSOC =dimensionalCategorisation.SingleOrDefault();
            var hierarchy = srcSOC.Hierarchy;
            // The member is optional: it is null when there is no member or when the member is not
            // an ExplicitMember.
            var member = srcSOC.Members.SingleOrDefault() as ExplicitMember;
            var explicitDomain = srcSOC.Hierarchy.Domain as ExplicitDomain;
            var explicitDimension =srcSOC.Dimension as ExplicitDimension;

            soc.DimensionCode = new Code(explicitDimension.Owner.Code, explicitDimension.Code, explicitDimension.Release);
            // Unlike the other codes here, this one uses owner prefixes for both domain and
            // hierarchy. Its domain comes from the hierarchy, while DomainID below comes from the
            // dimension's domain.
            soc.HierarchyCode = new DomCode(explicitDomain.Owner.Prefix, explicitDomain.Code, explicitDomain.Release, hierarchy.Owner.Prefix, hierarchy.Code, hierarchy.Release);
            soc.DimensionID = explicitDimension.dbID;
            soc.DomainID = ((Concept)explicitDimension.Domain).dbID;
            
            // Without a member, the node member code stays unset.
            if (member != null)
                soc.HierarchyNodeMemberCode = new DomCode(explicitDomain.Owner.Code, explicitDomain.Code, explicitDomain.Release, member.Owner.Code, member.Code, member.Release);

            return soc;
        }
    }
}
