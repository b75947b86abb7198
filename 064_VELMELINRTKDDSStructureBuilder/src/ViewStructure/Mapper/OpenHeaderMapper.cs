/*
 * Maps an open axis and its already-mapped child headers to an OpenHeaderElement. Labels and
 * descriptions come from MapCommon. The dimension is fetched by the axis's typed dimension code
 * and its domain by the dimension's domain code. The element takes its codes and owners from those
 * two records, while the IDs and release come from the axis.
 */
using System;
using System.Collections.Generic;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{
    internal class OpenHeaderMapper : Mapper<OpenHeaderElement, IOpenAxis>
    {
        private DPM.DTO.Repository.IDimensionRepository dimensionRepository;
        private DPM.DTO.Repository.IDomainRepository domainRepository;

        public OpenHeaderMapper(
            DPM.DTO.Repository.IDimensionRepository dimensionRepository,
            DPM.DTO.Repository.IDomainRepository domainRepository)
        {
            this.dimensionRepository = dimensionRepository;
            this.domainRepository = domainRepository;
        }

        internal OpenHeaderElement Map(IOpenAxis axis, IEnumerable<HeaderElement> children, HeaderOrientation orientation)
        {
            var commonLabels = MapCommon(axis);
            Dictionary<string, string> labels = commonLabels.Item1;
            Dictionary<string, string> descriptions = commonLabels.Item2;

            var dim = dimensionRepository.GetByCode(axis.DimensionalCategorisation.TypedDimensionCode);
            var dom = domainRepository.GetByCode(dim.DomainCode) as ITypedDomain;
            // The domain's data type is converted to DataType by member name, so Enum.Parse throws
            // if DataType has no member of that name. The domain must be an ITypedDomain, since
            // the as cast yields null otherwise.
            DataType dataType = (DataType)Enum.Parse(typeof(DataType), dom.DataType.ToString());

            string code = axis.Code.ConceptCode;

            int dimensionId = axis.DimensionalCategorisation.DimensionID;
            int domainId = axis.DimensionalCategorisation.DomainID;

            // The axis must carry a DB external code that holds an integer.
            int dbID = Convert.ToInt32(axis.ExternalCodes["DB"]);

            return new OpenHeaderElement(
                labels,
                descriptions,
                code: code,
                includeInAddress: true,
                factDataType: null,
                children: new Address(children),
                orientation: orientation,
                dimensionCode: dim.Code.ConceptCode,
                dimensionOwner: dim.Code.ConceptOwner,
                domainCode: dom.Code.ConceptCode,
                domainOwner: dom.Code.ConceptOwner,
                dimensionDataType: dataType,
                dimensionID: dimensionId,
                domainID: domainId,
                release: axis.Code.Release,
                dbID: dbID);
        }
    }
}
