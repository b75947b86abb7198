using System.Collections.Generic;

namespace VELMELIN.RTK.Validation.RuleParser.Model
{
    /// <summary>
    /// A reference to table cells: {t:TABLE, x:..., y:..., z:..., ri:..., dv:..., seq:...}.
    /// </summary>
    public interface IVariableNode : IValueNode
    {
        string Table { get; }

        IEnumerable<IVariableAddress> Address { get; }

        string ReferenceIndicator { get; }

        string DefaultValue { get; }

        bool HasCustomDefaultValue { get; }

        bool? IsSequence { get; }
    }
}
