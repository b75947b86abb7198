/*
 * Converts an old-model shaded table cell into a DTO shaded cell by mapping each of its positions
 * in order. Open and semi-open axes go through AxisMapper. Every other position is treated as an
 * ordinate whose code is built from the framework, taxonomy and table passed in, plus the
 * ordinate's own axis.
 */
namespace VELMELIN.RTK.DPM.DTO.ObjectModel.Mapper
{
    using System.Collections.Generic;
    using Codes = VELMELIN.RTK.DPM.DTO.Codes;
    using Model = VELMELIN.RTK.DPM.DTO.Model;
    using OMModel = VELMELIN.RTK.DPM.DTO.ObjectModel.Model;
    using OldModel = VELMELIN.OLDDPM.Model;

    public class ShadedCellMapper
    {
        private AxisMapper axisMapper = new AxisMapper();
        private OrdinateMapper ordinateMapper = new OrdinateMapper();
        public Model.ITableShadedCell Map(OldModel.Framework framework, OldModel.Taxonomy taxonomy, OldModel.Table table, OldModel.TableShadedCell shadedCell)
        {
            OMModel.TableShadedCell destTableShadedCell = new OMModel.TableShadedCell();

            List<Model.ICellPosition> positions = new List<Model.ICellPosition>();

            foreach (var cellPosition in shadedCell.Positions)
            {
                // Cases are tested in order, so a position that matches OpenAxis never reaches the
                // SemiOpenAxis case. Each as-cast adds null to the list when the mapper's result
                // is not of the named DTO type.
                switch (cellPosition)
                {
                    case OldModel.OpenAxis openaxis:
                        {
                            positions.Add(axisMapper.Map(framework, taxonomy, table, openaxis)as OMModel.OpenAxis);
                            break;
                        }

                    case OldModel.SemiOpenAxis semiopenaxis:
                        {
                            positions.Add(axisMapper.Map(framework, taxonomy, table, semiopenaxis) as OMModel.SemiOpenAxis);
                            break;
                        }

                    default:
                        {
                            // A position that is neither kind of axis nor an Ordinate gives null
                            // here, and reading ordinate.Axis then throws NullReferenceException.
                            var ordinate = cellPosition as OldModel.Ordinate;

                            positions.Add(ordinateMapper.Map(ordinate, framework.Code, framework.Owner.Code, framework.Release, taxonomy.Code, taxonomy.Version, taxonomy.Owner.Code, taxonomy.Release, table.Code, table.Owner.Code, table.Release, ordinate.Axis.Code, ordinate.Axis.Owner.Code, ordinate.Axis.Release) as OMModel.Ordinate);
                            break;
                        }
                }
            }

            destTableShadedCell.CellPositions = positions;

            return destTableShadedCell;
        }
    }
}
