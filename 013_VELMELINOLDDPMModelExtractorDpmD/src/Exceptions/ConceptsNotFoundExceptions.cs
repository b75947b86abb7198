/*
 * Defines five lookup-failure exceptions, one for each kind of concept, and each one carries only
 * a message. Every constructor writes that message to the shared Logger.log error log before
 * returning, so the logging happens when the exception object is created, whether or not it is
 * ever thrown.
 */
using System;
using VELMELIN.OLDDPM.Model.Extractor.DpmDb.Helpers;

namespace VELMELIN.OLDDPM.Model.Extractor.DpmDb.Exceptions
{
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

    public class ShadedCellPositionNotFoundException : Exception
    {
        public ShadedCellPositionNotFoundException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }

    public class TableGroupNotFoundException : Exception
    {
        public TableGroupNotFoundException(string msg) : base(msg)
        {
            Logger.log.Error(msg);
        }
    }
}
