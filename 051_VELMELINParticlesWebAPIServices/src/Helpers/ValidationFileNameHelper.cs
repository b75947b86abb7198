/*
 * Appends reference-indicator tags to a validation output path, placing them before the configured
 * extension when the path ends with it.
 */
using VELMELIN.RTK.Validation.Abstraction.Models;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.WebAPI.Services.Helpers
{
    public sealed class ValidationFileNameHelper
    {
        private readonly string _extension;

        public ValidationFileNameHelper(string extension)
        {
            // Normalises the extension to start with a dot, so "xlsx" and ".xlsx" both become
            // ".xlsx".
            _extension = extension.StartsWith(".") ? extension : $".{extension}";
        }

        public string GetOutputPath(string outputPath, IEnumerable<IReportValidationReferenceIndicator> referenceIndicators)
        {
            // Each indicator becomes key-InstanceID, joined by underscores; a null referenced
            // report leaves the ID empty, so keys A (instance 7) and B (no report) give "A-7_B-".
            var filePostFix = string.Join("_", referenceIndicators.Select(x => $"{x.ReferenceIndicator.Key}-{ x.ReferencedReport?.InstanceID }"));

            if(string.IsNullOrEmpty(filePostFix))
                return outputPath;

            if (outputPath.EndsWith(_extension))
            {
                // With ".xlsx", "out.xlsx" becomes "out_A-7_B-.xlsx"; a path without the extension
                // gets "_A-7_B-" added at its end.
                return outputPath.Replace(_extension, $"_{filePostFix}{_extension}");
            }
            else
            {
                return $"{outputPath}_{filePostFix}";
            }
        }
    }
}
