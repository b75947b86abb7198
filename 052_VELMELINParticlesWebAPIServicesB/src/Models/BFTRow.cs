namespace VELMELIN.Particles.WebAPI.Services.BFTService.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VELMELIN.Particles.WebAPI.Services.BFTModels;

    using Newtonsoft.Json;

    /// <summary>
    /// A default implementation of IBFTRow
    /// </summary>
    internal class BFTRow : IBFTRow
    {
        /// <summary>
        /// Keyed by level number, so adding the same level twice throws.
        /// </summary>
        private readonly Dictionary<int, string> YLevelLabel;
        private readonly Dictionary<int, string> XLevelLabel;

        /// <summary>
        /// Keyed by concept instance, so two separate concept objects with equal label and code are
        /// still distinct keys.
        /// </summary>
        private readonly Dictionary<IDimensionConcept, object> DimensionConceptsValues;

        /// <summary>
        /// Gets or sets the value of the property dynamic <see cref="Value" />.
        /// </summary>
        public dynamic Value { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="Date" />.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="Quarter" />.
        /// </summary>
        public int Quarter { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="Year" />.
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="Month" />.
        /// </summary>
        public int Month { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="Day" />.
        /// </summary>
        public int Day { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="TableGroup" />.
        /// </summary>
        public string TableGroup { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="TableName" />.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// TableCode holds the table name column and TableName holds the table label when rows are
        /// read back from the database.
        /// </summary>
        public string TableCode { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="RowCode" />.
        /// </summary>
        public string RowCode { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="ColumnCode" />.
        /// </summary>
        public string ColumnCode { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="PageCode" />.
        /// </summary>
        public string PageCode { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="ReportName" />.
        /// </summary>
        public string ReportName { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="ModuleCode" />.
        /// </summary>
        public string ModuleCode { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="ModuleLabel" />.
        /// </summary>
        public string ModuleLabel { get; set; }

        /// <summary>
        /// Gets the value of the property <see cref="YLevel" />.
        /// </summary>
        public IReadOnlyDictionary<int, string> YLevel => YLevelLabel;

        /// <summary>
        /// Gets the value of the property <see cref="XLevel" />.
        /// </summary>
        public IReadOnlyDictionary<int, string> XLevel => XLevelLabel;

        /// <summary>
        /// Gets the value of the property <see cref="DimensionConcepts" />.
        /// </summary>
        public IEnumerable<KeyValuePair<IDimensionConcept, object>> DimensionConcepts => this.DimensionConceptsValues.ToList();

        /// <summary>
        /// Gets or sets the value of the property <see cref="Scheme" />.
        /// </summary>
        public string Scheme { get; set; }

        /// <summary>
        /// Gets or sets the value of the property <see cref="Identifier" />.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Read back as the string form of the stored value, so an empty database value becomes an
        /// empty string here.
        /// </summary>
        public string Unit { get; set; }
    
        /// <summary>
        /// Null when the stored Decimal column is empty, which is distinct from zero.
        /// </summary>
        public int? Decimal { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BFTRow"/> class.
        /// </summary>
        public BFTRow()
        {
            // All three collections start empty so the Add methods can be called straight after
            // construction.
            this.YLevelLabel = new Dictionary<int, string>();
            this.XLevelLabel = new Dictionary<int, string>();
            this.DimensionConceptsValues = new Dictionary<IDimensionConcept, object>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BFTRow"/> class.
        /// </summary>
        /// <param name="value">The value of the property dynamic <see cref="Value" />.</param>
        /// <param name="date">The value of the property <see cref="Date" />.</param>
        /// <param name="quarter">The value of the property <see cref="Quarter" />.</param>
        /// <param name="year">The value of the property <see cref="Year" />.</param>
        /// <param name="month">The value of the property <see cref="Month" />.</param>
        /// <param name="day">The value of the property <see cref="Day" />.</param>
        /// <param name="tableGroup">The value of the property <see cref="TableGroup" />.</param>
        /// <param name="tableName">The value of the property <see cref="TableName" />.</param>
        /// <param name="rowCode">The value of the property <see cref="RowCode" />.</param>
        /// <param name="columnCode">The value of the property <see cref="ColumnCode" />.</param>
        /// <param name="pageCode">The value of the property <see cref="PageCode" />.</param>
        /// <param name="reportName">The value of the property <see cref="ReportName" />.</param>
        /// <param name="moduleCode">The value of the property <see cref="ModuleCode" />.</param>
        /// <param name="moduleLabel">The value of the property <see cref="ModuleLabel" />.</param>
        /// <param name="yLevel">The value of the property <see cref="YLevel" />.</param>
        /// <param name="xLevel">The value of the property <see cref="XLevel" />.</param>
        /// <param name="dimensionConcepts">The value of the property <see cref="DimensionConcepts" />.</param>
        [JsonConstructor]
        public BFTRow(
            dynamic value,
            DateTime date,
            int quarter,
            int year,
            int month,
            int day,
            string tableGroup,
            string tableName,
            string rowCode,
            string columnCode,
            string pageCode,
            string reportName,
            string moduleCode,
            string moduleLabel,
            Dictionary<int, string> yLevel,
            Dictionary<int, string> xLevel,
            IEnumerable<KeyValuePair<DimensionConcept, dynamic>> dimensionConcepts,
            string scheme,
            string identifier,
            string unit,
            int? @decimal,
            string tableCode)
        {
            this.Value = value;
            this.Date = date;
            this.Quarter = quarter;
            this.Year = year;
            this.Month = month;
            this.Day = day;
            this.TableGroup = tableGroup;
            this.TableName = tableName;
            this.TableCode = tableCode;
            this.RowCode = rowCode;
            this.ColumnCode = columnCode;
            this.PageCode = pageCode;
            this.ReportName = reportName;
            this.ModuleCode = moduleCode;
            this.ModuleLabel = moduleLabel;
            // The label dictionaries are taken as passed, so a null argument leaves YLevel or
            // XLevel null and a later AddYLevel or AddXLevel throws.
            this.YLevelLabel = yLevel;
            this.XLevelLabel = xLevel;
            // Casts the concrete deserialized concepts to the interface key; a null sequence
            // throws and a repeated concept throws on the duplicate key.
            this.DimensionConceptsValues = dimensionConcepts.ToDictionary(x => (IDimensionConcept)x.Key, x => (object)x.Value);
            this.Scheme = scheme;
            this.Identifier = identifier;
            this.Unit = unit;
            this.Decimal = @decimal;
        }

        /// <summary>
        /// Adds a value to the <see cref="YLevel"/> dictionary.
        /// </summary>
        /// <param name="lvl">Index of the level from top to bottom starting at 1.</param>
        /// <param name="value">Label that is going to be concatenate based on the lvl.</param>
        public void AddYLevel(int lvl, string value) => this.YLevelLabel.Add(lvl, value);

        /// <summary>
        /// Adds a value to the <see cref="XLevel"/> dictionary.
        /// </summary>
        /// <param name="lvl">Index of the level from top to bottom starting at 1.</param>
        /// <param name="value">Label that is going to be concatenate based on the lvl.</param>
        public void AddXLevel(int lvl, string value) => this.XLevelLabel.Add(lvl, value);

        /// <summary>
        /// Adds a value to the <see cref="DimensionConcepts"/> dictionary.
        /// </summary>
        /// <param name="concept">Import context concept.</param>
        /// <param name="value">Dimension concepts value.</param>
        public void AddDimensionConcept(IDimensionConcept concept, dynamic value) => this.DimensionConceptsValues.Add(concept, value);
    }
}
