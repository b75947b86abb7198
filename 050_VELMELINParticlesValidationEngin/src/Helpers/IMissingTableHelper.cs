using System.Data;

namespace VELMELIN.Particles.Validation.Engine.Helpers
{
    /// <summary>
    /// Creates the cross-report tables that an older validation database lacks.
    /// </summary>
    public interface IMissingTableHelper
    {
        void CreateInstanceReferenceIndicatorTable(IDbConnection database);

        void CreateReferenceIndicatorTable(IDbConnection database);

        void CreateValidationReferenceIndicatorTable(IDbConnection database);
    }
}
