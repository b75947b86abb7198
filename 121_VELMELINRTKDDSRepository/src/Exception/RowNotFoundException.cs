/*
 * Exception for a row absent from the repository; it carries a fixed message and no arguments.
 */
using System;

namespace VELMELIN.RTK.DDS.Repository.Exception
{
    public class RowNotFoundException : System.Exception
    {
        public RowNotFoundException()
            : base("Row not found in repository.")
        {
        }
    }
}
