/*
 * Contract the repositories take in their constructors: a read-only map from code values to
 * concepts, a Type-keyed lookup from codes to table codes, the parent code types, and typed DTO
 * sequences.
 */
using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Reporting.Tables;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Concepts;
using IConcept = VELMELIN.DPM.Model.Concepts.IConcept;

namespace VELMELIN.DPM.DTO.Mapper;
public interface IMapper
{
    IReadOnlyDictionary<object, IConcept> CodeToConceptMap { get; }
    IReadOnlyDictionary<Type, IReadOnlyDictionary<IDTOCode, IEnumerable<TableCode>>> GetModuleToTableMap();

    IEnumerable<Type> GetParentCodeTypes();

    IEnumerable<T> Map<T>() where T : IDTOObject;
}
