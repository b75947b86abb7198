/*
 * Immutable descriptor for a taxonomy package. The constructor stores each given string unchanged,
 * with the date kept as text and not parsed. It derives Identifier from the URL and version, and
 * Identifier is null when either of them is null or empty.
 */
using System;
using System.Linq;
using System.Text;

namespace VELMELIN.OLDDPM.Model.MetaModel
{
    [Serializable]
    public class TaxonomyPackage
    {
        public TaxonomyPackage(string name, string version, string publisher, string url, string date)
        {
            Identifier = InitiateIdentifier(url, version);
            Name = name;
            Version = version;
            Publisher = publisher;
            URL = url;
            PublicationDate = date;
        }

        public string Identifier { get; }
        public string Name { get; }
        public string Version { get; }
        public string Publisher { get; }
        public string URL { get; }
        public string PublicationDate { get; }

        /// <summary>
        /// Builds url + "/" + version + ".zip", adding the slash only if url lacks a trailing one,
        /// then drops every forbidden character rather than escaping it; for example, url "a/b" and
        /// version "2 0" give "a/b/20.zip".
        /// </summary>
        private string InitiateIdentifier(string url, string version)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(version))
                return null;

            var _url = url.EndsWith("/") ? url : url + "/";
            var uri = _url + version + ".zip";
            var sb = new StringBuilder();
            foreach (var c in uri)
                if (!_xmlAnyUriForbidden.Contains(c))
                    sb.Append(c);

            return sb.ToString();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this array is already filled when
        /// the constructor calls InitiateIdentifier.
        /// </summary>
        private readonly char[] _xmlAnyUriForbidden = { '<', '>', '#', '%', '{', '}', '|', '\\', '^', '`', ' ', '[', ']' };
    }
}
