using VELMELIN.DPM.DTO.Model.Reporting;
using VELMELIN.DPM.DTO.Repository;

namespace VELMELIN.Particles.ReportRepository
{

    /// <summary>
    /// Represents a report in the VELMELIN system.<br />
    /// This interface defines the properties of a report, including its unique identifier, module, name, scheme, identifier, date, and currency.<br />
    /// Each report has a unique instance ID that identifies it within the VELMELIN system.
    /// </summary>
    public interface IReport
    {

        /// <summary>
        /// The unique identifier for the report instance.
        /// </summary>
        int InstanceId { get; }

        /// <summary>
        /// The module associated with the report.
        /// </summary>
        IModule Module { get; }

        /// <summary>
        /// The name of the report.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The scheme associated with the report.
        /// </summary>
        string Scheme { get; }

        /// <summary>
        /// The identifier of the report.
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// The date of the report.
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// The currency used in the report.
        /// </summary>
        ICurrency Currency { get; }

    }

}
