/*
 * Maps a source domain to an explicit, typed or metric DTO domain, then fills in labels,
 * description and a code of owner prefix, concept code and release. Explicit domains also carry
 * their default member's code when one is set. Typed domains get a DataType looked up by source
 * class in a fixed table.
 */
using System;
using System.Collections.Generic;
using VELMELIN.OLDDPM.Model;
using VELMELIN.OLDDPM.Model.Interfaces;
using VELMELIN.OLDDPM.Model.TypedConcepts;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class DomainMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.Domain Map(IDomain domain)
        {
            Model.Domain dsDomain;
            Concept dsConcept;

            // The checks run explicit first, then typed; any domain matching neither becomes a
            // metric domain.
            if (domain is VELMELIN.OLDDPM.Model.ExplicitDomain)
            {
                var dsExplicitDomain = new Model.ExplicitDomain();
                var originalDomain = (VELMELIN.OLDDPM.Model.ExplicitDomain)domain;

                // The default member code joins the domain's prefix, code and release with the
                // member's; without a default member it is left unset.
                if (originalDomain.DefaultMember != null)
                    dsExplicitDomain.DefaultMemberCode = new DomCode(originalDomain.Owner.Prefix, originalDomain.Code, originalDomain.Release, originalDomain.DefaultMember.Owner.Prefix, originalDomain.DefaultMember.Code, originalDomain.DefaultMember.Release);
                
                dsDomain = dsExplicitDomain;
            }
            else
                if (domain is ITypedDomain)
                {
                    var dsTypedDomain = new Model.TypedDomain();
                    // The lookup uses the exact runtime type, so a class absent from dataTypeDict,
                    // including a subclass of a listed one, throws KeyNotFoundException.
                    dsTypedDomain.DataType = (DataType)dataTypeDict[domain.GetType()];
                    dsDomain = dsTypedDomain;
                }
                else
                    dsDomain = new Model.MetricDomain();

            // Every domain kind is cast to Concept for the shared steps, so the source must derive
            // from it.
            dsConcept = (Concept)domain;
            
            mapper.Map(dsConcept, dsDomain);
            dsDomain.Code = new Code(dsConcept.Owner.Prefix, dsConcept.Code, dsConcept.Release );

            return dsDomain;
        }

        /// <summary>
        /// Nine source domain classes, each paired with its DataType.
        /// </summary>
        Dictionary<Type, DataType> dataTypeDict = new Dictionary<Type, DataType>()
                                                      {
                                                          {typeof(MonetaryDomain), DataType.MONETARY},
                                                          {typeof(BooleanDomain), DataType.BOOLEAN},
                                                          {typeof(DateDomain), DataType.DATE},
                                                          {typeof(DecimalDomain), DataType.DECIMAL},
                                                          {typeof(IntegerDomain), DataType.INTEGER},
                                                          {typeof(PercentageDomain), DataType.PERCENTAGE},
                                                          {typeof(StringDomain), DataType.STRING},
                                                          {typeof(TrueDomain), DataType.TRUE},
                                                          {typeof(URIDomain), DataType.URI},
                                                      };
    }
}
