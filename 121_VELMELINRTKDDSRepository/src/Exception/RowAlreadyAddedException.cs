/*
 * Exception for adding a row whose ID the repository already holds; the message includes that ID.
 */
using System;

namespace VELMELIN.RTK.DDS.Repository.Exception
{
    public class RowAlreadyAddedException : System.Exception
    {
        public RowAlreadyAddedException(int id)
            : base($"Row with id {id} is already added to repository.")
        {
        }
    }
}
