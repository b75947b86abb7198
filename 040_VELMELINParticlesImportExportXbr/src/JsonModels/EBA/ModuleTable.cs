using System.Text.Json.Serialization;
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

/// <summary>
/// table info
/// </summary>
/// <param name="Template">template code</param>
/// <param name="Url">table path [URI-reference]</param>
public sealed record ModuleTable(
  string Template,
  string Url);
