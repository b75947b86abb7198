/*
 * Holds an entity identifier value and its scheme as a settable pair, built by the import helpers
 * from data read out of a file.
 */
using VELMELIN.RTP.Settings.Models;

namespace VELMELIN.RTK.WPF.ImportExport.Models.Import
{
    internal class EntityIdentifier : IEntityIdentifier
    {
        public string Identifier { get; set; }

        public string Scheme { get; set; }

        public EntityIdentifier(string identifier, string scheme)
        {
            Identifier = identifier;
            Scheme = scheme;
        }
    }
}
