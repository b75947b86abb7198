/*
 * Bundles the value-to-ID maps produced by the date, entity, module and table dimension loads, so
 * fact loaders can resolve the foreign keys of each fact from one object. It only holds the maps
 * it is given and adds no lookup logic of its own.
 */
using System;
using System.Collections.Generic;
using VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.ETLHelpers
{
    class DimensionMappingHelper
    {
        public DimensionMappingHelper(IReadOnlyDictionary<DateTime, int> dates,
            IReadOnlyDictionary<EntityIdentiferETL.EntityIdentifier, int> entityIdentifiers,
            IReadOnlyDictionary<ModuleETL.Module, int> modules,
            IReadOnlyDictionary<TableETL.Table, int> tables)
        {
            Dates = dates;
            EntityIdentifiers = entityIdentifiers;
            Modules = modules;
            Tables = tables;
        }

        public IReadOnlyDictionary<DateTime, int> Dates { get; }
        public IReadOnlyDictionary<EntityIdentiferETL.EntityIdentifier, int> EntityIdentifiers { get; }
        public IReadOnlyDictionary<ModuleETL.Module, int> Modules { get; }
        public IReadOnlyDictionary<TableETL.Table, int> Tables { get; }
    }
}
