using System.Collections.Generic;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.RTK.DDS.MappingUtility
{
    /// <summary>
    /// One entry per table of a report's module, keyed by its structure.
    /// </summary>
    public class DDSMapping : Dictionary<IDDSStructure, IDDSRepository>
    {
    }
}
