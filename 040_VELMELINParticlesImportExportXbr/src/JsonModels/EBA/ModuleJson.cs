using System.Collections.Generic;

using System.Text.Json.Serialization;
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

/// <summary>
/// module: document information and its tables
/// </summary>
/// <param name="Tables">tables dictionary</param>
public record ModuleJson(
  ModuleDocumentInfo DocumentInfo,
  IReadOnlyDictionary<string, ModuleTable> Tables);
