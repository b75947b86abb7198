namespace VELMELIN.RTK.ImportExport.XBRL.XBRLReportUtility.Exceptions.GetModuleExceptions
{
    using System;

    /// <summary>
    /// Exception which is thrown when module was not found.
    /// </summary>
    public sealed class ModuleNotFoundException : Exception
    {
        internal ModuleNotFoundException(string schemaRef) : base($"Unable to find module for schema reference {schemaRef}")
        {

        }

        internal ModuleNotFoundException(int moduleID) : base($"Model does not contain module with ID {moduleID}.")
        {

        }
    }
}
