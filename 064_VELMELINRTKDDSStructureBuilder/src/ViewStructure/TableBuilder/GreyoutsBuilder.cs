/*
 * Turns the shaded cells recorded for a table into addresses over that table's already built
 * headers, returning one Address per shaded cell.
 */
namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.TableBuilder
{
    using System.Collections.Generic;
    using DPM.DTO.Repository;
    using Mapper;
    using Models;
    using DPM.DTO.Codes;

    /// <summary>
    /// Handles the generation of Greyouts.
    /// </summary>
    internal class GreyoutsBuilder
    {
        private ITableRepository tableRepository;
        private GreyoutMapper greyoutMapper = new GreyoutMapper();

        internal GreyoutsBuilder(ITableRepository tabRepo)
        {
            tableRepository = tabRepo;
        }

        internal IEnumerable<Address> Build(TableStructure tableStructure)
        {
            var tableCode = tableStructure.TableCode;
            // The table is looked up with all ten parts of the view code, in the same order that
            // HeaderStructureBuilder uses for its axis lookup.
            var table = tableRepository.GetByCode(new FraTaxCode(tableCode.FrameworkOwner, tableCode.FrameworkCode, tableCode.FrameworkRelease, tableCode.TaxonomyOwner, tableCode.TaxonomyCode, tableCode.TaxonomyVersion, tableCode.TaxonomyRelease, tableCode.TableOwner, tableCode.TableCode, tableCode.TableRelease));
            
            var greyoutList = new List<Address>();
            // Each shaded cell is mapped against tableStructure, so its headers must be built
            // before Build is called. TableStructureBuilder fills columns, rows and sheets before
            // calling this.
            foreach (var shadedCell in table.TableShadedCells)
                greyoutList.Add(new Address(greyoutMapper.Map(shadedCell, tableStructure)));

            // The caller gets a read-only view of the list, in the order the repository returned
            // the shaded cells.
            return greyoutList.AsReadOnly();
        }
    }
}
