/*
 * Commits every datapoint repository and then rewrites each supplied filing indicator so that its
 * flags match the data actually stored for its table. Indicators are matched to repositories by
 * table code. Any indicator whose table has no repository is reset with both flags false.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.FilingIndicatorRepository;

namespace VELMELIN.Particles.ImportExport.DatapointList.Import
{
    public sealed class DataCommitHelper : IDataCommitHelper
    {
        private readonly IFilingIndicatorRepository _filingIndicatorRepository;

        public DataCommitHelper(IFilingIndicatorRepository filingIndicatorRepository)
        {
            _filingIndicatorRepository = filingIndicatorRepository;
        }

        public void Commit(IEnumerable<IDdsRepository> ddsRepositories, IEnumerable<IFilingIndicator> filingIndicators)
        {
            // Keyed by table code, so two indicators for the same table make ToDictionary throw
            // before anything is committed.
            var tableCodeFilingIndicatorDict = filingIndicators.ToDictionary(x => x.Table.TableCode, x => x);

            foreach (var ddsRepository in ddsRepositories)
            {
                // The commit happens before the rows are inspected, so the flags computed below
                // come from the rows in the repository after the changes are committed.
                ddsRepository.CommitChanges();

                if (tableCodeFilingIndicatorDict.ContainsKey(ddsRepository.DdsStructure.Table.TableCode))
                {
                    var filingIndicator = tableCodeFilingIndicatorDict[ddsRepository.DdsStructure.Table.TableCode];
                    // The first flag is true when the repository has any row, and the second when
                    // at least one row holds a non-null value. For example, two rows whose values
                    // are all null give true and false.
                    _filingIndicatorRepository.SetFilingIndicator(new FilingIndicator(ddsRepository.Rows.Any(), ddsRepository.Rows.Any(y => y.Values.Any(x => x != null)),
                                                                                      filingIndicator.Table, filingIndicator.Report));
                    // Removing the matched entry leaves only the indicators that no repository
                    // claimed for the closing loop.
                    tableCodeFilingIndicatorDict.Remove(filingIndicator.Table.TableCode);
                }
            }

            // Tables without a repository in this import are marked as having neither rows nor
            // data.
            foreach (var filingIndicator in tableCodeFilingIndicatorDict.Values)
                _filingIndicatorRepository.SetFilingIndicator(new FilingIndicator(false, false, filingIndicator.Table, filingIndicator.Report));
        }
    }
}
