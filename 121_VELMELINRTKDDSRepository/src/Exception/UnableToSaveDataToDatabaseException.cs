/*
 * Exception for a failed save to the database, always with the same message.
 */
using System;

namespace VELMELIN.RTK.DDS.Repository.Exception
{
    public class UnableToSaveDataToDatabaseException : System.Exception
    {
        public UnableToSaveDataToDatabaseException()
            : base("Unable to save changes to database.")
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException, so its cause and stack trace remain
        /// available.
        /// </summary>
        public UnableToSaveDataToDatabaseException(System.Exception e)
            : base("Unable to save changes to database.",e)
        {
        }
    }
}
