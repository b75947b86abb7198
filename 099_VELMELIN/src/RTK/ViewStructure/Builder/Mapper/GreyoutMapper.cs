/*
 * Finds the header elements that a shaded (greyed-out) cell refers to. Map keeps the cell's
 * ordinate positions in a working list. FullScan then records, separately for columns, rows and
 * sheets, every closed header whose DatabaseID as text equals a position's "DB" external code.
 * HandleDict turns each axis's matches into a parent-to-child chain of headers and removes each
 * resolved position from the shared working list. Any position left after all three axes causes
 * ShadedCellPositionsNotCompletedException.
 */
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.ViewStructure.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.ViewStructure.Builder.Mapper
{
    class GreyoutMapper
    {
        internal IReadOnlyCollection<IHeaderElement> Map(ITableShadedCell shadedCell, ITableStructure tableStructure)
        {
            var returnedHeaderElements = new List<IHeaderElement>();
            var complexPositions = new List<IOrdinate>();

            // Positions that are not ordinates are dropped here and never need to be resolved.
            foreach (var position in shadedCell.CellPositions.Where(pos => pos is IOrdinate))
            {
                complexPositions.Add((IOrdinate)position);
            }

            // Keys are positions and values list every matching header on that axis, because one
            // DB code can match several headers.
            var foundInColumns = new Dictionary<IOrdinate, List<IClosedHeaderElement>>();
            FullScan(complexPositions, tableStructure.Columns, foundInColumns);
            var foundInRows = new Dictionary<IOrdinate, List<IClosedHeaderElement>>();
            FullScan(complexPositions, tableStructure.Rows, foundInRows);
            var foundInSheets = new Dictionary<IOrdinate, List<IClosedHeaderElement>>();
            FullScan(complexPositions, tableStructure.Sheets, foundInSheets);

            // An axis with no matches is skipped, because HandleDict calls First() on the
            // dictionary and would throw when it is empty.
            if (foundInColumns.Any())
            {
                returnedHeaderElements.AddRange(HandleDict(foundInColumns, complexPositions));
            }
            if (foundInRows.Any())
            {
                returnedHeaderElements.AddRange(HandleDict(foundInRows, complexPositions));
            }
            if (foundInSheets.Any())
            {
                returnedHeaderElements.AddRange(HandleDict(foundInSheets, complexPositions));
            }

            // HandleDict has removed every resolved position, so anything left could not be placed
            // in any header chain.
            if (complexPositions.Any())
            {
                throw new ShadedCellPositionsNotCompletedException();
            }

            return returnedHeaderElements.AsReadOnly();
        }

        /// <summary>
        /// Depth-first search that returns the first closed header whose database ID matches the
        /// position, or null if none matches.
        /// </summary>
        private IClosedHeaderElement ScanFor(IOrdinate position, IReadOnlyCollection<IHeaderElement> headers)
        {
            // At a level of non-closed headers, only the first element's children are followed;
            // its siblings are not searched.
            if (headers.Any() && !(headers.First() is IClosedHeaderElement))
            {
                return ScanFor(position, headers.First().Children);
            }
            else
            {
                if (headers.Any())
                {
                    foreach (var header in headers)
                    {
                        var closedHeader = header as IClosedHeaderElement;
                        if (position.ExternalCodes["DB"] == closedHeader.DatabaseID.ToString())
                        {
                            return closedHeader;
                        }
                        var scanRes = ScanFor(position, header.Children);
                        if (scanRes != null)
                        {
                            return scanRes;
                        }
                    }
                }
            }
            return null;
        }

        private void FullScan(List<IOrdinate> positions, IReadOnlyCollection<IHeaderElement> headers, Dictionary<IOrdinate, List<IClosedHeaderElement>> resultDict)
        {
            if (headers.Any() && !(headers.First() is IClosedHeaderElement))
            {
                FullScan(positions, headers.First().Children, resultDict);
            }
            else
            {
                if (headers.Any())
                {
                    foreach (var header in headers)
                    {
                        var closedHeader = header as IClosedHeaderElement;
                        foreach (var position in positions)
                        {
                            // Every matching position is recorded. The scan then continues into
                            // the children, so a header and its descendants can both be recorded.
                            if (position.ExternalCodes["DB"] == closedHeader.DatabaseID.ToString())
                            {
                                if (resultDict.ContainsKey(position))
                                {
                                    resultDict[position].Add(closedHeader);
                                }
                                else
                                {
                                    resultDict[position] = new List<IClosedHeaderElement>() { closedHeader };
                                }
                            }
                        }
                        FullScan(positions, header.Children, resultDict);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a chain that starts at the position with the fewest matches. For example, if A
        /// matched one header and B matched three, A's header is added first, and B is then looked
        /// up only under A's children.
        /// </summary>
        private List<IHeaderElement> HandleDict(Dictionary<IOrdinate, List<IClosedHeaderElement>> unsortedDict, List<IOrdinate> originalPositions)
        {
            var returnList = new List<IHeaderElement>();
            // dict is then filled in ascending match-count order, and its first entry is taken as
            // the start of the chain.
            var sortedDict = unsortedDict.OrderBy(pair => pair.Value.Count);
            var dict = new Dictionary<IOrdinate, List<IClosedHeaderElement>>();

            foreach (var pair in sortedDict)
            {
                dict[pair.Key] = pair.Value;
            }

            // Single throws unless the starting position has exactly one matching header.
            var currentHeader = dict.First().Value.Single();
            // This removes from the caller's complexPositions list, which Map checks for leftovers
            // after all axes.
            originalPositions.Remove(dict.First().Key);
            dict.Remove(dict.First().Key);
            returnList.Add(currentHeader);
            foreach (var pair in dict)
            {
                // Each later position is searched only under the previous link; if one is missing,
                // currentHeader becomes null and every later position is skipped.
                currentHeader = ScanFor(pair.Key, currentHeader.Children);
                if (currentHeader != null)
                {
                    originalPositions.Remove(pair.Key);
                    returnList.Add(currentHeader);
                }
                else
                {
                    break;
                }
            }

            return returnList;
        }
    }
}
