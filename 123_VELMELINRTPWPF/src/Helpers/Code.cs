/*
 * Holds the ten strings that identify a table code: owner, code and release for framework,
 * taxonomy and table, plus the taxonomy version. They are copied from a FraTaxCode or passed in
 * one by one. Equality is based on a hash. GetHashCode joins all ten fields with "|" and takes the
 * first four bytes of their MD5 digest, and Equals compares that value with the other ICode's
 * GetHashCode.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.ViewStructure;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTP.WPF.Helpers;

[Serializable]
internal class Code : ICode
{
    public Code(FraTaxCode tableCode)
    {
        FrameworkCode = tableCode.FrameworkCode;
        FrameworkOwner = tableCode.FrameworkOwner;
        // The table fields come from the source's concept fields, and TableRelease comes from its
        // plain Release.
        TableCode = tableCode.ConceptCode;
        TableOwner = tableCode.ConceptOwner;
        TaxonomyCode = tableCode.TaxonomyCode;
        TaxonomyOwner = tableCode.TaxonomyOwner;
        TaxonomyVersion = tableCode.TaxonomyVersion;
        FrameworkRelease = tableCode.FrameworkRelease;
        TaxonomyRelease = tableCode.TaxonomyRelease;
        TableRelease = tableCode.Release;
    }

    public Code(string fraOwner,
        string fraCode,
        string fraRelease,
        string taxOwner,
        string taxCode,
        string taxVersion,
        string taxRelease,
        string tabOwner,
        string tabCode,
        string tabRelease)
    {
        FrameworkOwner = fraOwner;
        FrameworkCode = fraCode;
        TaxonomyOwner = taxOwner;
        TaxonomyCode = taxCode;
        TaxonomyVersion = taxVersion;
        TableOwner = tabOwner;
        TableCode = tabCode;
        TableRelease = tabRelease;
        FrameworkRelease = fraRelease;
        TaxonomyRelease = taxRelease;
    }

    public string FrameworkCode { get; private set; }

    public string FrameworkOwner { get; private set; }

    public string TableCode { get; private set; }

    public string TableOwner { get; private set; }

    public string TaxonomyCode { get; private set; }

    public string TaxonomyOwner { get; private set; }

    public string TaxonomyVersion { get; private set; }

    public string FrameworkRelease { get; private set; }

    public string TaxonomyRelease { get; private set; }

    public string TableRelease { get; private set; }

    public override bool Equals(object obj)
    {
        // Any ICode whose own GetHashCode returns the same number counts as equal, whatever its
        // field values.
        if (obj == null || !(obj is ICode))
        {
            return false;
        }

        return (obj as ICode).GetHashCode() == GetHashCode();
    }

    public override int GetHashCode()
    {
        using var md5Hash = new MD5CryptoServiceProvider();
        // string.Join writes a null field as an empty string, so null and "" give the same hash.
        // The field order here must stay fixed for hashes to match across instances.
        var hash = md5Hash.ComputeHash(Encoding.Default.GetBytes(string.Join("|", FrameworkCode, FrameworkOwner, FrameworkRelease, TableCode, TableOwner, TableRelease, TaxonomyCode, TaxonomyOwner, TaxonomyVersion, TaxonomyRelease)));

        // BitConverter reads the four bytes in the machine's byte order.
        return BitConverter.ToInt32(hash.Take(4).ToArray(), 0);
    }
}
