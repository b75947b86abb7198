/*
 * Immutable licensed package with an optional date window, an identifier string, a trial flag, a
 * framework and a set of rights. The JSON constructor reads rights as raw objects and keeps only
 * those whose "Name" matches a Right member, so rights with unknown names are dropped without
 * error.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.Particles.Licensing.LicenseFile.Models
{
    public struct Package : IPackage
    {
        /// <summary>
        /// For rights named "ExportCsv", "Foo" and "ReportImport", the result is ExportCsv and
        /// ImportReport: "Foo" fails TryParse and is skipped, and the alias parses to the value it
        /// shares. A missing rights array gives null, not empty.
        /// </summary>
        [JsonConstructor]
        public Package(DateTime? from, DateTime? to, string guid, bool isTrial, Framework? framework, IEnumerable<JObject> rights)
            : this(from, to, guid, isTrial, (IFramework)framework, rights?.Where(x => Enum.TryParse(x.GetValue("Name")
                                                                                                     .ToString(), out Right thisRight))
                                                                           .Select(x => (Right)Enum.Parse(typeof(Right), x.GetValue("Name")
                                                                                                                          .ToString()))
                                                                           .ToList())
        { }

        public Package(DateTime? from, DateTime? to, string guid, bool isTrial, IFramework framework, IEnumerable<Right> rights)
        {
            From = @from;
            To = to;
            GUID = guid;
            IsTrial = isTrial;
            Framework = framework;
            // Unlike the other collections in these models, rights are stored as given, with no
            // fallback to an empty sequence.
            Rights = rights;
        }

        #region IPackage
        public DateTime? From { get; }

        public DateTime? To { get; }

        public string GUID { get; }

        public bool IsTrial { get; }

        public IFramework Framework { get; }

        public IEnumerable<Right> Rights { get; }
        #endregion IPackage
    }
}
