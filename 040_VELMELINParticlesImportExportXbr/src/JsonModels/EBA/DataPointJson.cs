using System.Collections.Generic;
using System.Text.Json.Serialization;
namespace VELMELIN.Particles.ImportExport.XbrlCsv.Helpers.JsonModels.EBA;

/// <summary>
/// data point: either explicit (metric) or typed (dimension value or module parameter)
/// </summary>
/// <param name="Dimensions">
/// instance of openly reportable dimension, extensible enumeration or typed dimension
/// </param>
public record DataPointJson(
  string Decimals,
  IReadOnlyDictionary<string, string> Dimensions);
