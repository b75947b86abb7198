/*
 * Notification step for parsing Arelle output, with identical texts and number 1.
 */
using VELMELIN.RTK.ImportExport.Notifications;

namespace VELMELIN.Particles.Arelle.Steps;

public sealed class ArelleValidationMessagesParsingStep(): Step("Parsing Arelle output messages", "Parsing Arelle output messages", 1);
