/*
 * Raised by CellBuilder when a table has neither columns nor rows.
 */
using System;


namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions
{
    public class UnableToBuildCellsException : Exception
    {
        public UnableToBuildCellsException() : base() { }
    }
}
