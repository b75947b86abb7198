/*
 * Declares the contract for loading a report's facts, given its ID, the report itself, dimension
 * mappings, structure-to-repository mapping, source and target databases, and a currency string.
 */
using System.Collections.Generic;
using VELMELIN.DAL.Connector;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ReportETLs;
using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.DDS.Structure.Model;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.FactETLs
{
    internal interface IFactETL
    {
        void LoadFacts(int reportID, Report report, DimensionMappingHelper dimensionMappingHelper,
            IReadOnlyDictionary<IDDSStructure, IDDSRepository> ddsMapping, IDatabase sourceDatabase,
            IDatabase targetDatabase, string currency);
    }
}
