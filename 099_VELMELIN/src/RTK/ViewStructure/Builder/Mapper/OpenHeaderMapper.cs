/*
 * Turns an open axis into an OpenHeaderElement. It looks up the axis's typed dimension, then that
 * dimension's domain, through the two repositories to get the data type and the owner and code
 * pairs. The header's children are wrapped in an Address.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Utilities.Enums;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    class OpenHeaderMapper : Mapper<OpenHeaderElement, IOpenAxis>
    {
        private IDimensionRepository dimensionRepository;
        private IDomainRepository domainRepository;
        public OpenHeaderMapper(IDimensionRepository dimensionRepository,
                                IDomainRepository domainRepository)
        {
            this.dimensionRepository = dimensionRepository;
            this.domainRepository = domainRepository;
        }

        internal OpenHeaderElement Map(IOpenAxis axis, IReadOnlyCollection<HeaderElement> children, HeaderOrientation orientation)
        {
            Tuple<Dictionary<string, string>, Dictionary<string, string>> commonProps = this.MapCommon(axis);
            IDimension dimension = dimensionRepository.GetByCode(axis.DimensionalCategorisation.TypedDimensionCode);
            // The domain must be an ITypedDomain; otherwise the as cast yields null and reading
            // DataType on the next line throws.
            ITypedDomain typedDomain = domainRepository.GetByCode(dimension.DomainCode) as ITypedDomain;
            // The data type is carried across by name: the source value's ToString text must match
            // a DataType member name, or Enum.Parse throws.
            DataType dataType = (DataType)Enum.Parse(typeof(DataType), typedDomain.DataType.ToString());
            var code = axis.Code.ConceptCode;
            int dimensionID = axis.DimensionalCategorisation.DimensionID;
            int domainID = axis.DimensionalCategorisation.DomainID;
            int dbID = Convert.ToInt32(axis.ExternalCodes["DB"]);
            // The parsed data type goes in its own argument, while the earlier DataType? slot is
            // left null.
            return new OpenHeaderElement(commonProps.Item1, commonProps.Item2, code, true,
                                         default(DataType?), new Address(children), orientation,
                                         dimension.Code.ConceptOwner, dimension.Code.ConceptCode,
                                         dataType, dimensionID, 
                                         typedDomain.Code.ConceptOwner, typedDomain.Code.ConceptCode, 
                                         domainID, dbID);
        }
    }
}
