/*
 * Exposes a report as a sequence of IBFTRow entries, as returned by IBFTService.
 */
using System.Collections.Generic;

namespace VELMELIN.Particles.WebAPI.Services.BFTModels
{
    public interface IBFTReport
    {
        IEnumerable<IBFTRow> BFTRows { get; }
    }
}
