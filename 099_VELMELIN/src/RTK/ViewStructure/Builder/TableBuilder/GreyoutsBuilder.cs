/*
 * Turns the shaded cells that the table repository holds for one table into Address values for a
 * TableStructure. Build rebuilds a FraTaxCode from the structure's table code, fetches the table,
 * maps each shaded cell with GreyoutMapper against that structure, and returns the addresses as a
 * read-only list.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ViewStructure.Builder.Mapper;
using VELMELIN.RTK.ViewStructure.Model;
using System.Collections.Generic;

namespace VELMELIN.RTK.ViewStructure.Builder.TableBuilder
{
    internal class GreyoutsBuilder
    {
        private ITableRepository tableRepository;
        private GreyoutMapper greyoutMapper = new GreyoutMapper();

        internal GreyoutsBuilder(ITableRepository tabRepo)
        {
            tableRepository = tabRepo;
        }

        internal IReadOnlyCollection<Address> Build(TableStructure tableStructure)
        {
            var tableCode = tableStructure.TableCode;

            // The ten parts of the table code are copied one for one, in the same order, into the
            // lookup code.
            var tableFromRepo = tableRepository.GetByCode(new FraTaxCode(tableCode.FrameworkOwner, tableCode.FrameworkCode, tableCode.FrameworkRelease,
                                                                    tableCode.TaxonomyOwner, tableCode.TaxonomyCode, tableCode.TaxonomyVersion, tableCode.TaxonomyRelease,
                                                                    tableCode.TableOwner, tableCode.TableCode, tableCode.TableRelease));
            List<Address> greyouts = new List<Address>();
            foreach (var cell in tableFromRepo.TableShadedCells)
            {
                // The whole structure goes to the mapper, so its header lists should be filled
                // before Build runs; TableStructureBuilder sets them first.
                greyouts.Add(new Address(greyoutMapper.Map(cell, tableStructure)));
            }

            return greyouts.AsReadOnly();
        }
    }
}
