using VELMELIN.DPM.DTO.Model.Dictionary.Domains.Members;
using VELMELIN.Particles.DDS.Repository.Exceptions;
using VELMELIN.Particles.DDS.Structure;
using Microsoft.Extensions.Logging;

namespace VELMELIN.Particles.DDS.Repository;

/// <summary>
/// Represents a DDS repository row in memory.
/// </summary>
public class MemoryDdsRepositoryRow : IDdsRepositoryRow
{
    private readonly ILogger _logger;
    private readonly IDictionary<IDdsColumn, object?> _values;
    private readonly IDictionary<IDdsFactColumn, ICurrencyMember?> _currencies;
    private readonly IDdsRepository _ddsRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryDdsRepositoryRow"/> class.
    /// </summary>
    /// <param name="columns">Columns that are supported by this row (every column from structure).</param>
    /// <param name="logger">Logger instance.</param>
    /// <param name="ddsRepository">Repository to which row is attached.</param>
    public MemoryDdsRepositoryRow(IEnumerable<IDdsColumn> columns, ILogger logger, IDdsRepository ddsRepository)
    {
        _logger = logger;
        // Every column from the structure gets an entry up front, so the indexer can tell an
        // unknown column from one whose value is still null.
        _values = new Dictionary<IDdsColumn, object?>(columns.Count());
        // Only fact columns whose cell is multi currency get a currency slot; the capacity is that
        // count, for example 2 of 5 fact columns.
        _currencies = new Dictionary<IDdsFactColumn, ICurrencyMember?>(columns.OfType<IDdsFactColumn>().Count(x => x.Cell.IsMultiCurrency));
        _ddsRepository = ddsRepository;
        foreach (IDdsColumn column in columns)
        {
            _values.Add(column, null);
            // Membership in this dictionary is the only test for currency support, used by both
            // SetCurrency and GetCurrency.
            if (column is IDdsFactColumn { Cell.IsMultiCurrency: true } factColumn)
            {
                _currencies.Add(factColumn, null);
            }
        }
    }
    
    /// <summary>
    /// Gets or sets row value for specific column.
    /// </summary>
    /// <param name="column">Column for which value should be returned.</param>
    public object? this[IDdsColumn column]
    {
        get
        {
            // Reads of a column outside the structure throw rather than return null, since null is
            // a valid stored value.
            if (_values.ContainsKey(column))
            {
                object? rowValue = _values[column];
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Returning row value for column {column}: {value}.", column, rowValue);
                }
                return rowValue;
            }
            throw new ColumnNotFoundException(column);
        }
        set
        {
            if (_values.ContainsKey(column))
            {
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    _logger.LogDebug("Setting row value for column {column}: {value}.", column, value);
                }
                _values[column] = value;
                // Any write marks the row dirty, even if the value is unchanged, until the
                // repository commits.
                IsDirty = true;
            }
            else
            {
                throw new ColumnNotFoundException(column);
            }
        }
    }

    /// <summary>
    /// Gets all row values.
    /// </summary>
    public IEnumerable<object?> Values => _values.Values; 

    /// <summary>
    /// Indicates whether the row is new or was changed after commit in repository.
    /// </summary>
    public bool IsDirty { get; set; }
    
    /// <summary>
    /// Indicates whether the row is deleted.
    /// </summary>
    public bool IsDeleted { get; set; }
    
    /// <summary>
    /// Gets the repository.
    /// </summary>
    public IDdsRepository DdsRepository => _ddsRepository;
    
    /// <summary>
    /// Sets currency value in specific column.
    /// </summary>
    /// <param name="factColumn">Column for which value should be set.</param>
    /// <param name="currencyMember">Currency value that should be set.</param>
    public void SetCurrency(IDdsFactColumn factColumn, ICurrencyMember currencyMember)
    {
        // A column without multi currency support throws here, unlike GetCurrency, which returns
        // null for it.
        if (_currencies.ContainsKey(factColumn))
        {
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Setting row currency for column {column}: {currency}.", factColumn, currencyMember);
            }
            _currencies[factColumn] = currencyMember;
            IsDirty = true;
        }
        else
        {
            throw new ColumnDoesNotSupportMultiCurrencyException(factColumn);
        }
    }
    
    /// <summary>
    /// Gets currency value from specific column.
    /// </summary>
    /// <param name="factColumn">Column for which value should be get.</param>
    /// <returns>Currency value.</returns>
    public ICurrencyMember? GetCurrency(IDdsFactColumn factColumn)
    {
        if (_currencies.ContainsKey(factColumn))
        {
            ICurrencyMember? rowCurrency = _currencies[factColumn];
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                _logger.LogDebug("Returning row currency for column {column}: {currency}.", factColumn, rowCurrency);
            }
            return rowCurrency;
        }
        // Null here means either no currency set yet or a column without multi currency support;
        // callers cannot tell them apart.
        return null;
    }
}
