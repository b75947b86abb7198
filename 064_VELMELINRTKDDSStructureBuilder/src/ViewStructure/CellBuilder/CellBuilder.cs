/*
 * Builds the cells of a table view as the cross product of its column, row and sheet header trees.
 * The axes are sorted largest first and folded in turn into a list of addresses, with each axis
 * extending every address built so far with its headers. Each address becomes one cell, shaded
 * when its closed headers match a greyout. The overload taking old cells keeps an old cell
 * wherever its address occurs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.CellBuilder
{
    public class CellBuilder
    {

        public IEnumerable<Cell> GetCells(TableStructure tableStructure)
        {
            var sortedAxesList = GetSortedAxes(tableStructure.Columns, tableStructure.Rows, tableStructure.Sheets);
            return GetCells(sortedAxesList, tableStructure.Greyouts);
        }

        /// <summary>
        /// Keeps the order of the new cells, swaps in the old cell with an equal address, and drops
        /// old cells that have no match. Example: old A, B and new B, C give old B then new C.
        /// Single throws if two old cells share an address.
        /// </summary>
        public IEnumerable<Cell> GetCells(TableStructure tableStructure, IEnumerable<Cell> oldCells)
        {
            IEnumerable<Cell> newCells = GetCells(tableStructure);

            // 1. new cells that are found in the oldCells list
            // 2. new cells that are not found in the oldCells list

            var foundNewCellsInOldCells = newCells.Where(x => oldCells.Any(y => y.address == x.address)).ToList();
            var completeListOfCells = new List<Cell>();

            foreach (var newCell in newCells)
            {

                if (foundNewCellsInOldCells.Contains(newCell))  // found in oldCells
                {

                    completeListOfCells.Add(oldCells.Single(x => x.address == newCell.address));
                }
                else // not found in oldCells
                {
                    completeListOfCells.Add(newCell);
                }
            }

            return completeListOfCells;
        }

        IEnumerable<Address> GetSortedAxes(Address columns, Address rows, Address sheets)
        {
            var list = new List<Address>();

            int countColumns = columns.Count();
            int countRows = rows.Count();

            // Sheets alone cannot make cells, so columns or rows must have at least one element.
            if (countColumns < 1 && countRows < 1)
                throw new UnableToBuildCellsException();

            list.Add(columns);
            list.Add(rows);
            list.Add(sheets);

            // The stable sort keeps the order columns, rows, sheets on ties. Example: 2 columns, 3
            // rows and 1 sheet give rows, columns, sheets.
            return list.OrderByDescending(x => x.Count).ToList().AsReadOnly();
        }

        private IEnumerable<HeaderElement> GetNonAbstract(Address collection)
        {
            var result = new List<HeaderElement>();

            foreach (var header in collection)
            {
                if (header is ClosedHeaderElement && !(header as ClosedHeaderElement).IsAbstractHeader)
                    result.Add(header);

                result.AddRange(GetNonAbstract(new Address(header.Children, false)));
            }

            return result.AsReadOnly();
        }

        private bool IsShaded(Address address, IEnumerable<Address> greyouts)
        {
            Address greyoutAddress = new Address(address
                .Where(x => x is ClosedHeaderElement).ToList().AsReadOnly());

            // Open headers are dropped first, so greyouts are matched on closed headers only, by
            // Address equality.
            return greyouts.Contains(greyoutAddress);
        }

        private Cell BuildCell(Address address, IEnumerable<Address> greyouts)
        {
            Cell cell = new Cell();
            cell.address = new Address(address, false);
            // With no greyouts the lookup is skipped and isShaded keeps its default.
            if (greyouts.Any())
                cell.isShaded = IsShaded(address, greyouts);
            return cell;
        }

        List<Address> GetAddresses(Address axes, List<Address> addressesToMultiply)
        {
            List<Address> result = new List<Address>();

            foreach (var axis in axes)
            {
                result.AddRange(GetAddresses(axis, addressesToMultiply));
            }

            // An axis that yields nothing, such as an empty sheets axis, leaves the addresses
            // built so far unchanged instead of emptying them.
            if (result.Count == 0)
                return addressesToMultiply;
            else
                return result;
        }

        /// <summary>
        /// An abstract closed header with children adds no address of its own, and its children are
        /// combined in its place. An abstract header without children still counts as a header.
        /// </summary>
        private List<Address> GetAddresses(HeaderElement axis, List<Address> addressesToMultiply)
        {
            // if axis is an abstract closed header with children

            if (axis is ClosedHeaderElement && (axis as ClosedHeaderElement).IsAbstractHeader && axis.Children.Any())
                return GetAddresses(new Address(axis.Children, false), addressesToMultiply);
            else
            {
                var allCombinations = new List<Address>();

                if (addressesToMultiply.Count == 0)
                    allCombinations.Add(new Address(axis));

                else // if we have not nested axis they will all be added here
                {
                    foreach (var addressToMultiply in addressesToMultiply)
                    {
                        var headerToAdd = new List<HeaderElement>();
                        headerToAdd.AddRange(addressToMultiply);
                        headerToAdd.Add(axis);
                        allCombinations.Add(new Address(headerToAdd));
                    }
                }

                if (axis.Children.Count > 0)
                {
                    // Children of a closed header become siblings: each combines with the original
                    // addresses, not with the parent, and comes after the parent's own addresses.
                    if (axis is ClosedHeaderElement)
                    {
                        List<Address> resultList = new List<Address>();
                        resultList.AddRange(allCombinations);
                        resultList.AddRange(GetAddresses(new Address(axis.Children, false), addressesToMultiply));
                        return resultList;
                    }

                    else
                    {
                        // Children of any other header nest under it, and only their combinations
                        // are returned. Example: open header O with child K over [R1] gives just
                        // [R1,O,K].
                        return GetAddresses(new Address(axis.Children, false), allCombinations);
                    }
                }

                else
                    return allCombinations;
            }
        }

        private IEnumerable<Cell> GetCells(IEnumerable<Address> sortedAxesList, IEnumerable<Address> greyouts)
        {
            var result = new List<Cell>();
            List<Address> addresses = new List<Address>();

            // Example: columns C1, C2, then row R1, then no sheets give [C1], [C2], then [C1,R1],
            // [C2,R1], which the empty sheets keep.
            foreach (var axis in sortedAxesList) // one axis at a time 
            {
                addresses = GetAddresses(axis, addresses);
            }

            foreach (var addr in addresses)  // build one cell per address
            {

                result.Add(BuildCell(addr, greyouts));
            }
            return result.AsReadOnly();
        }

    }
}
