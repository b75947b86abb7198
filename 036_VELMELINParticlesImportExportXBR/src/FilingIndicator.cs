namespace VELMELIN.Particles.ImportExport.XBRL.Model;

/// <summary>
/// A record that represents the DPM Filing Indicators
/// </summary>
public sealed record FilingIndicator
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FilingIndicator"/> class.
    /// </summary>
    /// <param name="businessTemplateID">The business template identifier.</param>
    /// <param name="filed">If set to <c>true</c> [filed].</param>
    public FilingIndicator(int businessTemplateID, bool filed)
    {
        // Only the ID and flag are set here. The code keeps its empty-string initializer unless
        // the three-argument constructor, which runs this one first, assigns it afterwards.
        this.BusinessTemplateID = businessTemplateID;
        // Record equality compares all three properties, so indicators with the same ID and flag
        // but different codes are not equal.
        this.Filed = filed;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FilingIndicator"/> class.
    /// </summary>
    /// <param name="businessTemplateID">The business template identifier.</param>
    /// <param name="filed">If set to <c>true</c> [filed].</param>
    /// <param name="businessTemplateCode">The business template code.</param>
    public FilingIndicator(int businessTemplateID, bool filed, string businessTemplateCode)
        : this(businessTemplateID, filed) => this.BusinessTemplateCode = businessTemplateCode;

    /// <summary>
    /// Gets the business template code.
    /// </summary>
    public string BusinessTemplateCode { get; } = string.Empty;

    /// <summary>
    /// Gets the business template identifier.
    /// </summary>
    public int BusinessTemplateID { get; }

    /// <summary>
    /// Gets a value indicating whether the business template is filed.
    /// </summary>
    public bool Filed { get; }
}
