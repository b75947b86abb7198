/*
 * Converts a source axis into a DTO axis of the matching semi-open, open or closed kind. Its
 * dimensional categorisations go through a DimensionalCategorisationMapper, and its labels and
 * description go through a ConceptMapper. The axis code is assembled from the framework, taxonomy
 * and table that contain the axis, so callers must pass all three along with the axis.
 */
using System;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.ObjectModel.Model;

namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    public class AxisMapper
    {
        ConceptMapper mapper = new ConceptMapper();

        public Model.Axis Map(VELMELIN.OLDDPM.Model.Framework framework, VELMELIN.OLDDPM.Model.Taxonomy taxonomy, VELMELIN.OLDDPM.Model.Table table, VELMELIN.OLDDPM.Model.Axis axis)
        {
            // order for custom casting according to type          
            Model.Axis dtoAxis;
            // Only the semi-open and open kinds are tested for; any other axis takes the closed
            // branch.
            if (axis is VELMELIN.OLDDPM.Model.SemiOpenAxis)
            {
                var semiOpenAxis = axis as VELMELIN.OLDDPM.Model.SemiOpenAxis;
                var semiOpenDtoAxis = new Model.SemiOpenAxis
                                {
                                    IsMemberIncluded = semiOpenAxis.isMemberIncluded,
                                    DimensionalCategorisation = dcMapper.Map(semiOpenAxis.DimensionalCategorizations)
                                };

                dtoAxis = semiOpenDtoAxis;
            }
            else
                if (axis is VELMELIN.OLDDPM.Model.OpenAxis)
                {
                    dtoAxis = new Model.OpenAxis();
                    ((Model.OpenAxis)dtoAxis).DimensionalCategorisation = dcMapper.Map((axis as VELMELIN.OLDDPM.Model.OpenAxis).DimensionalCategorizations);
                }
                
                else
                {
                    dtoAxis = new Model.ClosedAxis();
                    ((Model.ClosedAxis)dtoAxis).DimensionalCategorisations = dcMapper.Map((axis as VELMELIN.OLDDPM.Model.ClosedAxis).DimensionalCategorizations);
                }

            mapper.Map(axis, dtoAxis);
            // Orientation is carried across by enum name: the source value's name is parsed into
            // AxisOrientation, so every source name must exist there or Enum.Parse throws.
            dtoAxis.AxisType = (AxisOrientation)Enum.Parse(typeof(AxisOrientation), axis.AxisType.ToString());
            // The code holds owner prefix, code and release for each of framework, taxonomy, table
            // and axis, plus the taxonomy version.
            dtoAxis.Code = new FraTaxTabCode(framework.Owner.Prefix, framework.Code, framework.Release, taxonomy.Owner.Prefix, taxonomy.Code, taxonomy.Version, taxonomy.Release, table.Owner.Prefix, table.Code, table.Release, axis.Owner.Prefix, axis.Code, axis.Release);
            dtoAxis.ExternalCodes = axis.ExternalCodes;

            return dtoAxis;
        }

        /// <summary>
        /// Field initialisers run at construction, so this mapper is ready before Map runs even
        /// though it is declared after it.
        /// </summary>
        private DimensionalCategorisationMapper dcMapper = new DimensionalCategorisationMapper();

    }
}
