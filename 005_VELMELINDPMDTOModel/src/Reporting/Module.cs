/*
 * Builds an immutable transfer object for a reporting module: its code, the codes of its root
 * tables and root table groups, and two schema reference strings. The model-based constructor
 * qualifies every code with the owning taxonomy and framework, which the module alone does not
 * supply, then delegates to the explicit constructor that stores the values.
 */
using VELMELIN.DPM.DTO.Model.Codes.Reporting;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using M = VELMELIN.DPM.Model.Reporting;

namespace VELMELIN.DPM.DTO.Model.Reporting
{
    public sealed class Module
        : CodedConcept<ModuleCode>, IModule
    {
        #region Constructors

        /// <summary>
        /// Framework and taxonomy are passed in so that each table and table group code is built in
        /// the same context as the module code.
        /// </summary>
        public Module(M::IFramework framework,
                      M::ITaxonomy taxonomy,
                      M::IModule module)
            : this(new ModuleCode(module, taxonomy, framework), // moduleCode
                   from x in module.RootTables select new TableCode(x, taxonomy, framework), // rootTableCodes
                   from x in module.RootTableGroups select new TableGroupCode(x, taxonomy, framework), // rootTableGroupCodes
                   module.SchemaRef, // schemaRef
                   module.JsonSchemaRef, // jsonSchemaRef
                   module) { }
            
        public Module(ModuleCode moduleCode,
                      IEnumerable<TableCode> rootTableCodes,
                      IEnumerable<TableGroupCode> rootTableGroupCodes,
                      string schemaRef,
                      string jsonSchemaRef,
                      M::IModule module)
            : base(moduleCode, module)
        {
            // Both sets are filled here by running the deferred queries; they keep no source order
            // and hold each equal code once.
            RootTableCodes = rootTableCodes.ToImmutableHashSet();
            RootTableGroupCodes = rootTableGroupCodes.ToImmutableHashSet();
            SchemaRef = schemaRef;
            JsonSchemaRef = jsonSchemaRef;
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<TableCode> RootTableCodes { get; }

        public IEnumerable<TableGroupCode> RootTableGroupCodes { get; }

        public string SchemaRef { get; }

        public string JsonSchemaRef { get; }

        public ModuleCode ModuleCode => StronglyTypedCode;

        #endregion Properties

    }
}
