/*
 * Declares one lookup, GetLabel, which implementers provide to map an integer ID to a label
 * string.
 */
using System.Collections.Concurrent;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.FactETLs;
using Newtonsoft.Json;
using VELMELIN.RTK.DDS.Structure;
using Newtonsoft.Json.Serialization;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.Helpers
{
    public interface IMemberMappingProvider
    {
        string GetLabel(int id);
    }
}
