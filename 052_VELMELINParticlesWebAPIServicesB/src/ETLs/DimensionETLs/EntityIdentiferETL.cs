/*
 * Copies each distinct entity identifier and scheme pair from dInstance into Dim_Entity through
 * the dimension base, keying the resulting ID map by one EntityIdentifier per pair.
 */
using System.Data;
using VELMELIN.DAL.Connector;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.ETLs.DimensionETLs
{
    class EntityIdentiferETL : DimensionETLBase<EntityIdentiferETL.EntityIdentifier>
    {
        private const string SELECT_SOURCE_QUERY = "SELECT DISTINCT EntityIdentifier, EntityScheme FROM dInstance;";
        private const string TARGET_INSERT_QUERY = "INSERT INTO Dim_Entity (Entity_Identifier, Entity_Scheme) VALUES(?, ?); SELECT last_insert_rowid();";

        public EntityIdentiferETL() : base(SELECT_SOURCE_QUERY)
        {
        }

        protected override IDbCommand GetInsertCommand(IDatabase targetDatabase, EntityIdentiferETL.EntityIdentifier value)
        {
            return QueryHelper.GetCommand(targetDatabase, TARGET_INSERT_QUERY, value.Identifier, value.Scheme);
        }

        protected override EntityIdentifier GetValue(IDataReader sourceReader)
        {
            // Both columns are read with GetString, so a NULL identifier or scheme in the source
            // makes the read throw.
            return new EntityIdentifier(sourceReader.GetString(0), sourceReader.GetString(1));
        }

        /// <summary>
        /// Holds one identifier and scheme pair. It does not override Equals or GetHashCode, so as
        /// a dictionary key an instance matches only itself, not another instance with equal
        /// strings.
        /// </summary>
        public class EntityIdentifier
        {
            public string Identifier { get; }

            public string Scheme { get; }

            public EntityIdentifier(string identifier, string scheme)
            {
                Identifier = identifier;
                Scheme = scheme;
            }

            public override string ToString()
            {
                return $"{Identifier} {Scheme}";
            }
        }
    }
}
