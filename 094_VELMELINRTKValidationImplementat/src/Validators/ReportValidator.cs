using VELMELIN.DAL.Connector;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Abstraction.Validators;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Implementation.Validators
{
    /// <summary>
    /// Class responsible for validation related to a report
    /// </summary>
    public class ReportValidator : Validator, IReportValidator
    {
        /// <summary>
        /// Module whose rules are run. Together with the instance ID it selects every rule of the
        /// module rather than one table's rules.
        /// </summary>
        private readonly string _moduleCode;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="moduleCode"></param>
        /// <param name="instanceID"></param>
        /// <param name="database"></param>
        public ReportValidator(string moduleCode, int instanceID, IDatabase database)
            : base(instanceID, database)
        {
            _moduleCode = moduleCode;
        }

        /// <summary>
        /// Get validation rules to execute
        /// </summary>
        /// <param name="validationRuleRepository"></param>
        /// <returns></returns>
        protected override IEnumerable<IValidationRule> GetValidationRulesToExecute(IValidationRulesRepository validationRuleRepository)
        {
            // The instance ID is passed too, so the rule set may differ per report instance.
            // Disabled rules are dropped later by the base class.
            return validationRuleRepository.GetValidationRules(_moduleCode, _instanceID);
        }
    }
}
