/*
 * Wraps header elements in a Model.Address, either one element or a sequence that is first copied
 * into a list.
 */
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Helpers
{
    public class AddressHelper
    {
        public IAddress GetAddress(IEnumerable<IHeaderElement> elements)
        {
            return new Model.Address(elements.ToList());
        }

        public IAddress GetAddress(IHeaderElement element)
        {
            return new Model.Address(element);
        }
    }
}
