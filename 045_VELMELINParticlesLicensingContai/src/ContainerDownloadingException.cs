/*
 * Raised when a container download gets an unsuccessful HTTP response. It carries the database
 * that failed and, when given, the error text the REST client reported.
 */
using System;
using VELMELIN.Particles.Licensing.LicenseFile.Models;

namespace VELMELIN.Particles.Licensing.ContainerUtility
{
    public class ContainerDownloadingException : Exception
    {
        /// <summary>
        /// Chains to the single-argument constructor for the message and Database, then adds the
        /// client's error text. Through the other constructor InternalErrorMessage stays null.
        /// </summary>
        public ContainerDownloadingException(IDatabase database, string internalErrorMessage)
            : this(database)
        {
            InternalErrorMessage = internalErrorMessage;
        }

        public ContainerDownloadingException(IDatabase database)
            : base($"Unable to download database {database.Name}, version: {database.Version}, ID: {database.ID}.")
        {
            Database = database;
        }

        public IDatabase Database { get; }

        public string InternalErrorMessage { get; }
    }
}
