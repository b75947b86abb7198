/*
 * Creates MemberElement objects either from a hierarchy node plus dimension and domain context, or
 * from fully supplied values. Both overloads feed the same constructor, which takes its arguments
 * in a different order than the method parameters.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using System;
using System.Collections.Generic;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{
    class MemberMapper: Mapper<MemberElement,IConceptBase> 
    {
        /// <summary>
        /// Labels and descriptions are copied from the node through MapCommon.
        /// </summary>
        internal MemberElement Map(IHierarchyNode node, string dimensionOwner, string dimensionCode, int dimensionID, string domainOwner, string domainCode, int domainID, IEnumerable<MemberElement> children, int level, string release)
        {var info = MapCommon(node);
           
            var code = node.MemberCode.ConceptCode;
            var owner = node.MemberCode.ConceptOwner;
            var isAbstract = node.IsAbstract;
            // The database ID is parsed from the node's "DB" external code; Convert.ToInt32 throws
            // FormatException for a non-numeric code and returns 0 for a null one.
            var dbID = Convert.ToInt32(node.ExternalCodes["DB"]);

            return new MemberElement(info.Item1,info.Item2,code,owner,dimensionCode,dimensionOwner,dimensionID,domainCode,domainOwner,domainID,isAbstract,level,children, release, dbID);
        }

        internal MemberElement Map(Dictionary<string,string> labels, Dictionary<string, string> descriptions, string memberCode, string memberOwner, bool isAbstract, string dimensionOwner, string dimensionCode, int dimensionID, string domainOwner, string domainCode, int domainID, IEnumerable<MemberElement> children, int level, string release, int dbID)
        {
            return new MemberElement(labels, descriptions, memberCode, memberOwner, dimensionCode, dimensionOwner, dimensionID, domainCode, domainOwner, domainID, isAbstract, level, children, release, dbID);
        }
    }
}
