/*
 * Builds the cells of a table view by crossing its column, row and sheet header trees, so that
 * each combination of header elements becomes one cell address. The public entry sorts the three
 * axes by their number of top-level elements. It then folds them in that order, with each axis
 * extending the addresses built from the earlier ones. Each final address is wrapped in a Cell,
 * which is flagged as shaded when its closed elements match a greyout. A second entry rebuilds the
 * cells but reuses old cell objects whose addresses still exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.ViewStructure.Exceptions;
using VELMELIN.RTK.ViewStructure.Helpers;
using VELMELIN.RTK.ViewStructure.Model;

namespace VELMELIN.RTK.ViewStructure.Builder.CellBuilder
{
    public class CellBuilder
    {
        public IReadOnlyCollection<ICell> GetCells(ITableStructure tableStructure)
        {
            IReadOnlyCollection<IAddress> sortedAxesList = GetSortedAxes(tableStructure.Columns, tableStructure.Rows, tableStructure.Sheets);
            return GetCells(sortedAxesList, tableStructure.Greyouts);
        }

        /// <summary>
        /// Keeps old instances so that state set on them survives a rebuild, while the result order
        /// follows the new cells; Single throws if more than one old cell matches an address.
        /// </summary>
        public IReadOnlyCollection<ICell> GetCells(ITableStructure tableStructure, IEnumerable<ICell> oldCells)
        {
            var newCells = GetCells(tableStructure);

            var cellsToBeKept = newCells.Where(x => oldCells.Any(y => y.address == x.address)).ToList();

            var builtCells = new List<ICell>();
            foreach (ICell newCell in newCells)
            {
                if (cellsToBeKept.Contains(newCell))
                {
                    builtCells.Add(oldCells.Single(x => x.address == newCell.address));
                }
                else
                {
                    builtCells.Add(newCell);
                }
            }

            return builtCells;
        }

        private IReadOnlyCollection<IAddress> GetSortedAxes(IAddress columns, IAddress rows, IAddress sheets)
        {
            List<IAddress> axesList = new List<IAddress>();

            var columnsCount = columns.Count();
            var rowsCount = rows.Count();

            // Only columns and rows are checked, so an empty sheets axis is allowed: GetAddresses
            // passes an empty axis through unchanged.
            if (columnsCount < 1 && rowsCount < 1)
            {
                throw new UnableToBuildCellsException();
            }

            axesList.Add(columns);
            axesList.Add(rows);
            axesList.Add(sheets);

            // Sorting uses only the top-level element count, and OrderByDescending is stable, so
            // ties keep the columns, rows, sheets order; for example, 2 columns, 3 rows and 1
            // sheet are ordered rows, columns, sheets.
            return axesList.OrderByDescending(x => x.Count).ToList().AsReadOnly();
        }

        private IReadOnlyCollection<IHeaderElement> GetNonAbstract(Address collection)
        {
            List<IHeaderElement> returnList = new List<IHeaderElement>();

            foreach (var headerElement in collection)
            {
                if (headerElement is IClosedHeaderElement && !(headerElement as IClosedHeaderElement).IsAbstractHeader)
                {
                    returnList.Add(headerElement);
                }

                returnList.AddRange(GetNonAbstract(new Address(headerElement.Children, false)));
            }

            return returnList.AsReadOnly();
        }

        private bool IsShaded(Address address, IReadOnlyCollection<IAddress> greyouts)
        {
            // Only closed header elements count toward a greyout match, and Contains relies on how
            // Address defines equality.
            var addressToCompare = new Address(address.Where(x => x is IClosedHeaderElement).ToList().AsReadOnly());
            return greyouts.Contains(addressToCompare);
        }

        private List<IHeaderElement> GetCellAddress(params IHeaderElement[] addressElements)
        {
            List<IHeaderElement> addressHeaderElements = new List<IHeaderElement>();
            foreach (var addressElement in addressElements)
            {
                addressHeaderElements.Add(addressElement);
            }

            return addressHeaderElements;
        }

        private Cell BuildCell(Address address, IReadOnlyCollection<IAddress> greyouts)
        {
            var cell = new Cell();

            cell.address = new Address(address, false);

            // With no greyouts the lookup is skipped and isShaded keeps its default value.
            if (greyouts.Any())
            {
                cell.isShaded = IsShaded(address, greyouts);
            }

            return cell;
        }

        private List<Address> GetAddresses(IAddress axes, List<Address> addressesToMultiply)
        {
            List<Address> addressesFound = new List<Address>();
            foreach (IHeaderElement axis in axes)
            {
                addressesFound.AddRange(GetAddresses(axis, addressesToMultiply));
            }

            // An axis that yields nothing returns the input list, so an empty axis leaves the
            // product unchanged instead of emptying it.
            if (addressesFound.Count == 0)
            {
                return addressesToMultiply;
            }

            return addressesFound;

        }

        private List<Address> GetAddresses(IHeaderElement axis, List<Address> addressesToMultiply)
        {
            // An abstract closed header with children adds no address of its own; its children
            // take its place against the same prefixes.
            if (axis is IClosedHeaderElement && (axis as IClosedHeaderElement).IsAbstractHeader && axis.Children.Any())
            {
                return GetAddresses(new Address(axis.Children, false), addressesToMultiply);
            }

            List<Address> addressesFound = new List<Address>();

            // On the first axis each element starts a one-element address, and later axes append
            // the element to every existing address; for example, [[A],[B]] with R1 becomes
            // [[A,R1],[B,R1]].
            if (addressesToMultiply.Count == 0)
            {
                addressesFound.Add(new Address(axis));
            }
            else
            {
                foreach (Address address in addressesToMultiply)
                {
                    List<IHeaderElement> headerToAdd = new List<IHeaderElement>();
                    headerToAdd.AddRange(address);
                    headerToAdd.Add(axis);
                    addressesFound.Add(new Address(headerToAdd));
                }
            }

            if (axis.Children.Count > 0)
            {
                // Children of a closed header become separate addresses beside the parent, each
                // combined with the original prefixes rather than with the parent.
                if (axis is IClosedHeaderElement)
                {
                    var returnAddress = new List<Address>();
                    returnAddress.AddRange(addressesFound);
                    returnAddress.AddRange(GetAddresses(new Address(axis.Children, false), addressesToMultiply));
                    return returnAddress;
                }

                // Other headers with children get no cell of their own; their addresses become the
                // prefixes for the children, so each child address includes the parent.
                return GetAddresses(new Address(axis.Children, false), addressesFound);
            }

            return addressesFound;
        }

        private IReadOnlyCollection<Cell> GetCells(IReadOnlyCollection<IAddress> sortedAxesList, IReadOnlyCollection<IAddress> greyouts)
        {
            List<Cell> returnCells = new List<Cell>();
            List<Address> addressesToMultiply = new List<Address>();

            // The first, largest axis forms the head of each address, and every later axis
            // multiplies the address count by its element count.
            foreach (IAddress address in sortedAxesList)
            {
                addressesToMultiply = GetAddresses(address, addressesToMultiply);
            }

            foreach (var addressToMultiply in addressesToMultiply)
            {
                returnCells.Add(BuildCell(addressToMultiply, greyouts));
            }

            return returnCells.AsReadOnly();
        }
    }
}
