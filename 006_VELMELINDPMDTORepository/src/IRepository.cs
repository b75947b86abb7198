using VELMELIN.DPM.DTO.Model.Codes;
using VELMELIN.DPM.DTO.Model.Codes.Concepts;
using VELMELIN.DPM.DTO.Model.Concepts;

namespace VELMELIN.DPM.DTO.Repository
{
    /// <summary>
    /// TReturnType must be a reference type so GetByCode can return null when nothing matches, and
    /// every code must be an IDTOCode. GetByParent is declared protected, so outside code cannot
    /// call it through an IRepository reference; public parent lookups need members of their own.
    /// </summary>
    public interface IRepository<TReturnType, TCode>
         where TReturnType : class
         where TCode : IDTOCode
    {
        /// <summary>
        /// Retrieves all instances of <see cref="TReturnType"/>
        /// </summary>
        /// <returns>A collection of <see cref="TReturnType"/>.</returns>
        IEnumerable<TReturnType> GetAll();

        /// <summary>
        /// Retrieves the instance of <see cref="TReturnType"/> by a given code.
        /// </summary>
        /// <param name="code">The one used for searching for the related instance of <see cref="TReturnType"/>.</param>
        /// <returns>An instance of <see cref="TReturnType"/>, or null if queried object is not found.</returns>
        TReturnType GetByCode(TCode code);

        /// <summary>
        /// Retrieves the collection of instances derived from a given parent code, where the parent is of <see cref="TParentCode"/> type.
        /// </summary>
        /// <param name="parentCode">Code of type <see cref="TParentCode"/> that serves as a parent for the query to be made.</param>
        /// <returns>A collection of type <see cref="TReturnType"/>, which are children of <see cref="TParentCode"/> by a given <paramref name="parentCode"/></returns>
        protected IEnumerable<TReturnType> GetByParent<TParentCode>(TParentCode parentCode)
            where TParentCode : IDTOCode;
    }
}
