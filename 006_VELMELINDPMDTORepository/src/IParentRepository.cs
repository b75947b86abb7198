/*
 * Repository contract that adds fetching items by a parent code of type TParentCode.
 */
using System.Collections.Generic;
using VELMELIN.DPM.DTO.Model.Codes;

namespace VELMELIN.DPM.DTO.Repository
{
    public interface IParentRepository<TReturnType, TCode, TParentCode> : IRepository<TReturnType, TCode> where TReturnType : class where TCode : IDTOCode where TParentCode : IDTOCode
    {
        /// <summary>
        /// Default body passes TParentCode as the generic type argument, so implementers need not
        /// override it.
        /// </summary>
        IEnumerable<TReturnType> GetByParent(TParentCode parentCode) => GetByParent<TParentCode>(parentCode);
    }
}
