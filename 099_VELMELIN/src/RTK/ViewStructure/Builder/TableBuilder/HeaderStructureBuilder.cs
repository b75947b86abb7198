/*
 * Builds the header tree for one orientation of a table (columns, rows or sheets) from the table's
 * axes in the repository. Build stores the orientation in a field that every later mapper call
 * reads, so it must run before the stacking steps. The axes are split by kind. The closed axes
 * become a tree of ordinates, with each further closed axis hung under the leaves of the one
 * before it. The open and semi-open axes then wrap that tree one level at a time, each level as a
 * single header element. For example, semi-open S1 and S2, open O1 and closed C1 give one root, S1
 * > S2 > O1 > headers of C1.
 */
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Enums;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.ViewStructure.Builder.Mapper;
using VELMELIN.RTK.ViewStructure.Model;
using System.Collections.Generic;
using System.Linq;
using ViewEnums = VELMELIN.RTK.Utilities.Enums;

namespace VELMELIN.RTK.ViewStructure.Builder.TableBuilder
{
    internal class HeaderStructureBuilder
    {
        private IAxisRepository axisRepository;
        private IOrdinateRepository ordinateRepository;
        private IHierarchyNodeRepository nodeRepository;
        private IDimensionRepository dimensionRepository;
        private IDomainRepository domainRepository;

        private SemiOpenHeaderMapper semiOpenMapper;
        private OpenHeaderMapper openMapper;
        private ClosedHeaderMapper closedMapper;
        /// <summary>
        /// Set at the start of each Build and passed to all three mappers.
        /// </summary>
        private ViewEnums.HeaderOrientation hOrientation;

        internal HeaderStructureBuilder(IAxisRepository axisRepository, IOrdinateRepository ordinateRepository, IHierarchyNodeRepository nodeRepository,
                                        IDimensionRepository dimensionRepository, IDomainRepository domainRepository, IMetricRepository metricRepository)
        {
            this.axisRepository = axisRepository;
            this.ordinateRepository = ordinateRepository;
            this.nodeRepository = nodeRepository;
            this.dimensionRepository = dimensionRepository;
            this.domainRepository = domainRepository;

            semiOpenMapper = new SemiOpenHeaderMapper(nodeRepository);
            openMapper = new OpenHeaderMapper(dimensionRepository, domainRepository);
            closedMapper = new ClosedHeaderMapper(metricRepository, nodeRepository);
        }

        internal List<HeaderElement> Build(AxisOrientation orientation, ICode TableCode)
        {
            // Converted by name, so HeaderOrientation needs a member spelled like each
            // AxisOrientation value, or Enum.Parse throws ArgumentException.
            hOrientation = (ViewEnums.HeaderOrientation)System.Enum.Parse(typeof(ViewEnums.HeaderOrientation), orientation.ToString());
            var axesFromRepo = axisRepository.GetTableAxes(new FraTaxCode(
                TableCode.FrameworkOwner, TableCode.FrameworkCode, TableCode.FrameworkRelease,
                TableCode.TaxonomyOwner, TableCode.TaxonomyCode, TableCode.TaxonomyVersion, TableCode.TaxonomyRelease,
                TableCode.TableOwner, TableCode.TableCode, TableCode.TableRelease));
            // Axes of the other orientations are dropped; the repository order is kept for the
            // later steps.
            var axes = axesFromRepo.Where(axis => axis.AxisType == orientation);

            return StackAxes(axes);
        }

        private List<HeaderElement> StackAxes(IEnumerable<IAxis> axes)
        {
            var openAxes = axes.Where(axis => axis is IOpenAxis).Cast<IOpenAxis>();
            var semiOpenAxes = axes.Where(axis => axis is ISemiOpenAxis).Cast<ISemiOpenAxis>();
            var closedAxes = axes.Where(axis => axis is IClosedAxis).Cast<IClosedAxis>();

            var closedHeaders = GetClosedHeaders(closedAxes);

            // The closed headers are built first because they become the innermost children.
            List<IAxis> invertedAxesList = GenerateInvertedSemiAndOpenAxisList(semiOpenAxes, openAxes);

            return StackSemiAndOpenAxes(invertedAxesList, closedHeaders);
        }

