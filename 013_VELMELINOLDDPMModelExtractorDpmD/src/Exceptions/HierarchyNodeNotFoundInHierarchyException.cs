/*
 * Exception for a hierarchy node that is not found; creating it logs the message as an error.
 */
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;
using System;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions
{
    public class HierarchyNodeNotFoundInHierarchyException : Exception
    {
        public HierarchyNodeNotFoundInHierarchyException(string msg) : base(msg) => Logger.log.Error(msg);
    }
}
