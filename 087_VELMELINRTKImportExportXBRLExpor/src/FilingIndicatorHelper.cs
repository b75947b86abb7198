using VELMELIN.RTK.ImportExport.XBRL.Model;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.FilingIndicatorRepository;

namespace VELMELIN.RTK.ImportExport.XBRL.Exporter
{
	internal class FilingIndicatorHelper
	{
		/// <summary>
		/// Transforms this collection of <see cref="IFilingIndicator"/> into a <see cref="List{FilingIndicator}"/>.
		/// </summary>
		/// <returns>
		/// Returns a <see cref="List{FilingIndicator}"/> containing <see cref="FilingIndicator"/> created from the source
		/// <see cref="IFilingIndicator"/> instances contained in this collection
		/// </returns>
		public IEnumerable<FilingIndicator> TransformFilingIndicators(IEnumerable<IFilingIndicator> filingIndicators)
		{

			// Datapoints that are not reported are dropped before grouping, so a template whose
			// datapoints are all unreported yields no indicator at all.
			ILookup<string, IFilingIndicator> reportedFilingIndicators = filingIndicators.Where(x => x.IsReported).ToLookup(x => x.XBRLFilingIndicator, x => x);

			List<FilingIndicator> filingIndicatorResult = new List<FilingIndicator>();

			//The DPM has a filing indicator per Data Point
			//However, only the unique indicators from the list should be returned
			foreach (IGrouping<string, IFilingIndicator> groupByXbrlFilingIndicator in reportedFilingIndicators)
			{
				// If one group has flags true, true, false, neither check holds and the template
				// is left out of the result entirely.
				bool AllAreTrue = groupByXbrlFilingIndicator.All(x => x.IsFiled == true);
				bool AllAreFalse = groupByXbrlFilingIndicator.All(x => x.IsFiled == false);

				if (!AllAreTrue && !AllAreFalse)
				{
					continue;
				}

				// The id is fixed at -1, and any member can supply the flag because all members
				// agree. For example, an all-filed group yields status 1.
				FilingIndicator item = new FilingIndicator(-1, groupByXbrlFilingIndicator.First().IsFiled ? 1 : 0, groupByXbrlFilingIndicator.First().XBRLFilingIndicator);

				filingIndicatorResult.Add(item);
			}

			return filingIndicatorResult;
		}
	}
}
