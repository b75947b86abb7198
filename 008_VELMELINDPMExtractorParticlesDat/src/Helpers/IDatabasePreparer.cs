/*
 * Exposes a single Prepare call that takes no arguments and returns nothing.
 */
namespace VELMELIN.DPM.Extractor.ParticlesDatabase.Helpers;

public interface IDatabasePreparer
{
    void Prepare();
}
