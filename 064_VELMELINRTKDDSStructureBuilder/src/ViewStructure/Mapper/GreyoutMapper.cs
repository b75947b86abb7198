/*
 * Maps a shaded cell's ordinate positions onto closed header elements of a table's columns, rows
 * and sheets. For each axis, FullScan gathers every closed header whose DatabaseID matches a
 * position's "DB" external code. HandleDict then turns each non-empty result into a chain of
 * headers: it starts from the position with the fewest matches and searches each next position
 * only beneath the previous header. Resolved positions are removed from the list that Map and
 * HandleDict share, and any left at the end make Map throw
 * ShadedCellPositionsNotCompletedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Exceptions;

namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Mapper
{
    class GreyoutMapper
    {
       
        internal IEnumerable<HeaderElement> Map(ITableShadedCell shadedCell, TableStructure tableStructure)
        {
            List<HeaderElement> resultList= new List<HeaderElement>();
            List<IOrdinate> originalPositions = new List<IOrdinate>();
            // Cell positions that are not IOrdinate are dropped here, so they are neither mapped
            // nor counted by the final completeness check.
            foreach (var position in shadedCell.CellPositions.Where(pos => pos is IOrdinate))
            {
                originalPositions.Add((IOrdinate)position);
            }
            
            //handle columns
            Dictionary<IOrdinate, List<ClosedHeaderElement>> columnsGreyoutElements=new Dictionary<IOrdinate, List<ClosedHeaderElement>>();
            // All three axis scans run before any HandleDict call, so each scan sees the full
            // position list; a position that matches on two axes lands in both dictionaries.
            FullScan(originalPositions,tableStructure.Columns, columnsGreyoutElements);

            //handle rows
            Dictionary<IOrdinate, List<ClosedHeaderElement>> rowsGreyoutElements = new Dictionary<IOrdinate, List<ClosedHeaderElement>>();
            FullScan(originalPositions, tableStructure.Rows, rowsGreyoutElements);

            //handle sheets
            Dictionary<IOrdinate, List<ClosedHeaderElement>> sheetsGreyoutElements = new Dictionary<IOrdinate, List<ClosedHeaderElement>>();
            FullScan(originalPositions, tableStructure.Sheets, sheetsGreyoutElements);

            // The guard is needed because HandleDict reads First() of the dictionary and would
            // throw on an empty one.
            if (columnsGreyoutElements.Any()) resultList.AddRange(HandleDict(columnsGreyoutElements,originalPositions)); 
            if (rowsGreyoutElements.Any()) resultList.AddRange(HandleDict(rowsGreyoutElements, originalPositions));
            if (sheetsGreyoutElements.Any()) resultList.AddRange(HandleDict(sheetsGreyoutElements, originalPositions));

            // Any position that no axis chain resolved counts as unmapped, whether it had no match
            // at all or its chain broke off.
            if (originalPositions.Any()) throw new ShadedCellPositionsNotCompletedException();

            return resultList.AsReadOnly();
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first closed header whose DatabaseID, as
        /// a string, equals the position's "DB" code, or null when none does; for example "7"
        /// matches DatabaseID 7 but "07" does not.
        /// </summary>
        private ClosedHeaderElement ScanFor(IOrdinate position, IEnumerable<HeaderElement> headers)
        {
            // A leading non-closed element is treated as a wrapper: only the first element's
            // children are searched, and its siblings are skipped.
            if (headers.Any() && !(headers.First() is ClosedHeaderElement)  )
            {
                return ScanFor(position,(headers.First()).Children);
            }
            else
            {
                if (headers.Any())
                {
                    foreach (var header in headers)
                    {
                        var closedHeader = header as ClosedHeaderElement;
                        if (position.ExternalCodes["DB"] == closedHeader.DatabaseID.ToString())
                        {
                            return closedHeader;
                        }
                        else
                        {
                            var found = ScanFor(position, header.Children);
                            if (found != null)
                            {
                                return found;
                            }
                        }
                    }
                }
                return null;
            }
        }
        
        /// <summary>
        /// Walks the headers like ScanFor but never stops early, appending every matching closed
        /// header to the position's list; a header is checked before its children, so parents come
        /// before descendants in each list.
        /// </summary>
        private void FullScan(List<IOrdinate> positions, IEnumerable<HeaderElement> headers, Dictionary<IOrdinate,List<ClosedHeaderElement>> resultDict)
        {
            if (headers.Any() && !(headers.First() is ClosedHeaderElement))
            {
                FullScan(positions, headers.First().Children, resultDict);
            }
            else
            {
                if (headers.Any())
                {
                    foreach (var header in headers)
                    {
                        var closedHeader = header as ClosedHeaderElement;

                        foreach (var position in positions)
                        {
                            if (position.ExternalCodes["DB"] == closedHeader.DatabaseID.ToString())
                            {
                                if (resultDict.ContainsKey(position))
                                {
                                    resultDict[position].Add(closedHeader);
                                }
                                else
                                {
                                    resultDict[position] = new List<ClosedHeaderElement>() {closedHeader};
                                }
                            }
                        }

                        FullScan(positions, header.Children, resultDict);
                    }
                }
            }
        }

        private List<HeaderElement> HandleDict(Dictionary<IOrdinate, List<ClosedHeaderElement>> unsortedDict, List<IOrdinate> originalPositions)
        {
            List<HeaderElement> result = new List<HeaderElement>();
            // LINQ orderby is stable, so positions with equal match counts keep their order from
            // the unsorted dictionary.
            var sortedDictByLength= from pair in unsortedDict
                orderby pair.Value.Count
                select pair;

            Dictionary<IOrdinate, List<ClosedHeaderElement>> statefulSortedDictByLength = new Dictionary<IOrdinate, List<ClosedHeaderElement>>();
            foreach (var pair in sortedDictByLength)
            {
                statefulSortedDictByLength[pair.Key] = pair.Value;
            }

            // Single() throws unless the position with the fewest matches has exactly one header,
            // which serves as the anchor. Example: {P1:[h1,h2], P2:[h3]} sorts P2 first, so h3 is
            // the anchor and P1 is then sought only among h3's descendants; finding h2 there gives
            // [h3, h2] and removes both positions.
            ClosedHeaderElement currentHeader = statefulSortedDictByLength.First().Value.Single();
            originalPositions.Remove(statefulSortedDictByLength.First().Key); //Preremove position so the scanning does not touch the complete filled 'start point' for a position
            statefulSortedDictByLength.Remove(statefulSortedDictByLength.First().Key);//Preremove pair so the scanning will not scan on this 'start point' for a position again
            
            result.Add(currentHeader);
            // Each later position is searched only under the header found before it. After a miss,
            // the remaining positions are left for the leftover check.
            foreach (var pair in statefulSortedDictByLength)
            {
                currentHeader = ScanFor(pair.Key, currentHeader.Children);
                if (currentHeader != null)
                {
                    originalPositions.Remove(pair.Key);
                    result.Add(currentHeader);
                }
                else
                {
                    break;
                }
            }

            return result;
        }

    }
}
