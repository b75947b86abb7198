/*
 * Builds MemberElement view objects for the member trees of hierarchy-based headers. One overload
 * reads its values from a hierarchy node and is called once per node by
 * HierarchyMapper.MapNodeTree. The other takes values already extracted and is called once per
 * ordinate by HierarchyMapper.MapFromClosedSheetAxisOrdinates. In both cases the caller maps the
 * children first, so trees are built bottom-up and each element receives its finished child
 * collection.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    class MemberMapper : Mapper<MemberElement, IConceptBase>
    {
        /// <summary>
        /// Callers pass -1 for a dimension or domain ID they do not have, and level counts from 0
        /// at the roots; both values are stored as given.
        /// </summary>
        internal MemberElement Map(IHierarchyNode node, 
                                   string dimensionOwner, 
                                   string dimensionCode, 
                                   int dimensionID, 
                                   string domainOwner, 
                                   string domainCode, 
                                   int domainID,
                                   IReadOnlyCollection<MemberElement> children,
                                   int level)
        {

            // MapCommon copies the node's Label and Description into new dictionaries, so the
            // element does not share them with the node.
            var commonProps = this.MapCommon(node);
            var memberCode = node.MemberCode.ConceptCode;
            var memberOwner = node.MemberCode.ConceptOwner;
            bool isAbstract = node.IsAbstract;
            // The node's "DB" external code is converted to an integer and goes in the element's
            // last constructor argument, the slot the other overload fills with dbID.
            int externalCode = Convert.ToInt32(node.ExternalCodes["DB"]);
            return new MemberElement(commonProps.Item1,
                                     commonProps.Item2,
                                     memberCode,
                                     memberOwner,
                                     dimensionCode, 
                                     dimensionOwner,
                                     dimensionID,
                                     domainCode,
                                     domainOwner, 
                                     domainID, 
                                     isAbstract, 
                                     level, 
                                     children, 
                                     externalCode);
        }


        /// <summary>
        /// Used when the values do not come from a hierarchy node; for a dummy ordinate the caller
        /// passes "dummy" as memberCode and -1 as domainID and dbID.
        /// </summary>
        internal MemberElement Map(Dictionary<string, string> labels, Dictionary<string, string> descriptions,
                                    string memberCode,
                                    string memberOwner,
                                     bool isAbstract, 
                                     string dimensionOwner, 
                                     string dimensionCode, 
                                     int dimensionID, 
                                     string domainOwner, 
                                     string domainCode, 
                                     int domainID,
                                     IReadOnlyCollection<MemberElement> children,
                                     int level, int dbID)
        {

            return new MemberElement(labels,
                                    descriptions,
                                    memberCode,
                                    memberOwner,
                                     dimensionCode, 
                                     dimensionOwner,
                                     dimensionID,
                                     domainCode,
                                     domainOwner, 
                                     domainID, 
                                     isAbstract, 
                                     level, 
                                     children, 
                                     dbID);
        }
    }
}
