using System.Collections.Generic;

namespace VELMELIN.OLDDPM.Model
{
    /// <summary>
    /// Class that implements the ValidationRule concept.
    /// </summary>
    public class ValidationRule : Concept
    {
        /// <summary>
        /// Property that returns an IEnumerable<Label> containing the error and warning messages in the concept.
        /// </summary>
        public IEnumerable<Label> ErrorMessages { get; set; }

        /// <summary>
        /// Property that returns a string containing the Logical Expression defining the Formula inherent to the Validation Rule.
        /// </summary>
        public string Formula { get; set; }

        /// <summary>
        /// Property that returns a string indicating if the Validation Rule applies to only specific Modules or Tables.
        /// </summary>
        public string Scope { get; set; }

        /// <summary>
        /// Property that contains a string including all Validation Rule Filters. Normally Open and Semi-Open Axes that appear in the Validation Rule if these axes have been included in those of the Secondary Open and Semi-Open Axes.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Property that from the <see cref="Formula"/> and combined with the set of <see cref="Filter"/> determines a join of Module Primary and Secondary Open and Semi-Open axes that from the combinatorial of a specifc Module explodes the validation rule as many times as would be required to cover all possible combinations of tables to which the Validation Rule applies. 
        /// </summary>
        public string Join { get; set; }

        /// <summary>
        /// Property returning the boolean value indicating if a tolerance range in defined. Default is false.
        /// </summary>
        public bool UseIntervalArithmetics { get; set; }

        /// <summary>
        /// Property that contains its boolean value being true or false depending on whether the Validation Rule has to be included in the set of validation rules included in the XBRL taxonomy.
        /// </summary>
        public bool IncludeInXBRL { get; set; }

        /// <summary>
        /// List of Module Severity pairs which are used to define the Severity (Error or Warning) of the Validation Rule if the Module in the pair is the one being tested.
        /// </summary>
        public List<ModuleSeverity> ModuleSeverities { get; set; }

        /// <summary>
        /// Property returning (true or false) whether the the logical formula includes at least two Pivot Variables.
        /// </summary>
        public bool IncludePivotVariable { get; set; }

        /// <summary>
        /// Projects the custom acceptance range of a validation rule.
        /// </summary>
        public string CustomMargin { get; set; }

        /// <summary>
        /// Denotes the Enum of the Validation rule severity.
        /// </summary>
        public enum RuleSeverity
        {
            /// <summary>
            /// Error is the zero value, so a ModuleSeverity whose Severity is never set counts as
            /// Error.
            /// </summary>
            Error = 0,
            Warning = 1
        }

        /// <summary>
        /// Defines a pair of Module(s) and Severity of the test-case.
        /// </summary>
        public class ModuleSeverity
        {
            /// <summary>
            /// Pairs a module with the severity used when that module is tested.
            /// </summary>
            public Module Module { get; set; }
            public RuleSeverity Severity { get; set; }
        }

        /// <summary>
        /// Dictionary of Validation Rule Variable Labels declared in association with a given Validation Rule
        /// </summary>
        public IReadOnlyDictionary<string, string> VariableLabels { get; set; }

        /// <summary>
        /// Flag that determines whether this instance of Validation Rule Data Type is intended to be used or not..
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
