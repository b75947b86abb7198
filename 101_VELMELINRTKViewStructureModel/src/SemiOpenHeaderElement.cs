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
  /// Header whose value is one member chosen from a hierarchy; the rows store the member's
  /// DatabaseID, not the member itself.
  /// </summary>
  [Serializable]
  public class SemiOpenHeaderElement
    : ContextHeaderElement, ISemiOpenHeaderElement
  {
    private IMemberElement selectedMemberReplacement;

    private IEnumerable<IMemberElement> flatMembers;

    /// <summary>
    /// Copy constructor; the members collection is passed as the same reference, while children go
    /// through a new Address.
    /// </summary>
    public SemiOpenHeaderElement(SemiOpenHeaderElement semiOpenHeaderElementToCopy)
      : this(semiOpenHeaderElementToCopy.Label, semiOpenHeaderElementToCopy.Description, semiOpenHeaderElementToCopy.Code, semiOpenHeaderElementToCopy.IncludeInAddress,
            semiOpenHeaderElementToCopy.FactDataType, new Address(semiOpenHeaderElementToCopy.Children, true), semiOpenHeaderElementToCopy.Orientation, semiOpenHeaderElementToCopy.Members, semiOpenHeaderElementToCopy.DatabaseID)
    {
    }

    public SemiOpenHeaderElement(IReadOnlyDictionary<string, string> labels, IReadOnlyDictionary<string, string> descriptions, string code, bool includeInAddress,
        DataType? factDataType, Address children, HeaderOrientation orientation, IReadOnlyCollection<IMemberElement> members, int dbID)
      : base(labels, descriptions, code, includeInAddress, factDataType, children, orientation, dbID)
    {
      Members = members;

      // Flattened once here, so members are looked up at every depth of the hierarchy, and later
      // changes to Members are not picked up.
      flatMembers = flattenMemberElementHierarchy(Members);
    }

    public IMemberElement SelectedMember
    {
      get
      {

        if (DDSRows.Any() == false || DDSColumn == null)
        {
          Logger.Warn("DDS is null - selected member replacement used");

          return selectedMemberReplacement;
        }

        var selectedMemberValue = DDSRows.First()[DDSColumn.ColumnName];

        // Single throws when no member or more than one member at any depth carries the stored ID.
        return (selectedMemberValue == null) ? null : flatMembers.Single(m => m.DatabaseID == Convert.ToInt32(selectedMemberValue));
      }
      set
      {
        if (DDSRows.Any() == false || DDSColumn == null)
        {
          Logger.Warn("DDS is null - selected member replacement used");

          selectedMemberReplacement = value;
        }
        else
        {
          // Note that here it is the scenario that the user makes a change and the SemiOpenHeaderElement may originate from more than one DDSRow - hence all are updated in this case (where valid)
          foreach (var ddsRow in DDSRows)
          {
            // A null member writes null, which the getter maps back to null.
            ddsRow[DDSColumn.ColumnName] = value?.DatabaseID;
          }
        }

        // Notify any listeners (views)
        InvokePropertyChanged(nameof(SelectedMember));
      }
    }

    public IReadOnlyCollection<IMemberElement> Members { get; }

    public ISemiOpenHeaderElement Copy()
    {
      return new SemiOpenHeaderElement(this);
    }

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
      // The cached hash is kept even after SelectedMember changes, so equality reflects the state
      // when it was first computed.
      if (HashCode.HasValue)
      {
        return HashCode.Value;
      }

      var valuesToHashAsList = new List<dynamic>();

      valuesToHashAsList.Add(base.GetHashCode());

      // The members are sorted (via their hash code in text form) so the order is consistent when comparing - note that if a level of hierarchy is added/removed the hash will change
      valuesToHashAsList.AddRange(Members.Select(m => m.GetHashCode().ToString()).OrderBy(x => x));

      // Note that the selected member may be null
      if (SelectedMember != null)
      {
        // The member's hash is added as a number, unlike the member list, which is added as sorted
        // text.
        valuesToHashAsList.Add(SelectedMember.GetHashCode());
      }

      using (MD5 md5Hash = new MD5CryptoServiceProvider())
      {
        var hashBytes = md5Hash.ComputeHash(Encoding.Default.GetBytes(string.Join("|", valuesToHashAsList)));
        var hashInt = new BigInteger(hashBytes);

        HashCode = hashInt.GetHashCode();
      }

      return HashCode.Value;
    }

    /// <summary>
    /// Depth-first, with each parent placed before its children; a cycle in Children would recurse
    /// without end.
    /// </summary>
    private List<IMemberElement> flattenMemberElementHierarchy(IEnumerable<IMemberElement> membersCollection)
    {
      var flattenedCollection = new List<IMemberElement>();

      foreach (var memberElement in membersCollection)
      {
        flattenedCollection.Add(memberElement);

        if (memberElement.Children.Any() == true)
        {
          flattenedCollection.AddRange(flattenMemberElementHierarchy(memberElement.Children));
        }
      }

      return flattenedCollection;
    }
  }
}
