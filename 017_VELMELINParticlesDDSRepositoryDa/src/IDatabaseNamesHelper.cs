/*
 * Contract for finding a DDS structure's context table name and the database column behind a
 * structure column.
 */
using VELMELIN.Particles.DDS.Structure;

namespace VELMELIN.Particles.DDS.Repository.Database;

public interface IDatabaseNamesHelper
{
    string GetContextTableName(IDdsStructure ddsStructure);
    
    DatabaseTableColumn GetDatabaseTableColumn(IDdsStructure ddsStructure, IDdsColumn ddsColumn);
}
