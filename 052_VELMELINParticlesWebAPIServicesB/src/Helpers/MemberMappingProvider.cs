/*
 * Maps a member's integer DB external code to the value of its first label, building the whole
 * dictionary from the repository on the first GetLabel call and reusing it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELMELIN.DAL.Connector;
using VELMELIN.RTK.DPM.DTO.Codes;
using VELMELIN.RTK.DPM.DTO.Repository;

namespace VELMELIN.Particles.WebAPI.Services.BFTService.Helpers
{
    /// <summary>
    /// Mapper between a member's database id and its label
    /// </summary>
    public sealed class MemberMappingProvider : IMemberMappingProvider
    {
        private readonly Lazy<IReadOnlyDictionary<int, string>> _labelsByMemberId;

        public MemberMappingProvider(IMemberRepository memberRepository)
        {
            // Two members with the same DB code make ToDictionary throw.
            this._labelsByMemberId = new Lazy<IReadOnlyDictionary<int, string>>(() => memberRepository.GetAll().ToDictionary(x => Convert.ToInt32(x.ExternalCodes["DB"]), x =>  x.Label.First().Value));
            
        }

        public string GetLabel(int id)
        {
            // An unknown id throws KeyNotFoundException.
            return this._labelsByMemberId.Value[id];
        }
    }
}
