using System.Collections.Generic;
using System.Text.Json.Serialization;
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

/// <summary>
/// information about the document containing the module
/// </summary>
/// <param name="Namespaces">
/// dictionary that maps prefix to namespace
/// </param>
/// <param name="DocumentType">
/// XBRL document type
/// </param>
/// <param name="Taxonomy">
/// URL of taxonomy
/// </param>
public record ModuleDocumentInfo(
  IReadOnlyDictionary<string, string> Namespaces,
  string DocumentType,
  IEnumerable<string> Taxonomy);
