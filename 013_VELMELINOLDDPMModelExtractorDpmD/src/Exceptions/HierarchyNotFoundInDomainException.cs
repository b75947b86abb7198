/*
 * Exception for a hierarchy that is not found in a domain; creating it logs the message as an
 * error.
 */
using log4net;
using System;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions
{
    public class HierarchyNotFoundInDomainException : Exception
    {
        public HierarchyNotFoundInDomainException(string msg) : base(msg) => Helpers.Logger.log.Error(msg);
    }
}