        /// <summary>
        /// Returns the open axes in reverse, followed by the semi-open axes in reverse, so the
        /// first semi-open axis is applied last and ends up outermost.
        /// </summary>
        private List<IAxis> GenerateInvertedSemiAndOpenAxisList(IEnumerable<ISemiOpenAxis> soAxes, IEnumerable<IOpenAxis> oAxes)
        {
            List<ISemiOpenAxis> soAxesList = soAxes.ToList();
            List<IOpenAxis> oAxesList = oAxes.ToList();

            soAxesList.Reverse();
            oAxesList.Reverse();

            List<IAxis> axes = new List<IAxis>();
            axes.AddRange(oAxesList.Cast<IAxis>());
            axes.AddRange(soAxesList.Cast<IAxis>());
            return axes;
        }

        /// <summary>
        /// Each step wraps the current list in one new element, so the result has a single root if
        /// any open or semi-open axis exists; otherwise it is the closed header list unchanged,
        /// which is empty when there are no axes at all.
        /// </summary>
        private List<HeaderElement> StackSemiAndOpenAxes(List<IAxis> preparedAxes, List<HeaderElement> closedChildren)
        {
            var children = closedChildren;
            for (int index = 0; index < preparedAxes.Count; index++)
            {
                var axis = preparedAxes[index];
                if (axis is ISemiOpenAxis)
                {
                    children = StackSemiOpenAxis((ISemiOpenAxis)axis, children);
                }
                else
                {
                    children = StackOpenAxis((IOpenAxis)axis, children);
                }
            }
            return children;
        }

        private List<HeaderElement> StackSemiOpenAxis(ISemiOpenAxis soAxis, IReadOnlyCollection<HeaderElement> children)
        {
            var headerElement = semiOpenMapper.Map(soAxis, children, hOrientation);
            return new List<HeaderElement>() { headerElement };
        }

        private List<HeaderElement> StackOpenAxis(IOpenAxis oAxis, IReadOnlyCollection<HeaderElement> children)
        {
            var headerElement = openMapper.Map(oAxis, children, hOrientation);
            return new List<HeaderElement>() { headerElement };
        }

        private List<HeaderElement> GetClosedHeaders(IEnumerable<IClosedAxis> closedAxes)
        {
            List<HeaderElement> headers = new List<HeaderElement>();

            // With no closed axes, the innermost open or semi-open element gets an empty child
            // list.
            if (!closedAxes.Any())
            {
                return headers;
            }

            // Only the first closed axis supplies the top-level ordinates; the rest are passed on
            // to be nested under its leaves.
            var closedAxis = closedAxes.First();
            var rootOrdinates = ordinateRepository.GetRootClosedAxisOrdinates(closedAxis.Code);
            return GetClosedHeaders(rootOrdinates, closedAxis.Label, closedAxis.Code.ConceptCode, closedAxes.Skip(1));
        }

        /// <summary>
        /// Recursive and bottom-up: children are built before their parent is mapped. With closed
        /// axes A (a1, a2) and B (b1, b2), each of a1 and a2 gets b1 and b2 as children.
        /// </summary>
        private List<HeaderElement> GetClosedHeaders(IReadOnlyCollection<IOrdinate> ordinates, IDictionary<string, string> axisLabels, string axisCode, IEnumerable<IClosedAxis> nextAxes)
        {
            List<HeaderElement> headers = new List<HeaderElement>();

            foreach (var ordinate in ordinates)
            {
                var childOrdinates = ordinateRepository.GetChildOrdinates(ordinate.Code, ordinate.RowColumnCode);
                var children = new List<HeaderElement>();
                // Abstract ordinates are expandable and not selectable, and concrete ones the
                // reverse.
                var expandable = ordinate.IsAbstract;
                var selectable = !expandable;
                // A child within the same axis comes first, and nextAxes is handed down unchanged,
                // so the next axis only attaches at the true leaves of this one.
                if (childOrdinates.Any())
                {
                    children = GetClosedHeaders(childOrdinates, axisLabels, axisCode, nextAxes);
                }
                else if (nextAxes.Any())
                {
                    // A leaf that gets the next axis as children becomes expandable, but it stays
                    // selectable if it is not abstract.
                    expandable = true;
                    var nextAxis = nextAxes.First();
                    var nextAxesRootOrdinates = ordinateRepository.GetRootClosedAxisOrdinates(nextAxis.Code);

                    children = GetClosedHeaders(nextAxesRootOrdinates, nextAxis.Label, nextAxis.Code.ConceptCode, nextAxes.Skip(1));
                }

                var header = closedMapper.Map(ordinate, children, axisCode, axisLabels, hOrientation, selectable, expandable);
                headers.Add(header);
            }

            return headers;
        }
    }
}
