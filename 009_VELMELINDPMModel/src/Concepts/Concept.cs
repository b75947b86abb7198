/*
 * Base for coded concepts that hold dates, labels, owner, release and a code, built by copying
 * another IConcept. The copy constructor takes every value from the source, then carries over its
 * external properties for the known keys.
 */
using VELMELIN.DPM.Model.Interfaces;


namespace VELMELIN.DPM.Model.Concepts;

public abstract class Concept<TCode> : ExternalPropertiesProvider, IConcept<TCode>
{
    protected Concept(IConcept<TCode> concept)
        : this(concept.CreationDate, concept.Labels, concept.Owner, concept.Release, concept.ModifiedOn, concept.ValidFrom, concept.ValidTo, concept.Code)
    {
        // Only keys listed in ExternalPropertyKeys.AllKeys are copied, and a key already set on
        // this instance keeps its own value.
        foreach (var k in ExternalPropertyKeys.AllKeys)
            if (concept.ContainsProperty(k) && !ContainsProperty(k))
                SetExternalProperty(k, concept.GetExternalProperty(k));
    }


    /// <summary>
    /// Stores references as given, so Labels, Owner and Release are the same objects as on the
    /// source concept.
    /// </summary>
    private Concept(DateTime?                creationDate, IEnumerable<ILabel>  labels, IOwner  owner, IRelease  release, DateTime?   modifiedOn, DateTime? validFrom, DateTime? validTo,
                    TCode code)
    {
        CreationDate = creationDate;
        Labels       = labels;
        Owner        = owner;
        Release      = release;
        ModifiedOn   = modifiedOn;
        ValidFrom    = validFrom;
        ValidTo      = validTo;
        Code         = code;
    }


    // IConcept
    public DateTime?            CreationDate { get; }
    public IEnumerable<ILabel>  Labels       { get; }
    public IOwner               Owner        { get; }
    public IRelease             Release      { get; }
    public DateTime?            ModifiedOn   { get; }
    public DateTime?            ValidFrom    { get; }
    public DateTime?            ValidTo      { get; }
    // ICodeProvider<TCode>
    public TCode Code { get; }


    /// <summary>
    /// Code must not be null, or ToString throws.
    /// </summary>
    public override string ToString() =>
        Code!.ToString()!;
}
