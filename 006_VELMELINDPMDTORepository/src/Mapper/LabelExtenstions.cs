/*
 * Records a code-to-concept entry for a DTO. It finds the CodedConcept<> base of T, reads T's one
 * property of that base's code type, adds that value to the shared map, and returns the DTO so
 * calls can be chained.
 */
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;
using VELMELIN.DPM.Model.Concepts;
using IConcept = VELMELIN.DPM.Model.Concepts.IConcept;
using System.Collections.Concurrent;

namespace VELMELIN.DPM.DTO.Repository.Mapper;

public static class LabelExtenstions
{
    /// <summary>
    /// Add the dictionary item CodedConcept-->IConcept 
    /// </summary>
    public static T CreateCodeToConceptMap<T>(this T concept, IConcept dpmConcept, ConcurrentDictionary<object, IConcept> codeToConceptMap)
    {
        //look for CodedConcept
        Type? t = typeof(T).BaseType;
        // The search starts from T's base type, so T itself is never matched; it stops at the
        // first CodedConcept<>, or ends with null.
        while (t != null)
        {
            if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(CodedConcept<>))
                t = t.BaseType;
            else
                break;
        }
        if (t is not null)
        {
            //found CodedConcept
            var codeType = t.GetGenericArguments().SingleOrDefault();
            // Single throws unless T has exactly one public property of the code type; TryAdd
            // keeps the existing entry when the code is already mapped.
            if (codeType is not null)
            {
                //Get Generic Code Value
                var codeValue = typeof(T)
                .GetProperties()
                .Single(x => x.PropertyType == codeType)
                .GetValue(concept);
                //Map Code to Concept
                codeToConceptMap.TryAdd(codeValue!, dpmConcept);
            }
        }
        return concept;
    }
}
