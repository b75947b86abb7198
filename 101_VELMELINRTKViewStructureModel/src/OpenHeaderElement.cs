using VELMELIN.RTK.DDS.Repository;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VELMELIN.RTK.ViewStructure.Model
{
  /// <summary>
  /// Free-entry header whose value lives in the backing rows when they exist, otherwise in a local
  /// replacement field; equality is by content hash.
  /// </summary>
  [Serializable]
  public class OpenHeaderElement
    : ContextHeaderElement, IOpenHeaderElement
  {
    private object valueReplacement;

    /// <summary>
    /// Copy constructor; children are passed through a new Address built with the true flag, while
    /// the remaining fields are passed as they stand.
    /// </summary>
    public OpenHeaderElement(OpenHeaderElement openHeaderElementToCopy)
      : this(openHeaderElementToCopy.Label, openHeaderElementToCopy.Description, openHeaderElementToCopy.Code, openHeaderElementToCopy.IncludeInAddress,
            openHeaderElementToCopy.FactDataType, new Address(openHeaderElementToCopy.Children, true), openHeaderElementToCopy.Orientation,
            openHeaderElementToCopy.DimensionOwner, openHeaderElementToCopy.DimensionCode, openHeaderElementToCopy.DimensionDataType, openHeaderElementToCopy.DimensionID,
            openHeaderElementToCopy.DomainOwner, openHeaderElementToCopy.DomainCode, openHeaderElementToCopy.DomainID, openHeaderElementToCopy.DatabaseID)
    {
    }

    public OpenHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress,
        DataType? factDataType, Address children, HeaderOrientation orientation, string dimensionOwner, string dimensionCode, DataType dimensionDataType, int dimensionID,
        string domainOwner, string domainCode, int domainID, int dbID)
      : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, dbID)
    {
      DimensionOwner = dimensionOwner;
      DimensionCode = dimensionCode;
      DimensionDataType = dimensionDataType;
      DimensionID = dimensionID;
      DomainOwner = domainOwner;
      DomainCode = domainCode;
      DomainID = domainID;
    }

    public dynamic Value
    {
      get
      {
        // With no rows or no column the local replacement is read, so a value set before rows are
        // bound stays visible only until rows appear.
        if (DDSRows.Any() == false || DDSColumn == null)
        {
          Logger.Warn("DDS is null - value replacement used");

          return valueReplacement;
        }

        // Note that it is expected that the OpenHeaderElement represents a fact in a single row and so only the first row is queried
        return DDSRows.First()[DDSColumn.ColumnName];
      }
      set
      {
        if (DDSRows.Any() == false || DDSColumn == null)
        {
          Logger.Warn("DDS is null - value replacement used");

          // Kept only locally; it is not pushed into rows bound later.
          valueReplacement = value;
        }
        else
        {
          // Note that here it is the scenario that the user makes a change and the OpenHeaderElement may originate from more than one DDSRow - hence all are updated in this case (where valid)
          foreach (var ddsRow in DDSRows)
          {
            ddsRow[DDSColumn.ColumnName] = value;
          }
        }

        // Notify any listers (views)
        InvokePropertyChanged(nameof(Value));
      }
    }

    public string DimensionOwner { get; }
    public string DimensionCode { get; }
    public int DimensionID { get; }
    public string DomainOwner { get; }
    public string DomainCode { get; }
    public int DomainID { get; }

    public DataType DimensionDataType { get; }

    public override bool Equals(object obj)
    {
      if (obj == null || GetType() != obj.GetType())
      {
        return false;
      }

      // This is necessary to ensure the value, which may have originally been generated from the DDS, is used when evaluating equality
      return GetHashCode() == obj.GetHashCode();
    }

    public override int GetHashCode()
    {
      // The hash is computed once and cached, so later changes to Value do not alter it or the
      // result of Equals.
      if (HashCode.HasValue)
      {
        return HashCode.Value;
      }

      var valuesToHashAsList = new List<dynamic>();

      // The base hash comes first so context fields count; each part is joined with "|" before
      // hashing.
      valuesToHashAsList.Add(base.GetHashCode());
      valuesToHashAsList.Add(DimensionOwner);
      valuesToHashAsList.Add(DimensionCode);
      valuesToHashAsList.Add(DomainOwner);
      valuesToHashAsList.Add(DomainCode);

      // Note that the value may be null
      if (Value != null)
      {
        // Value is dynamic, so its text form is hashed; a null value adds nothing, making null and
        // an absent value hash the same.
        valuesToHashAsList.Add(Value.ToString());
      }

      using (MD5 md5Hash = new MD5CryptoServiceProvider())
      {
        var hashBytes = md5Hash.ComputeHash(Encoding.Default.GetBytes(string.Join("|", valuesToHashAsList)));
        // The 16 MD5 bytes are read as a BigInteger and folded to an int, so distinct contents can
        // still collide.
        var hashInt = new BigInteger(hashBytes);

        HashCode = hashInt.GetHashCode();
      }

      return HashCode.Value;
    }

    public override string ToString()
    {
      // Null shows as an empty string.
      return (Value != null) ? Value.ToString() : string.Empty;
    }

    public IOpenHeaderElement Copy()
    {
      return new OpenHeaderElement(this);
    }
  }
}
