using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ReportRepository
{

    /// <summary>
    /// Represents a report in the VELMELIN system.
    /// </summary>
    public sealed class Report : ReportBase, IReport
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Report"/> class.
        /// </summary>
        /// <param name="instanceId">The unique identifier of the report instance.</param>
        /// <param name="module">The module associated with the report.</param>
        /// <param name="name">The name of the report.</param>
        /// <param name="scheme">The scheme associated with the report.</param>
        /// <param name="identifier">The identifier of the report.</param>
        /// <param name="date">The date of the report.</param>
        /// <param name="currency">The currency used in the report.</param>
        public Report(int instanceId, IModule module, string name, string scheme, string identifier, DateTime date, ICurrency currency)
            : base(module, name, scheme, identifier, date, currency)
        {
            // The value is stored as given; the constructor does not check it against the -1 a
            // draft reports before it is saved.
            InstanceId = instanceId;
        }



        /// <inheritdoc/>
        public override int InstanceId { get; }



        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The hash is the instance ID alone, so equal reports hash alike, and every report
            // with the same ID shares a hash bucket.
            return InstanceId;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Any IReport can compare equal here, including a draft whose number has been set to
            // the same ID.
            if (obj is not IReport report) return false;

            // This cheap check rejects most mismatches before the field comparison; it relies on
            // the other side hashing to its own instance ID.
            if (GetHashCode() != report.GetHashCode()) return false;

            return InstanceId == report.InstanceId
                && Module.Equals(report.Module)
                && Currency.Equals(report.Currency)
                && Name == report.Name
                && Scheme == report.Scheme
                && Identifier == report.Identifier
                && Date == report.Date;

        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return $"{InstanceId}: {Name}";
        }

    }

}
