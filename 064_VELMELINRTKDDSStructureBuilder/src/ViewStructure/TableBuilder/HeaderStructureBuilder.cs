namespace VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.TableBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Models;
    using DPM.DTO.Model;
    using Mapper;
    using DPM.DTO.Repository;
    using DPM.DTO.Enums;
    using Utilities.Enums;
    using DPM.DTO.Codes;

    /// <summary>
    /// Handles the generation of all headers and their metrics/memberItems.
    /// </summary>
    internal class HeaderStructureBuilder
    {
        //Domens for building the header structure
        private IAxisRepository axisRepository;

        private IOrdinateRepository ordinateRepository;

        //Mapper for mapping SDT 
        private SemiOpenHeaderMapper semiOpenMapper;

        // Mapper for mapping open axis and its properties
        private OpenHeaderMapper openMapper;

        // Mapper for mapping closed axes
        private ClosedHeaderMapper closedMapper;

        /// <summary>
        /// Defines the Orientation type for the headers to be genereated
        /// </summary>
        private HeaderOrientation hOrientation;

        internal HeaderStructureBuilder(IAxisRepository axisRepository, IOrdinateRepository ordinateRepository, IHierarchyNodeRepository nodeRepository, IDimensionRepository dimensionRepository, IDomainRepository domainRepository, IMetricRepository metricRepository)
        {
            this.axisRepository = axisRepository;
            this.ordinateRepository = ordinateRepository;
            this.semiOpenMapper = new SemiOpenHeaderMapper(nodeRepository);
            this.openMapper = new OpenHeaderMapper(dimensionRepository, domainRepository);
            this.closedMapper = new ClosedHeaderMapper(metricRepository, nodeRepository);
        }

        /// <summary>
        /// Build headers based on orientation
        /// </summary>
        /// <param name="orientation">axis orientation to process headers</param>
        /// <param name="TableCode">Table code to process headers</param>
        /// <returns>constructed header list </returns>
        internal List<HeaderElement> Build(AxisOrientation orientation, ViewStructureCode TableCode)
        {
            // Parsing is by name, so each AxisOrientation name must also exist in
            // HeaderOrientation or Enum.Parse throws ArgumentException. The value is kept in a
            // field that the Stack and GetClosedHeaders methods pass to the mappers, so one
            // instance must not run two builds at once.
            hOrientation = (HeaderOrientation)Enum.Parse(typeof(HeaderOrientation), orientation.ToString());
            // Only axes of the requested orientation are kept. The repository's order is kept too,
            // and that order decides the nesting below.
            var axes = axisRepository.GetTableAxes(new FraTaxCode(TableCode.FrameworkOwner, TableCode.FrameworkCode, TableCode.FrameworkRelease, TableCode.TaxonomyOwner, TableCode.TaxonomyCode, TableCode.TaxonomyVersion, TableCode.TaxonomyRelease, TableCode.TableOwner, TableCode.TableCode, TableCode.TableRelease))
                            .Where(axis => axis.AxisType == orientation);
            return StackAxes(axes);
        }

        /// <summary>
        /// Creates hierarchy as per the axis ordinates and assocaited members and metrics.
        /// </summary>
        /// <param name="axes">IAxes collection to build header hierarchy</param>
        /// <returns> constructed headers in hierarchical format </returns>
        private List<HeaderElement> StackAxes(IEnumerable<IAxis> axes)
        {
            // Splits the axes by kind, keeping their order within each kind. An axis that is none
            // of the three kinds is dropped.
            var oAxes = axes.Where(axis => axis is IOpenAxis).Cast<IOpenAxis>();
            var soAxes = axes.Where(axis => axis is ISemiOpenAxis).Cast<ISemiOpenAxis>();
            var closedAxes = axes.Where(axis => axis is IClosedAxis).Cast<IClosedAxis>();

            // Closed headers are built first because they become the innermost level that the
            // other axes wrap.
            var closedChildren = GetClosedHeaders(closedAxes);
            var preparedAxes = GenerateInvertedSemiAndOpenAxisList(soAxes, oAxes);
            return StackSemiAndOpenAxes(preparedAxes, closedChildren);
        }

        /// <summary>
        /// Reverse collection to generate headers from closed axes to open axes sequentially
        /// </summary>
        /// <param name="soAxes">Semi Open axes lists</param>
        /// <param name="oAxes">Open axes lists</param>
        /// <returns>reversed open axes followed by reversed semi open axes</returns>
        private List<IAxis> GenerateInvertedSemiAndOpenAxisList(IEnumerable<ISemiOpenAxis> soAxes, IEnumerable<IOpenAxis> oAxes)
        {
            // Reversing makes the last open axis wrap the closed headers first. The final nesting
            // is the semi-open axes in their original order, then the open axes, then the closed
            // headers. For example, semi-open S1 and S2, open O1 and closed C give S1 > S2 > O1 >
            // C.
            var soAxesList = soAxes.ToList();
            var oAxesList = oAxes.ToList();
            soAxesList.Reverse();
            oAxesList.Reverse();

            var preparedAxes = new List<IAxis>();
            preparedAxes.AddRange(oAxesList);
            preparedAxes.AddRange(soAxesList);
            return preparedAxes;
        }

        /// <summary>
        /// Generate header structure by iterating all axes and associated metrics and members
        /// </summary>
        /// <param name="preparedAxes">list Of open and semi open axis required to process by sequentially</param>
        /// <param name="closedChildren">list of closed headers to be linked as last child</param>
        /// <returns>Constructed header hierarchical list </returns>
        private List<HeaderElement> StackSemiAndOpenAxes(List<IAxis> preparedAxes, List<HeaderElement> closedChildren)
        {
            // Each step wraps the whole current list in one new header, so any open or semi-open
            // axis leaves exactly one root. With neither kind, the closed headers are returned as
            // they are.
            var headers = closedChildren;
            for (int i = 0; i < preparedAxes.Count; i++)
            {
                var axis = preparedAxes[i];
                // The prepared list holds only semi-open and open axes, so anything that is not
                // semi-open is cast to open.
                if (axis is ISemiOpenAxis)
                    headers = StackSemiOpenAxis((ISemiOpenAxis)axis, headers);
                else
                    headers = StackOpenAxis((IOpenAxis)axis, headers);
            }
            return headers;
        }

        /// <summary>
        /// Build structure for Semi open axis list
        /// </summary>
        /// <param name="soAxis">axes of type Semi open</param>
        /// <param name="children">previous group axes</param>
        /// <returns>constructed hierarchy list</returns>
        private List<HeaderElement> StackSemiOpenAxis(ISemiOpenAxis soAxis, IEnumerable<HeaderElement> children)
        {
            // The whole previous level becomes the children of this single header.
            var mappedSemiOpenAxes = semiOpenMapper.Map(soAxis, children, hOrientation);
            return new List<HeaderElement> { mappedSemiOpenAxes };
        }

        /// <summary>
        /// Build structure for open axis list
        /// </summary>
        /// <param name="oAxis">axes of type open</param>
        /// <param name="children">previous group axes</param>
        /// <returns>constructed hierarchy list</returns>
        private List<HeaderElement> StackOpenAxis(IOpenAxis oAxis, IEnumerable<HeaderElement> children)
        {
            var mappedOpenAxis = openMapper.Map(oAxis, children, hOrientation);
            return new List<HeaderElement> { mappedOpenAxis };
        }

        /// <summary>
        /// Get last level of headers including nested child as well
        /// </summary>
        /// <param name="closedAxes">last axis collection to be processed</param>
        /// <returns>Last set of leaf node  </returns>
        private List<HeaderElement> GetClosedHeaders(IEnumerable<IClosedAxis> closedAxes)
        {
            var headers = new List<HeaderElement>();
            // With no closed axes the innermost open or semi-open header gets no children.
            if (!closedAxes.Any()) return headers; //If there are no closed axes

            // Only the first closed axis supplies the roots. Each later axis is repeated under
            // every leaf of the one before it. For example, leaves a1 and a2 with a next axis of
            // b1 and b2 give a1{b1,b2} and a2{b1,b2}, each leaf holding its own built copies.
            var closedAxis = closedAxes.First();
            var ordinates = ordinateRepository.GetRootClosedAxisOrdinates(closedAxis.Code);
            return GetClosedHeaders(ordinates, closedAxis.Label, closedAxis.Code.ConceptCode, closedAxes.Skip(1));
        }

        /// <summary>
        /// Iterate all closed axes and generate structure of items and its related properties
        /// </summary>
        /// <param name="ordinates">closed ordinates to generate closed header elements</param>
        /// <param name="axisLabels">header labels for the current axis items</param>
        /// <param name="axisCode">concept code of the current axis</param>
        /// <param name="nextAxes">remaining closed axes to be linked below the leaf ordinates</param>
        /// <returns>constructed closed header list</returns>
        private List<HeaderElement> GetClosedHeaders(IEnumerable<IOrdinate> ordinates, IDictionary<string, string> axisLabels, string axisCode, IEnumerable<IClosedAxis> nextAxes)
        {
            var headers = new List<HeaderElement>();
            foreach (var ordinate in ordinates)
            {
                // One repository call per ordinate, at every depth.
                var childOrdinates = ordinateRepository.GetChildOrdinates(ordinate.Code, ordinate.RowColumnCode);
                List<HeaderElement> children = new List<HeaderElement>();
                // Abstract ordinates are flagged as an empty hierarchy and get no possible code.
                var isEmptyHierarchy = ordinate.IsAbstract;
                var possibleCode = !ordinate.IsAbstract;
                if (childOrdinates.Any()) //Recursively check for child elements of current item
                    children = GetClosedHeaders(childOrdinates, axisLabels, axisCode, nextAxes);
                else if (nextAxes.Any()) //check if current axis no other child but to link
                {
                    // A leaf carrying the next axis is flagged as an empty hierarchy even when it
                    // is not abstract. Its possibleCode flag stays as it was.
                    isEmptyHierarchy = true;
                    var closedAxis = nextAxes.First();
                    var closedOrdinates = ordinateRepository.GetRootClosedAxisOrdinates(closedAxis.Code);
                    children = GetClosedHeaders(closedOrdinates, closedAxis.Label, closedAxis.Code.ConceptCode, nextAxes.Skip(1));
                }
                // Label and concept code belong to the axis this ordinate comes from, not to the
                // axis linked below it.
                var closedHeader = closedMapper.Map(ordinate, children, axisCode, axisLabels, hOrientation, possibleCode, isEmptyHierarchy);
                headers.Add(closedHeader);
            }
            return headers;
        }
    }
}
