/*
 * Contract for checking a report against taxonomy files, optionally under a chosen disclosure
 * system, and for listing selectable systems.
 */
using System.Collections.Generic;
using System.IO;
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.Particles.Arelle;

public interface IArelleValidator : INotificationProvider
{
    IArelleValidationResult Validate(FileInfo report, IEnumerable<FileInfo> taxonomies, IDisclosureSystem? disclosureSystem = null);

    IEnumerable<IDisclosureSystem> GetDisclosureSystems();
}
