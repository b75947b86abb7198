using VELMELIN.DAL.Connector;
using VELMELIN.RTK.Validation.Abstraction.Models;
using VELMELIN.RTK.Validation.Abstraction.Repositories;
using VELMELIN.RTK.Validation.Abstraction.Validators;
using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.Implementation.Validators
{
    /// <summary>
    /// Class responsible for validation related to a certain table
    /// </summary>
    public class TableValidator : Validator, ITableValidator
    {
        /// <summary>
        /// Narrows the rule set to one table within the module. Apart from rule selection, this
        /// validator behaves the same as the report-wide one.
        /// </summary>
        private readonly string _tableCode;
        private readonly string _moduleCode;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="moduleCode"></param>
        /// <param name="tableCode"></param>
        /// <param name="instanceID"></param>
        /// <param name="database"></param>
        public TableValidator(string moduleCode, string tableCode, int instanceID, IDatabase database)
            : base(instanceID, database)
        {
            _tableCode = tableCode;
            _moduleCode = moduleCode;
        }

        /// <summary>
        /// Get validation rules to execute
        /// </summary>
        /// <param name="validationRuleRepository"></param>
        /// <returns></returns>
        protected override IEnumerable<IValidationRule> GetValidationRulesToExecute(IValidationRulesRepository validationRuleRepository)
        {
            // Arguments go in the order module, table, instance. The base class still drops rules
            // whose IsEnabled is false, and the results cover only the rules returned here.
            return validationRuleRepository.GetValidationRules(_moduleCode, _tableCode, _instanceID);
        }
    }
}
