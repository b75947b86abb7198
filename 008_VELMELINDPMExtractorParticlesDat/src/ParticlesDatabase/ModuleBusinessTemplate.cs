namespace VELMELIN.DPM.Extractor.ParticlesDatabase.ParticlesDatabase;

/// <summary>
/// A row of mModuleBusinessTemplate; each property is named as its column (DatabasePreparer takes the column names from them).
/// </summary>
public class ModuleBusinessTemplate
{
    public int ModuleID { get; set; }
}
