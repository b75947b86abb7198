/*
 * Turns a table's cells into a DDS structure: a context table name, context columns for the
 * table's open and semi-open headers, and one fact column per non-shaded cell. Each fact takes its
 * metric and dimension-member pairs from the categorisations of its closed header elements. It
 * also gets a row, column and sheet code, an ID made from its sorted element database IDs, and a
 * fact table name chosen by counting cells in groups of columnsPerTable. Member codes take the
 * form owner_domain:member, prefixed with the member owner when it differs from the domain owner.
 * Default members of all explicit domains are loaded once at construction and used to flag default
 * pairs.
 */
using VELMELIN.RTK.DDS.Structure.Builder.ViewStructure.Models;
using VELMELIN.RTK.DDS.Structure.Fabric;
using VELMELIN.RTK.DDS.Structure.Model;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Model;
using VELMELIN.RTK.DPM.DTO.Repository;
using VELMELIN.RTK.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELMELIN.RTK.DDS.Structure.Builder
{
    internal class CellToDDSBuilder
    {
        /// <summary>
        /// Maximum number of facts per fact table. If it is zero, the division in CellToFact gives
        /// infinity and Convert.ToInt32 throws OverflowException.
        /// </summary>
        private int columnsPerTable;
        /// <summary>
        /// Counts the facts of the current CellsToDDS call. It is reset there, so group numbering
        /// starts again at F1 for each table.
        /// </summary>
        private int factColumnCounter;
        /// <summary>
        /// Context columns of the table being converted; each call overwrites them.
        /// </summary>
        private IEnumerable<IDDSContextColumn> contexts;
        private IDomainRepository domainRepository;
        private IMemberRepository memberRepository;
        /// <summary>
        /// Maps each explicit domain's code to its default member code. A pair whose domain is
        /// missing here makes CellToFact throw KeyNotFoundException.
        /// </summary>
        private Dictionary<Code, DomCode> defaultMembers;

        private readonly IMultiCurrencyHelper _multiCurrencyHelper;

        public CellToDDSBuilder(IDomainRepository domRepo, IMemberRepository memRepo, int columnsPerTable, IMultiCurrencyHelper multiCurrencyHelper)
        {
            this.domainRepository = domRepo;
            this.memberRepository = memRepo;
            this.columnsPerTable = columnsPerTable;
            defaultMembers = CreateDefaultMembersDictionary(domRepo);
            this._multiCurrencyHelper = multiCurrencyHelper;
        }

        internal DDSStructure CellsToDDS(IEnumerable<Cell> cells, TableStructure tableStructure, int tableID)
        {
            factColumnCounter = 0;

            // First() throws InvalidOperationException when there are no cells. The first cell is
            // used whether or not it is shaded.
            contexts = MapContexts(cells.First());

            List<IDDSFactColumn> facts = new List<IDDSFactColumn>();
            // Shaded cells get no fact column and do not advance the group counter.
            foreach (var c in cells.Where(c => !c.isShaded))
                facts.Add(CellToFact(c, tableStructure, tableID));

            // The table code gets no owner prefix and fills both code slots, unlike the dimension
            // and member codes built elsewhere.
            ConceptCode tableCode = new ConceptCode(tableID, tableStructure.TableCode.TableCode, tableStructure.TableCode.TableCode, tableStructure.TableCode.TableOwner);
            return new DDSStructure(tableCode, $"T__{tableID}__C", facts, contexts);
        }

        /// <summary>
        /// Called once per table - for the FIRST cell, so that dds context columns can be retrieved that are same over the whole table
        /// </summary>
         private IEnumerable<IDDSContextColumn> MapContexts(Cell cell)
        {
            List<DDSContextColumn> dimensions = new List<DDSContextColumn>();
            // Only open and semi-open headers become context columns; closed elements are handled
            // per fact in CellToFact.
            IEnumerable<HeaderElement> headers = cell.address.Where(el => el is SemOpenHeaderElement || el is OpenHeaderElement);
            foreach (var h in headers)
            {
                string dbid = h.DatabaseID.ToString();
                IDDSRCCode rcCode = new RCCodeBuilder().BuildRCCode(h);
                if (h is SemOpenHeaderElement)
                {
                    SemOpenHeaderElement semOpenHeader = h as SemOpenHeaderElement;

                    // The dimension and domain are read from the first member alone. An empty
                    // member list throws here.
                    MemberElement firstMember = semOpenHeader.Members.First();

                    // For example, owner A and dimension X give A_dim:X. Explicit domains get
                    // _exp:, while typed domains below get _typ:.
                    string dimCode = firstMember.DimensionOwner + "_dim:" + firstMember.DimensionCode;
                    string domCode = firstMember.DomainOwner + "_exp:" + firstMember.DomainCode;

                    ConceptCode dimConceptCode = new ConceptCode(firstMember.DimensionID, dimCode, firstMember.DimensionCode, firstMember.DimensionOwner);
                    ConceptCode domConceptCode = new ConceptCode(firstMember.DomainID, domCode, firstMember.DomainCode, firstMember.DomainOwner);
                    IEnumerable<ConceptCode> possibleMembers = MapPossibleMembers(semOpenHeader.Members);
                    ConceptCode defaultMember = GetDefaultMember(possibleMembers, semOpenHeader.Members);
                    // The data type here is always BOOLEAN, whereas open columns take the
                    // dimension's own data type.
                    DDSSemiOpenContextColumn dimension = new DDSSemiOpenContextColumn(dbid, rcCode, DataType.BOOLEAN, domConceptCode, dimConceptCode, possibleMembers, defaultMember, h.Orientation);

                    dimensions.Add(dimension);
                }
                else if (h is OpenHeaderElement)
                {
                    OpenHeaderElement ohe = h as OpenHeaderElement;

                    string dimCode = ohe.DimensionOwner + "_dim:" + ohe.DimensionCode;
                    string domCode = ohe.DomainOwner + "_typ:" + ohe.DomainCode;

                    ConceptCode dimConceptCode = new ConceptCode(ohe.DimensionID, dimCode, ohe.DimensionCode, ohe.DimensionOwner);
                    ConceptCode domConceptCode = new ConceptCode(ohe.DomainID, domCode, ohe.DomainCode, ohe.DomainOwner);
                    DDSOpenContextColumn dimension = new DDSOpenContextColumn(dbid, rcCode, ohe.DimensionDataType, domConceptCode, dimConceptCode, h.Orientation);

                    dimensions.Add(dimension);
                }
            }

            return dimensions;
        }

        /// <summary>
        /// Walks the member tree depth first, adding a parent before its children. Abstract headers
        /// add no code, but their children are still visited.
        /// </summary>
        private IEnumerable<ConceptCode> MapPossibleMembers(IEnumerable<MemberElement> members)
        {

            List<ConceptCode> possibleMembers = new List<ConceptCode>();

            foreach (var m in members)
            {
                if (!m.IsAbstractHeader)
                {
                    string memberCode = string.Empty;
                    // For example, domain owner A, domain D and member M give A_D:M. If the member
                    // owner is B instead, the result is B_A_D:M.
                    if (m.DomainOwner == m.MemberOwner)
                        memberCode = m.DomainOwner + "_" + m.DomainCode + ":" + m.MemberCode;
                    else
                        memberCode = m.MemberOwner + "_" + m.DomainOwner + "_" + m.DomainCode + ":" + m.MemberCode;

                    ConceptCode memb = new ConceptCode(m.DatabaseID, memberCode, m.MemberCode, m.MemberOwner);
                    possibleMembers.Add(memb);
                }

                if (m.Children.Any())
                    possibleMembers.AddRange(MapPossibleMembers(m.Children));
            }

            return possibleMembers;
        }

        /// <summary>
        /// Looks up the default member of the first source member's domain through the repositories
        /// rather than the cached dictionary, and builds its code in the same owner-prefixed form.
        /// Returns null when there are no source members.
        /// </summary>
        private ConceptCode GetDefaultMember(IEnumerable<ConceptCode> ddsMembers, IEnumerable<MemberElement> srcMembers)
        {
            MemberElement firstMember = srcMembers.FirstOrDefault();

            if (firstMember != null)
            {
                IExplicitDomain domain = domainRepository.GetByCode(new Code(firstMember.DomainOwner, firstMember.DomainCode, firstMember.Release)) as IExplicitDomain;

                IExplicitMember defaultMember = memberRepository.GetByCode(domain.DefaultMemberCode);

                string memberCode = string.Empty;
                if (defaultMember.Code.DomainOwner == defaultMember.Code.ConceptOwner)
                    memberCode = defaultMember.Code.DomainOwner + "_" + defaultMember.Code.DomainCode + ":" + defaultMember.Code.ConceptCode;
                else
                    memberCode = defaultMember.Code.ConceptOwner + "_" + defaultMember.Code.DomainOwner + "_" + defaultMember.Code.DomainCode + ":" + defaultMember.Code.ConceptCode;

                // The member's ID comes from its "DB" external code.
                return new ConceptCode(Convert.ToInt32(defaultMember.ExternalCodes["DB"]), memberCode, defaultMember.Code.ConceptCode, defaultMember.Code.ConceptOwner);
            }
            else
                return null;
        }

        /// <summary>
        /// Called n times per table - for EACH cell, so that fact and per cell dimensions mapping can be done
        /// </summary>
        private IDDSFactColumn CellToFact(Cell cell, TableStructure tableStructure, int tableID)
        {
            // Incremented before grouping, so the first fact is number 1 and lands in F1.
            factColumnCounter++;

            IEnumerable<ClosedHeaderElement> cellClosedElements = cell.address
                .Where(el => el is ClosedHeaderElement)
                .Cast<ClosedHeaderElement>();

            List<Model.DimensionMemberPair> dimensionMemberPairs = new List<Model.DimensionMemberPair>();
            ConceptCode metric = null;
            List<int> cellMembersDbIDS = new List<int>();

            Dictionary<HeaderOrientation, List<string>> codePerOrientationDictionary = PrepareRcCodesDict();
            IEnumerable<ConceptCode> possibleMembers = null;

            foreach (var cell_elem in cellClosedElements)
            {
                // Every closed element's ID goes into the fact ID, even when the element is left
                // out of the row, column and sheet code.
                cellMembersDbIDS.Add(cell_elem.DatabaseID);

                if (ShouldIncludeInRcCode(tableStructure, cell_elem))
                    codePerOrientationDictionary[cell_elem.Orientation].Add(cell_elem.Code);

                // The categorisations include inherited ones. SingleOrDefault throws if one
                // element carries more than one metric.
                IEnumerable<ClosedHeaderElementCategorisation> categorisations = cell_elem.CategorisationsWithInheritance;
                ClosedHeaderElementCategorisation metricCategorisation = categorisations.SingleOrDefault(cat => cat is MetricCategorisation);
                // Only one metric is allowed across all elements of the cell; a metric on a second
                // element throws.
                if (metricCategorisation != null && metric == null)
                {
                    metric = new ConceptCode(metricCategorisation.MemberID, metricCategorisation.MemberOwner + "_met:" + metricCategorisation.MemberCode, metricCategorisation.MemberCode, metricCategorisation.MemberOwner);
                }
                else if (metricCategorisation != null && metric != null) //valitate that i am not adding different metrics for same concept
                    throw new Exception("Two metrics in fact categoristion!");


                foreach (ViewStructure.Models.DimensionMemberPair dimMem in categorisations.Where(cat => cat is ViewStructure.Models.DimensionMemberPair))
                {
                    ConceptCode dim = new ConceptCode(dimMem.DimensionID, dimMem.DimensionOwner + "_dim:" + dimMem.DimensionCode, dimMem.DimensionCode, dimMem.DimensionOwner);

                    ConceptCode mem = null;
                    if (dimMem.MemberOwner == dimMem.DomainOwner)
                        mem = new ConceptCode(dimMem.MemberID, dimMem.DomainOwner + "_" + dimMem.DomainCode + ":" + dimMem.MemberCode, dimMem.MemberCode, dimMem.MemberOwner);
                    else
                        mem = new ConceptCode(dimMem.MemberID, dimMem.MemberOwner + "_" + dimMem.DomainOwner + "_" + dimMem.DomainCode + ":" + dimMem.MemberCode, dimMem.MemberCode, dimMem.MemberOwner);

                    Code domainCode = new Code(dimMem.DomainOwner, dimMem.DomainCode, dimMem.Release);
                    // Throws KeyNotFoundException if the pair's domain is not an explicit domain
                    // in the cached dictionary.
                    DomCode defMemb = defaultMembers[domainCode];
                    bool isDefaultMember = false;
                    // Matches on code and owner only, not on database ID.
                    if (defMemb.ConceptCode == mem.Code && defMemb.ConceptOwner == mem.Owner)
                        isDefaultMember = true;



                    dimensionMemberPairs.Add(new Model.DimensionMemberPair(dim, mem, isDefaultMember));
                }

                // If several elements are enumerations, the members of the last one win.
                if (cell_elem is EnumerationClosedHeaderElement)
                {
                    EnumerationClosedHeaderElement ec = cell_elem as EnumerationClosedHeaderElement;
                    possibleMembers = MapPossibleMembers(ec.Members);
                }
            }



            if (metric == null)
                throw new Exception("Fact is not described by any metric");

            if (cell.dataType == DataType.UNDEFINED)
                throw new Exception("There is no data type provided for the fact");

            // Sorting makes the ID independent of header order. For example, elements 30, 7 and 12
            // give 7_12_30.
            cellMembersDbIDS.Sort();

            string memberDbIDsConcatenated = "";
            foreach (int id in cellMembersDbIDS)
                memberDbIDsConcatenated += $"{id}_";
            // Trim removes the trailing separator left by the loop.
            memberDbIDsConcatenated = memberDbIDsConcatenated.Trim(new[] { '_' });

            IDDSRCCode rcCode = new RCCodeBuilder().BuildRCCode(codePerOrientationDictionary);

            // With columnsPerTable set to 100, facts 1 to 100 go to F1 and fact 101 goes to F2,
            // because 101/100 rounds up to 2.
            int columnGroup = Convert.ToInt32(Math.Ceiling(factColumnCounter / Convert.ToDouble(columnsPerTable)));
            string factTableName = $"T__{tableID}__F{columnGroup}";

            IDDSFactColumn result = null;

            // Enumeration facts carry their allowed members. Other facts ask the helper whether
            // this fact table and ID are multi-currency.
            if (possibleMembers != null)
                result = new DDSEnumerationFactColumn(
                    memberDbIDsConcatenated,
                    rcCode,
                    factTableName,
                    cell.dataType,
                    metric,
                    dimensionMemberPairs,
                    possibleMembers);
            else
                result = new DDSFactColumn(
                    memberDbIDsConcatenated,
                    rcCode,
                    factTableName,
                    cell.dataType,
                    metric,
                    dimensionMemberPairs,
                    _multiCurrencyHelper.IsMultiCurrency(factTableName, memberDbIDsConcatenated));

            return result;
        }

        private Dictionary<HeaderOrientation, List<string>> PrepareRcCodesDict()
        {
            // Columns, rows and sheets are all added up front, so CellToFact can append to the
            // list for any of these orientations without checking first.
            Dictionary<HeaderOrientation, List<string>> dict = new Dictionary<HeaderOrientation, List<string>>();

            dict.Add(HeaderOrientation.COLUMNS, new List<string>());
            dict.Add(HeaderOrientation.ROWS, new List<string>());
            dict.Add(HeaderOrientation.SHEETS, new List<string>());


            return dict;
        }

        private bool ShouldIncludeInRcCode(TableStructure ts, ClosedHeaderElement element)
        {
            // A sheet element is left out only when it has no children and is the table's single
            // sheet. In that case, a one-sheet table's facts carry just row and column codes.
            if (element.Orientation == HeaderOrientation.SHEETS)
            {
                if (!element.Children.Any() && ts.Sheets.Count() == 1 && ts.Sheets.Single().Equals(element))
                    return false;
                else
                    return true;
            }
            else
                return true;
        }

        private Dictionary<Code, DomCode> CreateDefaultMembersDictionary(IDomainRepository domRepo)
        {
            // Only explicit domains are added. Dictionary.Add throws ArgumentException if two
            // domains share a code.
            Dictionary<Code, DomCode> dict = new Dictionary<Code, DomCode>();
            IReadOnlyCollection<IDomain> doms = domRepo.GetAll();

            foreach (IDomain dom in doms)
            {
                if (dom is IExplicitDomain)
                {
                    IExplicitDomain expDom = dom as IExplicitDomain;
                    dict.Add(expDom.Code, expDom.DefaultMemberCode);
                }
            }
            return dict;
        }
    }
}
