/*
 * Base ETL that writes XBRL facts into DDS repository rows, with subclasses choosing the target
 * repositories and fact columns through GetDdsTargets. For each fact, Execute finds its context
 * through the provider's name-to-UID mapping. For each target, it splits that context against the
 * repository's structure, maps the split to a row, then imports the context and stores the value.
 * A per-run map records which fact filled each cell, so a later fact with a different value for
 * that cell is logged with both facts and skipped. QName facts are stored as resolved member DTOs,
 * and multi-currency cells also receive the number fact's unit as currency.
 */
using System.Diagnostics.CodeAnalysis;
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Repository;
using VELMELIN.Particles.DDS.Structure;
using VELMELIN.Particles.ImportExport.XBRL.Common;
using VELMELIN.Particles.ImportExport.XBRL.Import.Helpers;
using VELMELIN.Particles.ImportExport.XBRL.Model.Context;
using VELMELIN.Particles.ImportExport.XBRL.Model.Facts;
using VELMELIN.Particles.ProgressReporting;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.ImportExport.XBRL.Import.Etls
{
    [SuppressMessage("ReSharper", "TemplateIsNotCompileTimeConstantProblem")]
    public abstract class EtlBase : IEtl
    {
        #region Fields

        private const string ImportingFactProgressMessage = "Importing facts.";

        private readonly IContextSplitter _contextSplitter;
        private readonly IContextRowMapper _contextRowMapper;
        private readonly IContextEtl _contextEtl;
        private readonly IDtoQnameMapper<IMember> _memberDtoQnameMapper;
        private readonly IDtoQnameMapper<ICurrencyMember> _currencyMemberDtoQnameMapper;
        private readonly ILogger _logger;

        #endregion

        #region IEtl implementation

        public abstract IEnumerable<(IDdsRepository ddsRepository, IDdsFactColumn factColumn)> GetDdsTargets(IEnumerable<IDdsRepository> repositories, FactBase fact, Context context);

        #endregion

        #region Constructors

        protected EtlBase(IContextSplitter contextSplitter, IContextRowMapper contextRowMapper, IContextEtl contextEtl, IDtoQnameMapper<IMember> memberDtoQnameMapper, IDtoQnameMapper<ICurrencyMember> currencyMemberDtoQnameMapper, ILogger logger)
        {
            _contextSplitter = contextSplitter;
            _contextRowMapper = contextRowMapper;
            _contextEtl = contextEtl;
            _memberDtoQnameMapper = memberDtoQnameMapper;
            _currencyMemberDtoQnameMapper = currencyMemberDtoQnameMapper;
            _logger = logger;
        }

        #endregion

        #region IEtl implementation

        public void Execute(IEnumerable<IDdsRepository> repositories, IFactProvider factProvider, IContextProvider contextProvider)
        {
            // Keyed by row, then by fact column, holding the first fact written to each cell
            // during this run.
            Dictionary<IDdsRepositoryRow, Dictionary<IDdsColumn, FactBase>> populatedCells = new();

            // The fact sequence is enumerated twice, once here to count and once in the loop
            // below.
            int factsCount = factProvider.Facts.Count();
            int count = 1;

            foreach (FactBase fact in factProvider.Facts)
            {
                // count++ sits inside the factory lambda, so the counter only advances when the
                // progress object is actually built.
                ProgressLogging.LogProgressIfEnabled(_logger, () => new CountProgress(count++, factsCount, Status.Started, ImportingFactProgressMessage), true);

                Context context = contextProvider.Contexts[contextProvider.NameToUIDMapping[fact.ContextId]];
                IEnumerable<(IDdsRepository ddsRepository, IDdsFactColumn factColumn)> ddsTargets = GetDdsTargets(repositories, fact, context);

                foreach ((IDdsRepository ddsRepository, IDdsFactColumn factColumn) in ddsTargets)
                {
                    SplittedContext splittedContext = _contextSplitter.Split(context, ddsRepository.DdsStructure);
                    IDdsRepositoryRow ddsRepositoryRow = _contextRowMapper.GetDdsRepositoryRow(splittedContext, ddsRepository);

                    // Capacity is the number of fact columns in the row's structure, which is the
                    // most cells one row can hold.
                    if (!populatedCells.ContainsKey(ddsRepositoryRow))
                        populatedCells.Add(ddsRepositoryRow, new Dictionary<IDdsColumn, FactBase>(ddsRepositoryRow.DdsRepository.DdsStructure.FactColumns.Count()));

                    object? factValue = GetFactValue(fact);
                    // The != is applied to object-typed values. When it reports a difference from
                    // an existing value, the cell keeps its first value and the new fact is only
                    // reported.
                    if (ddsRepositoryRow[factColumn] != null && ddsRepositoryRow[factColumn] != factValue)
                    {
                        FactBase originalFact = populatedCells[ddsRepositoryRow][factColumn];
                        if (_logger.IsEnabled(LogLevel.Warning))
                            _logger.LogWarning("Duplicated datapoint detected: cell {cellCode} has already been populated with value {ddsValue} from fact {originalFact}({origianlFactContextRef}) with value {originalFactValue}. Fact {fact}({contextRef}) with value {value} will be ignored.", factColumn.Cell.TableCellCode, ddsRepositoryRow[factColumn], originalFact.MetricQName, originalFact.ContextId, originalFact.Value, fact.MetricQName, fact.ContextId, fact.Value);
                    }
                    else
                    {
                        // The context columns are written again each time a cell of the row is
                        // filled.
                        _contextEtl.ImportContext(ddsRepositoryRow, ddsRepository.DdsStructure.ContextColumns, splittedContext);
                        ddsRepositoryRow[factColumn] = factValue;
                        // TryAdd keeps the first fact recorded for the cell if one is already
                        // present.
                        populatedCells[ddsRepositoryRow].TryAdd(factColumn, fact);
                        if (factColumn.Cell.IsMultiCurrency && fact is NumberFact numberFact)
                            ddsRepositoryRow.SetCurrency(factColumn, _currencyMemberDtoQnameMapper.Resolve(numberFact.UnitQName));
                    }
                }

                // ddsTargets is enumerated again here, so a fact with no target produces this
                // warning.
                if (!ddsTargets.Any() && _logger.IsEnabled(LogLevel.Warning))
                    _logger.LogWarning("There is not matching cells for fact {fact} with value {factValue} and contextRef {contextRef}.", fact.MetricQName, fact.Value, fact.ContextId);
            }

            ProgressLogging.LogProgressIfEnabled(_logger, () => new Progress(Status.Completed, ImportingFactProgressMessage));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A QName fact's value is replaced by the member DTO resolved from that QName, while every
        /// other fact passes its raw Value through.
        /// </summary>
        private object? GetFactValue(FactBase fact)
        {
            return fact is QNameFact qnameFact ? _memberDtoQnameMapper.Resolve(qnameFact.Value) : fact.Value;
        }

        #endregion
    }
}
