/*
 * Exception naming the license file path that could not be read, verified or parsed.
 */
using System;

namespace VELMELIN.Particles.Licensing.LicenseFile.Exceptions
{
  public sealed class UnableToResolveLicense : Exception
  {
    public UnableToResolveLicense(string licenseFilePath, Exception innerExceptin = null) : base($"Unable to resolve license from file {licenseFilePath}", innerExceptin) { }
  }
}
