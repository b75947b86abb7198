using System;
using VELMELIN.RTK.DPM.DTO.Model;

namespace VELMELIN.RTK.ReportRepository
{
    /// <summary>
    /// One report (instance) of a container: its module, entity and reference date.
    /// </summary>
    public interface IReport
    {
        int InstanceID { get; }

        IModule Module { get; }

        string Name { get; }

        string Scheme { get; }

        string Identifier { get; }

        DateTime Date { get; }

        string Currency { get; }
    }
}
