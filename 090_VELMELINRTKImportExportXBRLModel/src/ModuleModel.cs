/*
 * Immutable record of a module's schema reference, its optional period and the entity name, schema
 * and identifier, all fixed at construction.
 */
using System;

namespace  VELMELIN.RTK.ImportExport.XBRL.Model {
  public class ModuleModel {
    public ModuleModel(string schemaReference, DateTime? period, string entityName, string entitySchema, string entityIdentifier) {
      SchemaReference = schemaReference;
      // Period is nullable and is stored as given.
      Period = period;
      EntityName = entityName;
      EntitySchema = entitySchema;
      EntityIdentifier = entityIdentifier;
    }

    public string SchemaReference { get; }
    public DateTime? Period { get; }
    public string EntityName { get; }
    public string EntitySchema { get; }
    public string EntityIdentifier { get; }
  }
}
