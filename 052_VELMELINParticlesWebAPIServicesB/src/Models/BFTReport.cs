using System.Collections.Generic;
using VELMELIN.Particles.WebAPI.Services.BFTModels;
using Newtonsoft.Json;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.Models
{
    /// <summary>
    /// A Bft report model
    /// </summary>
    internal class BFTReport : IBFTReport
    {
        /// <summary>
        /// Holds the concrete row type so rows can be added, while callers only see them through
        /// the interface.
        /// </summary>
        private readonly List<BFTRow> Rows;
        
        public IEnumerable<IBFTRow> BFTRows => Rows;

        /// <summary>
        /// Initializes a new instance of the <see cref="BFTReport"/> class.
        /// </summary>
        public BFTReport() => Rows = new List<BFTRow>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BFTReport"/> class.
        /// </summary>
        /// <param name="BFTRows">The value of the property <see cref="BFTRows" />.</param>
        [JsonConstructor]
        public BFTReport(List<BFTRow> BFTRows) => Rows = BFTRows;

        /// <summary>
        /// Rows are kept in insertion order and duplicates are not checked.
        /// </summary>
        public void AddBFTRow(BFTRow bftRow) => Rows.Add(bftRow);

        public void AddBFTRows(IEnumerable<BFTRow> bftRows) => Rows.AddRange(bftRows);
    }
}
