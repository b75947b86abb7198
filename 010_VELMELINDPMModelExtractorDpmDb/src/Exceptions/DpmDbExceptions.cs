/*
 * Defines the exceptions raised when a lookup in the DPM database model finds no hierarchy node,
 * hierarchy, domain member, dimension, domain, shaded cell position or table group. Each
 * constructor passes the message to the base Exception and writes it to Logger.log at error level.
 * The message is therefore logged as soon as the object is constructed, whether or not it is later
 * thrown or caught.
 */
using VELMELIN.DPM.Model.Extractor.DpmDb.Helpers;
using System;
namespace VELMELIN.DPM.Model.Extractor.DpmDb.Exceptions
{
    public class HierarchyNodeNotFoundInHierarchyException : Exception
    {
        public HierarchyNodeNotFoundInHierarchyException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }
    public class HierarchyNotFoundInDomainException : Exception
    {
        public HierarchyNotFoundInDomainException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }
    public class MemberNotFoundInDomainException : Exception
    {
        public MemberNotFoundInDomainException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }
    public class DimensionNotFoundException : Exception
    {
        public DimensionNotFoundException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }
    public class DomainNotFoundException : Exception
    {
        public DomainNotFoundException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }

    /// <summary>
    /// Same pattern as the types above: the error is logged in the constructor, before any throw
    /// happens.
    /// </summary>
    public class ShadedCellPositionNotFoundException : Exception
    {
        public ShadedCellPositionNotFoundException(string msg)
            : base(msg)
        {
            Logger.log.Error(msg);
        }
    }

    public class TableGroupNotFoundException : Exception
    {
        public TableGroupNotFoundException(string msg)
            : base(msg)
        {
            Logger.log.Error(msg);
        }
    }
}
