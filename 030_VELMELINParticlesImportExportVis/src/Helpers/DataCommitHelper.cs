/*
 * Commits every DDS repository and then records one filing indicator per supplied indicator.
 * Indicators are matched to repositories by table code. A matched indicator is rewritten with
 * flags taken from that repository's rows: the first flag is whether any row exists, the second
 * whether any row holds a non-null value. Each matched entry is removed from the working
 * dictionary, so the closing loop writes every unmatched indicator with both flags false.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.FilingIndicatorRepository;

namespace VELMELIN.Particles.ImportExport.VisualExcel.Import.Helpers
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
      // ToDictionary throws ArgumentException if two indicators share a table code.
      Dictionary<TableCode, IFilingIndicator> filingIndicatorsDictionary = filingIndicators.ToDictionary(x => x.Table.TableCode, x => x);

      foreach (IDdsRepository ddsRepository in ddsRepositories)
      {
        // Runs for every repository, including those with no matching indicator.
        ddsRepository.CommitChanges();

        if (filingIndicatorsDictionary.ContainsKey(ddsRepository.DdsStructure.Table.TableCode))
        {
          IFilingIndicator filingIndicator = filingIndicatorsDictionary[ddsRepository.DdsStructure.Table.TableCode];

          // Example: two rows whose values are all null give flags true and false; no rows gives
          // false and false.
          _filingIndicatorRepository.SetFilingIndicator(new FilingIndicator(
            ddsRepository.Rows.Any(),
            ddsRepository.Rows.Any(y => y.Values.Any(x => x is not null)),
            filingIndicator.Table,
            filingIndicator.Report));

          // Removal leaves only unmatched indicators for the empty pass below.
          filingIndicatorsDictionary.Remove(filingIndicator.Table.TableCode);
        }
      }

      // Empty filing indicators
      foreach (IFilingIndicator emptyFilingIndicator in filingIndicatorsDictionary.Values)
      {
        _filingIndicatorRepository.SetFilingIndicator(new FilingIndicator(false, false, emptyFilingIndicator.Table, emptyFilingIndicator.Report));
      }
    }
  }
}
