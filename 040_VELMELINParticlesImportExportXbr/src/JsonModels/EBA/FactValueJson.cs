using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

/// <summary>
/// fact value: explicit metric (i.e. monetary item)
/// </summary>
/// <param name="Dimensions">
/// explicit dimension
/// </param>
public record FactValueJson(
  IReadOnlyDictionary<string, string> Dimensions);
