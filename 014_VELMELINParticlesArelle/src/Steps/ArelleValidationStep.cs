/*
 * Notification step for running Arelle validation, with identical texts and number 0.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.Particles.Arelle.Steps;

public sealed class ArelleValidationStep() : Step("Validating XBRL report with Arelle", "Validating XBRL report with Arelle", 0);
