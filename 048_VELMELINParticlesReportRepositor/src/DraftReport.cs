using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ReportRepository
{

    /// <summary>
    /// Represents a draft report in the VELMELIN system.
    /// </summary>
    public sealed class DraftReport : ReportBase, IDraftReport
    {

        /// <summary>
        /// Null means no instance number yet; once set it never goes back to null.
        /// </summary>
        private int? _instanceId = null;



        /// <summary>
        /// Initializes a new instance of the <see cref="DraftReport"/> class.
        /// </summary>
        /// <param name="module">The module associated with the draft report.</param>
        /// <param name="name">The name of the draft report.</param>
        /// <param name="scheme">The scheme associated with the draft report.</param>
        /// <param name="identifier">The identifier of the draft report.</param>
        /// <param name="date">The date of the draft report.</param>
        /// <param name="currency">The currency used in the draft report.</param>
        public DraftReport(IModule module, string name, string scheme, string identifier, DateTime date, ICurrency currency)
            : base(module, name, scheme, identifier, date, currency)
        { }



        /// <inheritdoc/>
        public override int InstanceId => _instanceId ?? -1;

        /// <inheritdoc/>
        public void SetInstanceId(int instanceId)
        {
            // The number can be set only once, so a second save cannot renumber a draft that is
            // already stored.
            if (_instanceId != null) throw new InvalidOperationException("Instance ID has already been set.");
            _instanceId = instanceId;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Unsaved drafts all hash to -1, so a hash-based collection puts them in one bucket
            // until each is numbered.
            return _instanceId ?? -1;
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Any IDraftReport can match, but a saved Report cannot, because it is not an
            // IDraftReport.
            if (obj is not IDraftReport report) return false;

            // Two drafts match only if both are unsaved or both carry the same number; the number
            // is not compared again below.
            if (GetHashCode() != report.GetHashCode()) return false;

            return Module.Equals(report.Module)
                && Currency.Equals(report.Currency)
                && Name == report.Name
                && Scheme == report.Scheme
                && Identifier == report.Identifier
                && Date == report.Date;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // An unsaved draft shows a text marker instead of -1, so logs can tell it apart from a
            // saved report.
            return $"{_instanceId?.ToString() ?? "Instance ID not set"}: {Name}";
        }

    }

}
