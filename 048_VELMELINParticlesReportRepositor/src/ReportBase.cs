using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ReportRepository
{

    /// <summary>
    /// Base implementation of <see cref="IReport"/> interface.
    /// </summary>
    public abstract class ReportBase : IReport
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportBase"/> class.
        /// </summary>
        /// <param name="module">The module associated with the report.</param>
        /// <param name="name">The name of the report.</param>
        /// <param name="scheme">The scheme associated with the report.</param>
        /// <param name="identifier">The identifier of the report.</param>
        /// <param name="date">The date of the report.</param>
        /// <param name="currency">The currency used in the report.</param>
        protected ReportBase(IModule module, string name, string scheme, string identifier, DateTime date, ICurrency currency)
        {
            // The values are stored without checks, so null arguments pass through and surface
            // later, when Equals calls Module.Equals or Currency.Equals.
            Module = module;
            Name = name;
            Scheme = scheme;
            Identifier = identifier;
            // Date is compared with ==, which compares ticks only and ignores the Kind, so two
            // values that differ only in Kind still count as equal.
            Date = date;
            Currency = currency;
        }



        /// <inheritdoc/>
        public abstract int InstanceId { get; }

        /// <inheritdoc/>
        public IModule Module { get; }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public string Scheme { get; }

        /// <inheritdoc/>
        public string Identifier { get; }

        /// <inheritdoc/>
        public DateTime Date { get; }

        /// <inheritdoc/>
        public ICurrency Currency { get; }

    }

}
