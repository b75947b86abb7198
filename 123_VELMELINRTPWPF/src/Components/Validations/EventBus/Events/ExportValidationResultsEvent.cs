using System.Text.RegularExpressions;
using VELMELIN.Particles.Validation.Engine.Repositories;
using VELMELIN.RTK.Validation.RuleParser;
using VELMELIN.RTP.EventBusRepository.Event.Abstract;

namespace VELMELIN.RTP.WPF.Components.Validations.EventBus.Events
{
    /// <summary>
    /// Asks for the failed results of a validation run to be written to a workbook; the regex and
    /// parser are the ones the results grid reads its results with.
    /// </summary>
    public class ExportValidationResultsEvent : IEvent
    {
        public ExportValidationResultsEvent(IValidationResultsRepository validationResultsRepository, Regex variableRegex, IParser parser)
        {
            ValidationResultsRepository = validationResultsRepository;
            VariableRegex = variableRegex;
            Parser = parser;
        }

        public IValidationResultsRepository ValidationResultsRepository { get; }

        public Regex VariableRegex { get; }

        public IParser Parser { get; }
    }
}
